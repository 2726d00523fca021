using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;
using Zentenor.Services.Interfaces;
using System.Web.Mvc;

namespace DortaVik.Controllers.WebControllers
{
    public class ReportController : BaseController
    {
        private INewsService newService;
        private ICommonService commonService;
        public ReportController(INewsService _newService, ICommonService _commonService) 
        {
            newService = _newService;
            commonService = _commonService;
        }

        [Route("bao-cao-phan-tich")]
        public ActionResult BcptList() 
        {
            ViewBag.FromDate = System.DateTime.Now.AddDays(-5).ToString("dd/MM/yyyy");
            ViewBag.ToDate = System.DateTime.Now.ToString("dd/MM/yyyy");
            ViewBag.ListSource = commonService.GetSourceBcpt();
            return View();
        }

        public ActionResult BcptPartialList(int? page, int? source, string fromDate, string toDate, string code)
        {
            var membBaseModels = new BasePagingModel<BcptModel>()
            {
                ItemPerPage = 15,
                CurrentPage = (page == null ? 1 : (int)page)
            };
            membBaseModels.SearchParams["fromDate"] = fromDate;
            membBaseModels.SearchParams["toDate"] = toDate;
            membBaseModels.SearchParams["code"] = code;
            membBaseModels.SearchParams["source"] = source;

            var data = newService.GetAllBcpt(membBaseModels);
            return PartialView(data);
        }

        [Route("bao-cao-phan-tich-chi-tiet-{id}")]
        public ActionResult BcptDetail(string id) 
        {
            var result = newService.GetBcptDetail(id);
            return View(result);
        }
    }
}

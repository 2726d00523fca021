/*
 * Lists and shows reports through the news service. The list page sets a default date window and a
 * source list. The partial list runs a paged search built from request values, and the detail page
 * loads one report by id.
 */
using System;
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
            // The default window runs from five days before now up to now, written as
            // day/month/year text.
            ViewBag.FromDate = DateTime.Now.AddDays(-5).ToString("dd/MM/yyyy");
            ViewBag.ToDate = DateTime.Now.ToString("dd/MM/yyyy");
            ViewBag.ListSource = commonService.GetSourceBcpt();
            return View();
        }

        public ActionResult BcptPartialList(int? page, int? source, string fromDate, string toDate, string code)
        {
            // Each page holds 15 items, and a missing page number falls back to page 1.
            var model = new BasePagingModel<BcptModel>()
            {
                ItemPerPage = 15,
                CurrentPage = page ?? 1
            };
            // Filter values are stored as received, nulls included, and the service interprets
            // them.
            model.SearchParams["fromDate"] = fromDate;
            model.SearchParams["toDate"] = toDate;
            model.SearchParams["code"] = code;
            model.SearchParams["source"] = source;

            var data = newService.GetAllBcpt(model);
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

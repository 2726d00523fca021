/*
 * Backs a stock filter. The list page is cached for five minutes and puts an industry list in the
 * view bag. The partial list copies filter values from the query string into a request model,
 * awaits the statistic service's filter and renders the result. A third action records a requested
 * code in the background and answers at once.
 */
using Zentenor.Services.Interfaces;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Statistic;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Security.AntiXss;

namespace DortaVik.Controllers.WebControllers
{
    public class StatisticsController : BaseController
    {
        private readonly IStatisticService statisticService;
        private readonly ICommonService commonService;
        public StatisticsController(IStatisticService _statisticService, ICommonService _commonService)
        {
            statisticService = _statisticService;
            commonService = _commonService;
        }
        [Route("loc-co-phieu")]
        [OutputCache(Duration = 300)]
        public ActionResult BoLocCoPhieuList()
        {
            // This list is cached together with the page, so changes to it can take up to 300
            // seconds to show.
            ViewBag.ListNganh = commonService.GetListNganhWithChild();
            return View();
        }
        public async Task<ActionResult> BoLocCoPhieuPartialList()
        {
            // Each query value is copied as a raw string under the same key name. A key absent
            // from the query string is stored as null, so a null value means that filter was not
            // supplied. Only the keys listed here are forwarded, so a new filter on the page also
            // needs its own line here.
            var requestParams = new BaseListModel<BoLocCoPhieu>();
            requestParams.SearchParams["exCode"] = Request.QueryString["exCode"];
            requestParams.SearchParams["idNganh"] = Request.QueryString["idNganh"];
            requestParams.SearchParams["xDay"] = Request.QueryString["xDay"];
            requestParams.SearchParams["thayDoiGiaTu"] = Request.QueryString["thayDoiGiaTu"];
            requestParams.SearchParams["thayDoiGiaDen"] = Request.QueryString["thayDoiGiaDen"];
            requestParams.SearchParams["soPhien"] = Request.QueryString["soPhien"];
            requestParams.SearchParams["loaiTangGiam"] = Request.QueryString["loaiTangGiam"];
            requestParams.SearchParams["percentTangGiam"] = Request.QueryString["percentTangGiam"];
            requestParams.SearchParams["kltbTu"] = Request.QueryString["kltbTu"];
            requestParams.SearchParams["kltbDen"] = Request.QueryString["kltbDen"];
            requestParams.SearchParams["klgdVuotKltb"] = Request.QueryString["klgdVuotKltb"];
            requestParams.SearchParams["rongType"] = Request.QueryString["rongType"];
            requestParams.SearchParams["rongTu"] = Request.QueryString["rongTu"];
            requestParams.SearchParams["rongDen"] = Request.QueryString["rongDen"];
            requestParams.SearchParams["fromPrice"] = Request.QueryString["fromPrice"];
            requestParams.SearchParams["toPrice"] = Request.QueryString["toPrice"];
            requestParams.SearchParams["epsTu"] = Request.QueryString["epsTu"];
            requestParams.SearchParams["epsDen"] = Request.QueryString["epsDen"];
            requestParams.SearchParams["peTu"] = Request.QueryString["peTu"];
            requestParams.SearchParams["peDen"] = Request.QueryString["peDen"];
            requestParams.SearchParams["vonHoaTu"] = Request.QueryString["vonHoaTu"];
            requestParams.SearchParams["vonHoaDen"] = Request.QueryString["vonHoaDen"];
            requestParams.SearchParams["doanhThu4QuyTu"] = Request.QueryString["doanhThu4QuyTu"];
            requestParams.SearchParams["doanhThu4QuyDen"] = Request.QueryString["doanhThu4QuyDen"];
            requestParams.SearchParams["loiNhuan4QuyTu"] = Request.QueryString["loiNhuan4QuyTu"];
            requestParams.SearchParams["loiNhuan4QuyDen"] = Request.QueryString["loiNhuan4QuyDen"];
            requestParams.SearchParams["doanhThuType"] = Request.QueryString["doanhThuType"];
            requestParams.SearchParams["loiNhuanType"] = Request.QueryString["loiNhuanType"];
            requestParams.SearchParams["hasChiaCoTuc"] = Request.QueryString["hasChiaCoTuc"];

            var result = await statisticService.BoLocCoPhieu(requestParams);

            return PartialView(result);
        }
        /// <summary>
        /// Accepts only POST requests that carry a valid anti-forgery token.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Tracking(string code)
        {
            // The save is queued on the hosting environment's background queue. The response
            // therefore returns before the save runs, and the caller never learns whether saving
            // succeeded.
            HostingEnvironment.QueueBackgroundWorkItem(ct =>
            {
                // The code is HTML-encoded with numeric rather than named entities before it
                // reaches the service, so the stored value is the encoded form.
                statisticService.SaveStatsRequestCode(AntiXssEncoder.HtmlEncode(code, false));
            });
            // The fixed OK body is returned whatever the code value is.
            return new ContentResult { Content = "OK" };
        }
    }
}

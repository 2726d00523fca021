/*
 * Serves a market overview page plus many small endpoints that a page script can poll. These
 * endpoints return JSON or partial views. Each action forwards its query parameters to one of four
 * injected services, awaits the result, and wraps it for the response. The controller keeps no
 * state of its own beyond those service references. Some JSON actions are held in the ASP.NET
 * output cache, keyed by the listed parameters, so repeated calls within the window skip the
 * service entirely.
 */
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Home;
using Zentenor.Models.FormModel.Stock;
using Zentenor.Services.Interfaces;
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Mvc.Filters;

namespace DortaVik.Controllers.WebControllers
{
    public class HomeController : BaseController
    {
        /// <summary>
        /// Service references are set once in the constructor and only read afterwards, so every
        /// action depends on them being non-null.
        /// </summary>
        IStockService stockService;
        ICommonService commonService;
        IStatisticService statisticService;
        INewsService newService;
        /// <summary>
        /// The controller cannot be created unless something supplies all four services, because it
        /// has no parameterless constructor.
        /// </summary>
        public HomeController(IStockService _stockService, ICommonService _commonService, IStatisticService _statisticService, INewsService _newsService)
        {
            stockService = _stockService;
            commonService = _commonService;
            statisticService = _statisticService;
            newService = _newsService;
        }
        /// <summary>
        /// The empty route makes this action answer the site root as well as the named path.
        /// </summary>
        [Route("")]
         [Route("toan-canh-thi-truong")]
        public async Task<ActionResult> Index()
        {
            // The service calls run one after another, each awaited before the next starts, so
            // page latency is their sum.
            var ExchangeData = await commonService.GetExchangeRate();
            var IndexWorldModel = await stockService.GetWorldIndex();
            var listNganh = commonService.GetListNganh();
            var newss = await newService.GetNews(1,"");
            var model = new HomePageModel()
            {
                ExchangeData = ExchangeData,
                IndexWorldModel = IndexWorldModel,
                ListNganh = listNganh,
                NewsList=newss
            };
            // The view reads this flag from ViewBag rather than from the model, so it must be set
            // before View is returned.
            ViewBag.IsMobile = Request.Browser.IsMobileDevice;
            return View(model);
        }

        #region ajax 
        public async Task<JsonResult> GetHeaderIndex()
        {
            List<WatchModel> data = await stockService.GetHeaderIndex();
            // AllowGet is required for JSON over GET; without it MVC rejects the request with an
            // InvalidOperationException.
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        public async Task<JsonResult> GetHomeIndex(string code) // GetHomeIndex
        {
            var data = await stockService.GetExchangeIndex(code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public async Task<JsonResult> GetWorldIndex()
        {
            var data = await stockService.GetWorldIndex();
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public async Task<JsonResult> GetDataBy(string type, string code)
        {
            var data = await stockService.GetChartData(type, code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public async Task<JsonResult> GetDataWorldBy(string type, string code)
        {
            var data = await stockService.GetChartWorldData(type, code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public async Task<JsonResult> GetGdnnChartDate(string code)
        {
            var data = await stockService.GetNNChartData(code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public async Task<JsonResult> GetTkSlCp(string code)
        {
            var data = await statisticService.GetStatisticKLGD(code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public ActionResult TestTradingView()
        {
            return View();
        }

        public async Task<JsonResult> GetDataStockBy(string type, string code)
        {
            // This makes the same GetChartData call as GetDataBy, so both endpoints return
            // identical data for the same type and code.
            var data = await stockService.GetChartData(type, code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public ActionResult ChartHeader()
        {
            ViewBag.IsMobile = Request.Browser.IsMobileDevice;
            return PartialView();
        }
        // GetDataMap
        public async Task<ActionResult> GetDatMap(string exCode,int? type,int? idNganh)
        {
            // A missing type is sent as 0, while a missing idNganh stays null and is passed
            // through as such.
            var data = await stockService.GetDataMap(exCode,type??0,idNganh);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Results are cached for 1800 seconds, which is 30 minutes, with a separate entry for each
        /// exCode and includeExCode pair.
        /// </summary>
        [OutputCache(Duration = 1800, VaryByParam = "exCode,includeExCode")]
        public async Task<ActionResult> GetCompanyWithPerson(string exCode, int? includeExCode)
        {
            // Only an includeExCode of exactly 1 yields true. For example, null, 0 or 2 all pass
            // false.
            var data = await commonService.GetCompany(exCode, includeExCode == 1, true);
            var rs = Json(data, JsonRequestBehavior.AllowGet);
            // Raising MaxJsonLength lifts the serializer's default length cap so a large company
            // list does not fail to serialize.
            rs.MaxJsonLength = int.MaxValue;
            return rs;
        }
        [OutputCache(Duration = 1800, VaryByParam = "exCode,includeExCode")]
        public async Task<ActionResult> GetCompanyWithoutPerson(string exCode, int? includeExCode)
        {
            // This is identical to GetCompanyWithPerson except that the third argument is false.
            // The two actions have separate cache entries because they are different actions.
            var data = await commonService.GetCompany(exCode, includeExCode == 1, false);
            var rs = Json(data, JsonRequestBehavior.AllowGet);
            rs.MaxJsonLength = int.MaxValue;
            return rs;
        }
        public async Task<ActionResult> TopIndex(string code, string type, int? xPhien)
        {
            // A missing xPhien is sent as 0.
            var data = await stockService.GetTopIndex(code, type, xPhien ?? 0);
            // Whatever the service put in Data is replaced by a new TopIndex that carries only the
            // requested type, which the partial view receives.
            data.Data = new TopIndex();
            data.Data.Type = type;
            return PartialView(data);
        }
        #region top ndtnn
        public async Task<ActionResult> TopNDTNN(string type, string exCode)
        {
            var data = await statisticService.GetTopNN(type, exCode);
            return PartialView(data);
        }
        #endregion
        #region watchlist

        public async Task<ActionResult> GetWatchList(string code)
        {
            var data = await stockService.GetWatchList(code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        public ActionResult WatchList()
        {
            return PartialView();
        }
        #endregion
        #region exchange rate
        /// <summary>
        /// VaryByParam "none" keeps one shared cached copy for 60 seconds regardless of the query
        /// string.
        /// </summary>
        [OutputCache(Duration = 60, VaryByParam = "none")]
        public async Task<ActionResult> GetHeaderExchangeRate()
        {
            var data = await commonService.GetHeaderExchangeRate();
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        #endregion
        #region service
        public ActionResult NotFound()
        {
            return View();
        }
        public ActionResult Error()
        {
            return View();
        }

        [OutputCache(Duration = 120, VaryByParam = "none")]
        public async Task<JsonResult> GetHeaderNews()
        {
            // The header feed passes 0 where Index passes 1, with the same empty second argument.
            var data = await newService.GetNews(0,"");
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// A separate cached copy is kept for each exCode, each lasting 120 seconds.
        /// </summary>
        [OutputCache(Duration = 120, VaryByParam = "exCode")]
        public async Task<JsonResult> GetTopCpAnhHuong(string exCode)
        {
            var data = await stockService.GetTopCpAnhHuong(exCode);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        #endregion

        // tra cứu thuật ngữ
        public ActionResult TraCuuThuatNgu()
        {
            return View();
        }

        [Route("tim-kiem")]
        public ActionResult SearchTest()
        {
            return View();
        }
        public async Task<ActionResult> GetSearchBoxData(string search)
        {
            // The raw search text goes straight to the service, so any handling of empty or null
            // input happens there.
            var data = await commonService.GetAllCompanyPerson(search);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        // dòng tiền
        public async Task<ActionResult> GetDongTien(string code)
        {
            var data = await statisticService.GetDongTienChartData(code);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        // search box thuật ngữ
        public async Task<ActionResult> GetSearchThuatNguBoxData(string search)
        {
            // As with GetSearchBoxData, the search string is forwarded unchanged and the result is
            // returned as GET-accessible JSON.
            var data = await commonService.SearchTerms(search);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        #endregion
    }
}

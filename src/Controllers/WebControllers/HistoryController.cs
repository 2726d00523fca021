/*
 * An MVC controller for a trading-history page and a financial-report page, plus the partial and
 * JSON endpoints those pages load. History only seeds ViewBag defaults. The price, order and
 * KLNDTNN endpoints each build a paging model of 15 items per page from the query values and pass
 * it to the stock service. FinanceHistory sets up the report page, which the code-type route also
 * reaches. Four actions fetch yearly or quarterly report data and render it into one of two shared
 * partial views.
 */
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.History;
using Zentenor.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace DortaVik.Controllers.WebControllers
{
    public class HistoryController : BaseController
    {
        private IStockService stockService;
        private IStatisticService statService;
        private ICommonService commonService;

        /// <summary>
        /// Stores the injected services without null checks, so a missing registration only fails
        /// when an action uses that service.
        /// </summary>
        public HistoryController(IStockService _stockService, IStatisticService _statService, ICommonService _commonService)
        {
            this.stockService = _stockService;
            this.statService = _statService;
            this.commonService = _commonService;
        }

        [Route("du-lieu-giao-dich/{code}")]
        [Route("du-lieu-giao-dich")]
        public ActionResult History(string code)
        {
            // The default filter range runs from 30 days before now to now, formatted as
            // dd/MM/yyyy for the view.
            ViewBag.FromDate = DateTime.Now.AddDays(-30).ToString("dd/MM/yyyy");
            ViewBag.ToDate = DateTime.Now.ToString("dd/MM/yyyy");
            ViewBag.ListNganh = commonService.GetListNganhWithChild();
            ViewBag.IsMobile = this.Request.Browser.IsMobileDevice;

            // Contains uses case-sensitive string equality, so "HNX" goes to ExCode while "hnx" or
            // any stock code goes to Code; a null code also lands in Code as null.
            var listLHGD = new List<string> { "HOSE", "HNX", "UPCOM", "VN30", "HNX30" };
            // Both values start as empty strings, so whichever one is not assigned below reaches
            // the view as "" rather than null.
            ViewBag.ExCode = ViewBag.Code = "";
            if (listLHGD.Contains(code))
            {
                ViewBag.ExCode = code;
            }
            else
            {
                ViewBag.Code = code;
            }

            return View();
        }

        /// <summary>
        /// A null page becomes page 1. The other values go into SearchParams unchanged, nulls
        /// included, so the stock service decides how empty filters behave.
        /// </summary>
        public async Task<ActionResult> PriceHistory(int? page, string exId, string fromDate, string toDate, string code, string idNganh)
        {
            var baseModel = new BasePagingModel<PriceHistory> { ItemPerPage = 15 };
            baseModel.CurrentPage = page ?? 1;
            baseModel.SearchParams["exchangeId"] = exId;
            baseModel.SearchParams["fromDate"] = fromDate;
            baseModel.SearchParams["toDate"] = toDate;
            baseModel.SearchParams["code"] = code;
            baseModel.SearchParams["idNganh"] = idNganh;

            var data = await stockService.GetPriceHistory(baseModel);

            return PartialView(data);
        }

        /// <summary>
        /// This runs the same query as PriceHistory but returns JSON. AllowGet is needed because
        /// MVC rejects a JSON result on a GET request by default.
        /// </summary>
        public async Task<JsonResult> PriceHistoryData(int? page, string exId, string fromDate, string toDate, string code, string idNganh)
        {
            var baseModel = new BasePagingModel<PriceHistory> { ItemPerPage = 15 };
            baseModel.CurrentPage = page ?? 1;
            baseModel.SearchParams["exchangeId"] = exId;
            baseModel.SearchParams["fromDate"] = fromDate;
            baseModel.SearchParams["toDate"] = toDate;
            baseModel.SearchParams["code"] = code;
            baseModel.SearchParams["idNganh"] = idNganh;

            var data = await stockService.GetPriceHistory(baseModel);

            return Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Unlike the price endpoints, this calls the service synchronously and does not await it.
        /// </summary>
        public ActionResult OrderHistory(int? page, string exId, string fromDate, string toDate, string code, string idNganh)
        {
            var baseModel = new BasePagingModel<OrderHistory> { ItemPerPage = 15 };
            baseModel.CurrentPage = page ?? 1;
            baseModel.SearchParams["exchangeId"] = exId;
            baseModel.SearchParams["fromDate"] = fromDate;
            baseModel.SearchParams["toDate"] = toDate;
            baseModel.SearchParams["code"] = code;
            baseModel.SearchParams["idNganh"] = idNganh;

            var data = stockService.GetOrderHistory(baseModel);

            return PartialView(data);
        }

        /// <summary>
        /// This filter has no idNganh entry, so only exchange, date range and code reach the
        /// service.
        /// </summary>
        public ActionResult KLNDTNNHistory(int? page, string exId, string fromDate, string toDate, string code)
        {
            var baseModel = new BasePagingModel<KLNDTNNHistory> { ItemPerPage = 15 };
            baseModel.CurrentPage = page ?? 1;
            baseModel.SearchParams["exchangeId"] = exId;
            baseModel.SearchParams["fromDate"] = fromDate;
            baseModel.SearchParams["toDate"] = toDate;
            baseModel.SearchParams["code"] = code;

            var data = stockService.GetKLNDTNNHistory(baseModel);

            return PartialView(data);
        }

        [Route("bao-cao-tai-chinh/{code}")]
        public ActionResult FinanceHistory(string code, string type)
        {
            // When no type is given, "kqkd" is used. For example, a request to
            // bao-cao-tai-chinh/ABC gets Type "kqkd" and Code "ABC".
            type = type ?? "kqkd";
            ViewBag.Type = type;
            ViewBag.Code = code;

            ViewBag.YearQuarter = statService.GetLastYearQuarter(code);

            // Naming the view explicitly lets FinanceHistoryViewTab reuse this method; a bare
            // View() there would look for a view named after that action instead.
            return View("FinanceHistory");
        }

        [Route("bao-cao-tai-chinh/{code}-{type}")]
        public ActionResult FinanceHistoryViewTab(string code, string type)
        {
            return FinanceHistory(code, type);
        }

        /// <summary>
        /// The yearly and quarterly Kqkd actions share the FinanceKqkdPartial view, and a null year
        /// is passed straight to the service.
        /// </summary>
        public async Task<ActionResult> FinanceKqkdNamPartial(string code, int? year)
        {
            var model = await statService.GetBctcKqkdNam(code, year);

            return PartialView("FinanceKqkdPartial", model);
        }

        public async Task<ActionResult> FinanceKqkdQuyPartial(string code, int? year, int? quy)
        {
            var model = await statService.GetBctcKqkdQuy(code, year, quy);

            return PartialView("FinanceKqkdPartial", model);
        }

        /// <summary>
        /// The yearly and quarterly Cdkt actions likewise share the FinanceCdktPartial view.
        /// </summary>
        public async Task<ActionResult> FinanceCdktNamPartial(string code, int? year)
        {
            var model = await statService.GetBctcCdktNam(code, year);

            return PartialView("FinanceCdktPartial", model);
        }

        public async Task<ActionResult> FinanceCdktQuyPartial(string code, int? year, int? quy)
        {
            var model = await statService.GetBctcCdktQuy(code, year, quy);

            return PartialView("FinanceCdktPartial", model);
        }
    }
}

/*
 * Serves the world stock pages: a cached list page seeded with a default date range, a partial
 * view of current values, and a paged history partial filtered by date range and code. All data
 * comes from the world stock service injected through the constructor, and the controller only
 * shapes paging and search parameters before handing them to it.
 */
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Stock.World;
using Zentenor.Services.Interfaces;
using System;
using System.Web;
using System.Web.Mvc;

namespace DortaVik.Controllers.WebControllers
{
    public class StockController : BaseController
    {
        private IStockWorldService stockWorldService;
        public StockController(IStockWorldService _stockWorldService)
        {
            stockWorldService = _stockWorldService;
        }

        
        // GET: Stock
        [Route("chung-khoan-the-gioi")]
        [OutputCache(Duration = 300)]
        public ActionResult StockWorldList()
        {
            // The default range is the 30 days ending now, formatted dd/MM/yyyy. The keys differ
            // in case ("fromDate" vs "ToDate"), so the view must read them exactly as written.
            // Because of the five-minute output cache, these dates can lag by up to that long.
            ViewData.Add("fromDate", DateTime.Now.AddDays(-30).ToString("dd/MM/yyyy"));
            ViewData.Add("ToDate", DateTime.Now.ToString("dd/MM/yyyy"));
            return View();
        }

        public ActionResult StockWorldCurrent()
        {
            var model = stockWorldService.GetCurrentStockWorld();
            return PartialView(model);
        }

        public ActionResult StockWorldHistory(int? page, string fromDate, string toDate, string code)
        {
            // A missing page number falls back to the first page, with 15 rows per page.
            var paging = new BasePagingModel<StockWorldDate>
            {
                ItemPerPage = 15,
                CurrentPage = page ?? 1
            };

            // Filters are passed through as raw strings, possibly null, and the service is left to
            // parse or ignore them.
            paging.SearchParams["fromDate"] = fromDate;
            paging.SearchParams["toDate"] = toDate;
            paging.SearchParams["code"] = code;

            var data = stockWorldService.GetHistory(paging);

            return PartialView("StockWorldPartialList", data);
        }
    }
}

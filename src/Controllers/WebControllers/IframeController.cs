/*
 * Serves the small pages under routes starting with "iframe-", and each one renders its own view.
 * Three actions first await one service call (exchange rates, a stock box by code, a top-five
 * statistic) and pass the result to the view as its model. The other actions render their view
 * with no model. The controller keeps no state between requests apart from the three services
 * handed to its constructor.
 */
using Zentenor.Services.Interfaces;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace DortaVik.Controllers.WebControllers
{
    public class IframeController : BaseController
    {
        private ICommonService commonService;
        private IStockService stockService;
        private IStatisticService statisticService;

        public IframeController(ICommonService _commonService, IStockService _stockService, IStatisticService _statisticService)
        {
            commonService = _commonService;
            stockService = _stockService;
            statisticService = _statisticService;
        }

        [Route("iframe-header")]
        public ActionResult Header()
        {
            return View();
        }
        [Route("iframe-rightbox")]
        public async Task<ActionResult> RighBox()
        {
            var exchangeRateModels = await commonService.GetExchangeRate();
            return View(exchangeRateModels);
        }
        /// <summary>
        /// The code segment of the URL is passed to the stock service as given, with no check here.
        /// </summary>
        [Route("iframe-boxbycode/{code}")]
        public async Task<ActionResult> BoxByCode(string code)
        {
            var data = await stockService.GetStockInfoBox(code);
            return View(data);
        }

        [Route("iframe-top5")]
        public async Task<ActionResult> Top5()
        {
            var data = await statisticService.GetTop5();
            return View(data);
        }

        [Route("iframe-watchlist")]
        public ActionResult WatchList()
        {
            return View();
        }

        [Route("iframe-search-box")]
        public ActionResult SearchBox()
        {
            return View();
        }

        [Route("iframe-chart-header")]
        public ActionResult IframeChartHeader() {
            return View();
        }
    }
}

/*
 * Shows a statistics page whose view is cached for 120 seconds. It also returns a report, loaded
 * by date and exchange, as a partial view cached separately for each date and exchange pair.
 */
using Zentenor.Services.Interfaces;
using System;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace DortaVik.Controllers.WebControllers
{
    public class ProfessionController : BaseController
    {
        private readonly IProfessionService professionService;

        public ProfessionController(IProfessionService professionService)
        {
            this.professionService = professionService;
        }
        [OutputCache(Duration = 120)]
        [Route("thong-ke-nganh")]
        public ActionResult Index()
        {
            return View();
        }
        [OutputCache(Duration = 120, VaryByParam = "date;exchangeId")]
        public async Task<ActionResult> ProfessionByExchange(DateTime date, int exchangeId)
        {
            var data = await professionService.LoadProfessionReport(date, exchangeId);
            // The exchange id is passed to the view alongside the report data.
            ViewBag.ExchangeId = exchangeId;
            return PartialView(data);
        }
    }
}

/*
 * Bundles four lists for the home page: exchange rates, world index values, Nganh rows and news,
 * each typed by models from the other namespaces.
 */
using System.Collections.Generic;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;
using Zentenor.Models.FormModel.Stock.World;

namespace Zentenor.Models.FormModel.Home
{
    public class HomePageModel
    {
        public List<ExchangeRateModel> ExchangeData { get; set; }
        public List<StockWorldDate> IndexWorldModel { get; set; }
        public List<NganhModel> ListNganh { get; set; }
        public List<NewsModel> NewsList { get; set; }
    }
}

/*
 * Reads world index values from the world_index table: either the newest row per code, or a
 * history filtered by code and date range and then paged.
 */
using System.Collections.Generic;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Stock.World;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class StockWorldService : BaseService, IStockWorldService
    {
        // The latest value of each world index.
        internal const string CurrentSql = "select distinct on (code) * from world_index order by code, date desc";

        /// <summary>
        /// CurrentSql keeps each code's newest row through distinct on ordered by code, date desc;
        /// StockService.GetWorldIndex reuses the same constant.
        /// </summary>
        public List<StockWorldDate> GetCurrentStockWorld() => Query<StockWorldDate>(CurrentSql);

        /// <summary>
        /// Each filter is skipped when its search parameter is null, so with no code every index is
        /// listed. The ::date casts give the date parameters a known type for the null checks.
        /// </summary>
        public BasePagingModel<StockWorldDate> GetHistory(BasePagingModel<StockWorldDate> model) =>
            Page(model, "select * from world_index where (@code is null or code = @code) and (@from::date is null or date >= @from) and (@to::date is null or date <= @to)", "date desc, code",
                new { code = Text(model.SearchParams, "code"), from = Date(model.SearchParams, "fromDate"), to = Date(model.SearchParams, "toDate") });
    }
}

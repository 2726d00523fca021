/*
 * Reads stock market data from the price, company, exchange and world_index tables through SQL run
 * by inherited base-class helpers, returning lists, single rows or paged models. Several queries
 * share LastPriceSql, which uses PostgreSQL's distinct on and relies on the caller appending
 * "order by p.code, p.date desc" so that each code keeps its newest session. The chart methods
 * turn their type string into a day count through Days. The three history methods share History,
 * which builds its filters from the model's SearchParams and pages the rows through Page. Methods
 * wrapped in Task.FromResult run their query before the task is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.History;
using Zentenor.Models.FormModel.Stock;
using Zentenor.Models.FormModel.Stock.World;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    /// <summary>
    /// Declares no instance fields, so calls do not depend on one another. In GetTopIndex, 'tang'
    /// sorts by -sum(change) so the largest total rise comes first, and an xPhien below 1 is
    /// clamped to one session. In GetWatchList, a null code list becomes one empty code.
    /// </summary>
    public class StockService : BaseService, IStockService
    {
        // The last session of each stock, with the company's exchange, industry and market capital.
        internal const string LastPriceSql = @"select distinct on (p.code) p.*, e.code as exchange, c.nganh_id, c.shares, p.close * c.shares as market_cap
            from price p join company c on c.code = p.code join exchange e on e.id = c.exchange_id";

        /// <summary>
        /// Reuses StockWorldService.CurrentSql, so it returns the same newest-row-per-code set as
        /// GetCurrentStockWorld, but asynchronously.
        /// </summary>
        public Task<List<StockWorldDate>> GetWorldIndex() => QueryTask<StockWorldDate>(StockWorldService.CurrentSql);

        /// <summary>
        /// The join on e.code = p.code keeps only price rows whose code is an exchange code,
        /// meaning each exchange's own index series; distinct on then keeps the newest row of each.
        /// </summary>
        public Task<List<WatchModel>> GetHeaderIndex() =>
            QueryTask<WatchModel>("select distinct on (p.code) p.* from price p join exchange e on e.code = p.code order by p.code, p.date desc");

        /// <summary>
        /// Returns the whole series of one code, oldest first, with no day limit, unlike
        /// GetChartData.
        /// </summary>
        public Task<List<WatchModel>> GetExchangeIndex(string code) => QueryTask<WatchModel>("select * from price where code = @code order by date", new { code });

        // type: how many days back, all of them when it is not a number.
        public Task<List<WatchModel>> GetChartData(string type, string code) =>
            QueryTask<WatchModel>("select * from price where code = @code and (@days is null or date > current_date - @days) order by date", new { code, days = Days(type) });

        public Task<List<StockWorldDate>> GetChartWorldData(string type, string code) =>
            QueryTask<StockWorldDate>("select * from world_index where code = @code and (@days is null or date > current_date - @days) order by date", new { code, days = Days(type) });

        /// <summary>
        /// Reads the price table mapped onto KLNDTNNHistory, for the full history of one code,
        /// oldest first.
        /// </summary>
        public Task<List<KLNDTNNHistory>> GetNNChartData(string code) => QueryTask<KLNDTNNHistory>("select * from price where code = @code order by date", new { code });

        // type orders the map: 1 by volume, 2 by value, else by market capital.
        public Task<List<WatchModel>> GetDataMap(string exCode, int type, int? idNganh) =>
            QueryTask<WatchModel>(@"select * from (" + LastPriceSql + @" order by p.code, p.date desc) t
                where (@exCode is null or exchange = @exCode) and (@idNganh is null or nganh_id in (select id from nganh where id = @idNganh or parent_id = @idNganh))
                order by case @type when 1 then volume when 2 then value else market_cap end desc",
                new { exCode = string.IsNullOrEmpty(exCode) ? null : exCode, type, idNganh });

        // The stocks of an exchange that rose ("tang") or fell ("giam") most, else traded most, over its last xPhien sessions.
        public Task<BasePagingModel<TopIndex>> GetTopIndex(string code, string type, int xPhien) =>
            Task.FromResult(new BasePagingModel<TopIndex>
            {
                Items = Query<TopIndex>(@"select code, max(date) as date, sum(change) as change, sum(volume) as volume, sum(value) as value
                    from (select p.*, row_number() over (partition by p.code order by p.date desc) n from price p join company c on c.code = p.code
                    join exchange e on e.id = c.exchange_id where e.code = @code) t where n <= greatest(@xPhien, 1) group by code
                    order by case @type when 'tang' then -sum(change) when 'giam' then sum(change) else -sum(volume) end limit 10", new { code, type, xPhien })
            });

        // code: stock codes separated by commas.
        public Task<List<WatchModel>> GetWatchList(string code) =>
            QueryTask<WatchModel>(LastPriceSql + " where p.code = any(@codes) order by p.code, p.date desc", new { codes = (code ?? "").Split(',') });

        // The stocks whose last session moved the market capital of the exchange most.
        public Task<List<WatchModel>> GetTopCpAnhHuong(string exCode) =>
            QueryTask<WatchModel>("select * from (" + LastPriceSql + " where e.code = @exCode order by p.code, p.date desc) t order by abs(change * shares) desc limit 10", new { exCode });

        /// <summary>
        /// Task.FromResult means the paged query runs synchronously on the caller's thread and a
        /// completed task is returned.
        /// </summary>
        public Task<BasePagingModel<PriceHistory>> GetPriceHistory(BasePagingModel<PriceHistory> model) => Task.FromResult(History(model));

        /// <summary>
        /// Runs the same price query as GetPriceHistory; only the row type the results are mapped
        /// to differs.
        /// </summary>
        public BasePagingModel<OrderHistory> GetOrderHistory(BasePagingModel<OrderHistory> model) => History(model);

        public BasePagingModel<KLNDTNNHistory> GetKLNDTNNHistory(BasePagingModel<KLNDTNNHistory> model) => History(model);

        /// <summary>
        /// Passing null for sanGD turns off the exchange filter, so the code matches on any
        /// exchange.
        /// </summary>
        public Task<WatchModel> GetStockInfoBox(string code) => GetCompanyStockInfo(code, null);

        /// <summary>
        /// Returns the newest session of the code. When sanGD is given, it matches only if the
        /// company's exchange code equals sanGD; otherwise no row qualifies.
        /// </summary>
        public Task<WatchModel> GetCompanyStockInfo(string code, string sanGD) =>
            FirstTask<WatchModel>(LastPriceSql + " where p.code = @code and (@sanGD is null or e.code = @sanGD) order by p.code, p.date desc", new { code, sanGD });

        // Sessions of stocks (or of an exchange's index, under its code) by exchange id, code, industry and dates.
        private static BasePagingModel<T> History<T>(BasePagingModel<T> model) =>
            Page(model, @"select p.* from price p left join company c on c.code = p.code
                where (@exchangeId is null or c.exchange_id = @exchangeId) and (@code is null or p.code = @code)
                and (@from::date is null or p.date >= @from) and (@to::date is null or p.date <= @to)
                and (@idNganh is null or c.nganh_id in (select id from nganh where id = @idNganh or parent_id = @idNganh))", "date desc, code",
                new
                {
                    exchangeId = Int(model.SearchParams, "exchangeId"), code = Text(model.SearchParams, "code"), idNganh = Int(model.SearchParams, "idNganh"),
                    from = Date(model.SearchParams, "fromDate"), to = Date(model.SearchParams, "toDate")
                });

        private static int? Days(string type) => int.TryParse(type, out var days) ? days : (int?)null;
    }
}

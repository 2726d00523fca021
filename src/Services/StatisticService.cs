/*
 * Runs the statistics queries: per-day totals and money flow for an exchange, top lists from the
 * latest date, and statement rows through Statement. It also runs a stock filter built from
 * whatever search keys arrive, and logs requested codes. Every task-returning method finishes its
 * query before returning.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.History;
using Zentenor.Models.FormModel.Statistic;
using Zentenor.Models.FormModel.Stock;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class StatisticService : BaseService, IStatisticService
    {
        // The sessions of the stocks of an exchange, day by day.
        private const string ExchangeDaysSql = "from price p join company c on c.code = p.code join exchange e on e.id = c.exchange_id where e.code = @code group by p.date order by p.date";

        /// <summary>
        /// One row per session date, oldest first, summing the volume and value of every stock on
        /// that exchange.
        /// </summary>
        public Task<List<WatchModel>> GetStatisticKLGD(string code) =>
            QueryTask<WatchModel>("select p.date, sum(p.volume) as volume, sum(p.value) as value " + ExchangeDaysSql, new { code });

        // Money flow: the value traded in rising stocks less that in falling ones.
        public Task<List<WatchModel>> GetDongTienChartData(string code) =>
            QueryTask<WatchModel>("select p.date, sum(sign(p.change) * p.value) as value " + ExchangeDaysSql, new { code });

        // Foreign investors' net buying ("mua") or selling ("ban") in the last session of an exchange.
        public Task<List<KLNDTNNHistory>> GetTopNN(string type, string exCode) =>
            QueryTask<KLNDTNNHistory>(@"select p.* from price p join company c on c.code = p.code join exchange e on e.id = c.exchange_id
                where e.code = @exCode and p.date = (select max(date) from price) order by (p.nn_buy - p.nn_sell) * case when @type = 'ban' then -1 else 1 end desc limit 10", new { type, exCode });

        /// <summary>
        /// Ranks by change relative to close on the latest date in price; a stock with no row on
        /// that date is left out.
        /// </summary>
        public Task<List<WatchModel>> GetTop5() =>
            QueryTask<WatchModel>("select p.* from price p join company c on c.code = p.code where p.date = (select max(date) from price) order by p.change / p.close desc limit 5");

        /// <summary>
        /// Rows with quarter 0 are yearly and skipped; the latest year, then the latest quarter,
        /// wins.
        /// </summary>
        public FinanceItem GetLastYearQuarter(string code) =>
            FirstTask<FinanceItem>("select year, quarter from finance where code = @code and quarter > 0 order by year desc, quarter desc limit 1", new { code }).Result;

        /// <summary>
        /// quy 0 selects the yearly rows of report 1.
        /// </summary>
        public Task<List<FinanceItem>> GetBctcKqkdNam(string code, int? year) => Statement(code, 1, year, 0);

        /// <summary>
        /// A null quarter lists every quarter of the year, while a caller passing 0 gets the yearly
        /// rows instead.
        /// </summary>
        public Task<List<FinanceItem>> GetBctcKqkdQuy(string code, int? year, int? quy) => Statement(code, 1, year, quy);

        public Task<List<FinanceItem>> GetBctcCdktNam(string code, int? year) => Statement(code, 2, year, 0);

        public Task<List<FinanceItem>> GetBctcCdktQuy(string code, int? year, int? quy) => Statement(code, 2, year, quy);

        // Each filter that the request gives narrows the list: ranges, rise or fall over sessions, foreign net trading, dividends.
        public Task<BaseListModel<BoLocCoPhieu>> BoLocCoPhieu(BaseListModel<BoLocCoPhieu> model)
        {
            // Parameters are built only from the keys the request sends, while the query names
            // every filter, so SearchParams is expected to carry each of them, even if blank.
            var parameters = new DynamicParameters();
            // Each key feeds one test of the outer where. A range bound falls back to the column
            // itself, so a missing bound passes every row. loaiTangGiam 2 and rongType 2 flip
            // signs so the limits apply to falls and net selling: percentTangGiam 5 with
            // loaiTangGiam 2 keeps a change_sessions of -7. klgdVuotKltb 50 keeps volume of at
            // least 1.5 times the average.
            foreach (var key in model.SearchParams.Keys)
            {
                // exCode is the only text filter. Every other value is parsed as an
                // invariant-culture decimal, and blank or non-numeric text becomes null, turning
                // that filter off.
                if (key == "exCode")
                    parameters.Add(key, Text(model.SearchParams, key), DbType.String);
                else
                    parameters.Add(key, Number(model.SearchParams, key), DbType.Decimal);
            }
            // The inner select builds one row per company from its latest price. x is the close at
            // least xDay calendar days earlier (0 by default, giving change_days 0), and s the
            // close soPhien sessions back. h averages volume and sums NN net trading over the last
            // xDay days (10 by default). f is the latest report 3 EPS, and q compares the last
            // four quarters of report 1 with the four before, numbering quarters as year * 4 +
            // quarter. change_days, change_sessions, eps, pe, revenue and profit are coalesced to
            // 0 so the between tests keep companies lacking them.
            using (var db = Connect())
                model.Items = db.Query<BoLocCoPhieu>(@"select * from (
                    select c.code, e.code as exchange, c.nganh_id, n.parent_id, p.close, p.change, p.volume, c.shares * p.close as market_cap,
                        coalesce((p.close / x.close - 1) * 100, 0) as change_days, coalesce((p.close / s.close - 1) * 100, 0) as change_sessions,
                        h.avg_volume, h.net_foreign, coalesce(f.eps, 0) as eps, coalesce(p.close / nullif(f.eps, 0), 0) as pe,
                        coalesce(q.revenue, 0) as revenue, coalesce(q.profit, 0) as profit, q.revenue > q.revenue_before as revenue_up, q.profit > q.profit_before as profit_up,
                        exists (select 1 from event where code = c.code and type = 1 and cate = 0) as has_dividend
                    from company c join exchange e on e.id = c.exchange_id join nganh n on n.id = c.nganh_id
                    join lateral (select * from price where code = c.code order by date desc limit 1) p on true
                    left join lateral (select close from price where code = c.code and date <= p.date - coalesce(@xDay, 0)::int order by date desc limit 1) x on true
                    left join lateral (select close from price where code = c.code order by date desc offset coalesce(@soPhien, 0) limit 1) s on true
                    join lateral (select avg(volume) as avg_volume, sum(nn_buy - nn_sell) as net_foreign from price where code = c.code and date > p.date - coalesce(@xDay, 10)::int) h on true
                    left join lateral (select value as eps from finance where code = c.code and report = 3 and item = 'EPS' order by year desc, quarter desc limit 1) f on true
                    left join lateral (select sum(value) filter (where item = 'Doanh thu' and k > m - 4) as revenue, sum(value) filter (where item = 'Doanh thu' and k <= m - 4) as revenue_before,
                            sum(value) filter (where item = 'Lợi nhuận' and k > m - 4) as profit, sum(value) filter (where item = 'Lợi nhuận' and k <= m - 4) as profit_before
                        from (select item, value, year * 4 + quarter as k, max(year * 4 + quarter) over () as m from finance where code = c.code and report = 1 and quarter > 0) t where k > m - 8) q on true
                    ) t
                    where (@exCode is null or exchange = @exCode) and (@idNganh is null or nganh_id = @idNganh or parent_id = @idNganh)
                    and change_days between coalesce(@thayDoiGiaTu, change_days) and coalesce(@thayDoiGiaDen, change_days)
                    and (@percentTangGiam is null or change_sessions * case when @loaiTangGiam = 2 then -1 else 1 end >= @percentTangGiam)
                    and avg_volume between coalesce(@kltbTu, avg_volume) and coalesce(@kltbDen, avg_volume)
                    and (@klgdVuotKltb is null or volume >= avg_volume * (1 + @klgdVuotKltb / 100))
                    and net_foreign * case when @rongType = 2 then -1 else 1 end between coalesce(@rongTu, net_foreign * case when @rongType = 2 then -1 else 1 end)
                        and coalesce(@rongDen, net_foreign * case when @rongType = 2 then -1 else 1 end)
                    and close between coalesce(@fromPrice, close) and coalesce(@toPrice, close)
                    and eps between coalesce(@epsTu, eps) and coalesce(@epsDen, eps) and pe between coalesce(@peTu, pe) and coalesce(@peDen, pe)
                    and market_cap between coalesce(@vonHoaTu, market_cap) and coalesce(@vonHoaDen, market_cap)
                    and revenue between coalesce(@doanhThu4QuyTu, revenue) and coalesce(@doanhThu4QuyDen, revenue)
                    and profit between coalesce(@loiNhuan4QuyTu, profit) and coalesce(@loiNhuan4QuyDen, profit)
                    and (@doanhThuType is null or revenue_up = (@doanhThuType = 1)) and (@loiNhuanType is null or profit_up = (@loiNhuanType = 1))
                    and (@hasChiaCoTuc is null or has_dividend = (@hasChiaCoTuc = 1)) order by code", parameters).AsList();
            // The list is read before this line, so the task is already complete.
            return Task.FromResult(model);
        }

        public void SaveStatsRequestCode(string code)
        {
            // One row per call, with no check for a repeated code.
            using (var db = Connect())
                db.Execute("insert into stats_request (code) values (@code)", new { code });
        }

        // A statement (1: income, 2: balance sheet) of a year (quy 0), or of its quarters; the last year when none is given.
        private static Task<List<FinanceItem>> Statement(string code, int report, int? year, int? quy) =>
            QueryTask<FinanceItem>(@"select * from finance where code = @code and report = @report
                and year = coalesce(@year, (select max(year) from finance where code = @code and report = @report))
                and (case when @quy = 0 then quarter = 0 else quarter > 0 and (@quy is null or quarter = @quy) end) order by quarter, item",
                new { code, report, year, quy });
    }
}

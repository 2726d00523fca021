/*
 * Serves the company pages from PostgreSQL through the BaseService helpers, so every Task it
 * returns is already completed when handed back. Two shared SQL texts, CompanySql and PersonSql,
 * end in a where clause, so callers extend them with "and ..." or wrap them as subqueries for
 * paging and totals. All financial data comes from one finance table. Rows there are told apart by
 * report number, and quarter 0 marks a yearly figure. The private Finance method pages those rows
 * four periods at a time for the statement, ratio and bank-debt tabs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Company;
using Zentenor.Models.FormModel.News;
using Zentenor.Models.FormModel.Personal;
using Zentenor.Models.FormModel.Stock;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class CompanyService : BaseService, ICompanyService
    {
        // Companies with their last price, by exchange id, code and industry (0: all).
        private const string CompanySql = @"select c.code, c.name, e.code as san_gd, n.name as nganh, p.close, p.close * c.shares as market_cap
            from company c join exchange e on e.id = c.exchange_id join nganh n on n.id = c.nganh_id
            left join lateral (select close from price where code = c.code order by date desc limit 1) p on true
            where (@exchangeId is null or c.exchange_id = @exchangeId) and (@code is null or c.code ilike @code || '%')
            and (@profes = 0 or n.id = @profes or n.parent_id = @profes)";

        // The people of a company, with their positions and shares.
        private const string PersonSql = "select cp.*, p.name from company_person cp join person p on p.code = cp.person_code where cp.company_code = @code";

        /// <summary>
        /// IsSuccess is false and DataObject null when no company has the code. The nganh_gics_id
        /// alias lets the industry id land on a property matched by name with underscores ignored,
        /// as set in BaseService's static constructor.
        /// </summary>
        public async Task<CompanyInforMdl> LoadInforCompany(string code)
        {
            var company = await FirstTask<CompanyInfor>(@"select c.*, e.code as san_gd, c.nganh_id as nganh_gics_id from company c
                join exchange e on e.id = c.exchange_id where c.code = @code", new { code });
            return new CompanyInforMdl { IsSuccess = company != null, DataObject = company };
        }

        // A news item of the company by its id, and its type when one is given.
        public Task<NewsModel> GetNewsById(string code, int id, int type) =>
            FirstTask<NewsModel>("select * from news where id = @id and (@type = 0 or type = @type)", new { id, type });

        /// <summary>
        /// Other companies of the same industry. The appended where and order by name the aliases c
        /// and p, so StockService.LastPriceSql must expose both and end where a where clause can
        /// follow.
        /// </summary>
        public Task<List<WatchModel>> LoadCompanyStockLikeProfession(int nganhId, string code) =>
            QueryTask<WatchModel>(StockService.LastPriceSql + " where c.nganh_id = @nganhId and c.code <> @code order by p.code, p.date desc", new { nganhId, code });

        /// <summary>
        /// Yearly EPS only (report 3, quarter 0), oldest year first, so a chart can draw them left
        /// to right.
        /// </summary>
        public Task<List<FinanceItem>> LoadFinanceEPS(string code) =>
            QueryTask<FinanceItem>("select * from finance where code = @code and report = 3 and item = 'EPS' and quarter = 0 order by year", new { code });

        // The last yearly EPS of each company of the same industry, highest first, with the company code as item.
        public Task<List<FinanceItem>> LoadFinanceTopEPS(string code) =>
            QueryTask<FinanceItem>(@"select * from (select distinct on (f.code) f.year, f.code as item, f.value from finance f join company c on c.code = f.code
                where c.nganh_id = (select nganh_id from company where code = @code) and f.report = 3 and f.item = 'EPS' and f.quarter = 0
                order by f.code, f.year desc) t order by value desc", new { code });

        /// <summary>
        /// PersonSql already ends in a where clause, so "and cp.special" only narrows it to the
        /// flagged people.
        /// </summary>
        public Task<List<PersonalGroupMdl>> GetCompanyPersonalGroupSpecial(string code) => QueryTask<PersonalGroupMdl>(PersonSql + " and cp.special", new { code });

        // The share of the company that its general director holds, in percent.
        public Task<decimal> GetCompanyCountPercentStockCeo(string code) =>
            FirstTask<decimal>(@"select coalesce(sum(cp.shares) * 100.0 / max(c.shares), 0) from company_person cp join company c on c.code = cp.company_code
                where cp.company_code = @code and cp.position ilike 'tổng giám đốc'", new { code });

        /// <summary>
        /// All industries by id, queried synchronously.
        /// </summary>
        public List<NganhModel> GetProfeesionLists() => Query<NganhModel>("select * from nganh order by id");

        /// <summary>
        /// The filters come from SearchParams. A missing or non-numeric profes becomes 0, which
        /// turns the industry filter off. Page counts the filtered rows and then takes one page
        /// ordered by code.
        /// </summary>
        public Task<BasePagingModel<CompanyModelGrid>> GetAllCompany(BasePagingModel<CompanyModelGrid> model) =>
            Task.FromResult(Page(model, CompanySql, "code", CompanyFilter(Text(model.SearchParams, "exchangeId"), Text(model.SearchParams, "code"), Int(model.SearchParams, "profes") ?? 0)));

        /// <summary>
        /// Uses the same CompanySql and CompanyFilter as GetAllCompany, so the totals describe
        /// exactly the list shown. A company without any price has a null market_cap, which sum
        /// skips, and coalesce gives 0 when nothing matches.
        /// </summary>
        public Task<CompanyCountMdl> GetCountCompanyAndMarketCap(string exId, string code, int profes) =>
            FirstTask<CompanyCountMdl>("select count(*) as count, coalesce(sum(market_cap), 0) as market_cap from (" + CompanySql + ") t", CompanyFilter(exId, code, profes));

        /// <summary>
        /// The key is "Code" with a capital C. When it is missing, Text returns null, and code =
        /// null matches no row, so the page comes back empty with TotalItems 0.
        /// </summary>
        public BasePagingModel<CompanyNewsMdl> GetCompanyNews(BasePagingModel<CompanyNewsMdl> model) =>
            Page(model, "select * from news where code = @code", "date desc", new { code = Text(model.SearchParams, "Code") });

        /// <summary>
        /// Every person of the company, without the special filter.
        /// </summary>
        public List<PersonalGroupMdl> LoadInforPersonal(string code) => Query<PersonalGroupMdl>(PersonSql, new { code });

        /// <summary>
        /// Kinds 1, 2 and 3 of company_link back the child, owner and shareholder tabs, each sorted
        /// by pct, highest first.
        /// </summary>
        public List<CompanyLinkMdl> LoadCompanyChild(string code) => Links(code, 1);

        public List<CompanyLinkMdl> LoadCompanyOwner(string code) => Links(code, 2);

        public List<CompanyLinkMdl> LoadCompanyShearHolder(string code) => Links(code, 3);

        // report: 1 income, 2 balance sheet; chart 1 gives only the rows the chart draws.
        public Task<List<FinanceItem>> GetBctcQuy(string code, int pageIndex, int report, int chart) => Finance(code, pageIndex, report, chart, true);

        /// <summary>
        /// Finance keys a period as year * 5 + quarter. Quarters run 0 to 4, so each period gets a
        /// distinct number in time order: 2025 Q4 gives 10129, 2025 Q3 gives 10128, and year 2024
        /// (quarter 0) gives 10120. It takes the four newest keys, skipping 4 per page, so
        /// pageIndex 2 shows periods five to eight. It then returns their rows oldest first.
        /// </summary>
        public Task<List<FinanceItem>> GetBctcNam(string code, int pageIndex, int report, int chart) => Finance(code, pageIndex, report, chart, false);

        /// <summary>
        /// Ratio rows (report 3), quarterly. Chart 2 leaves the chart filter off, since only chart
        /// 1 restricts rows.
        /// </summary>
        public Task<List<FinanceItem>> LoadFinaceCSTCQuy(string code, int pageIndex) => Finance(code, pageIndex, 3, 2, true);

        // The company's yearly EPS (type 1) or P/E (type 2) beside the average of its industry.
        public Task<List<CompanyCompareProfessionMdl>> LoadFinancialCompareProfession(string code, int type) =>
            QueryTask<CompanyCompareProfessionMdl>(@"select f.year, f.value, (select avg(g.value) from finance g join company gc on gc.code = g.code
                where gc.nganh_id = c.nganh_id and g.report = 3 and g.item = f.item and g.year = f.year and g.quarter = 0) as profession_value
                from finance f join company c on c.code = f.code where f.code = @code and f.report = 3 and f.quarter = 0 and f.item = @item order by f.year",
                new { code, item = type == 2 ? "PE" : "EPS" });

        /// <summary>
        /// Report 4 for one year, including the yearly row with quarter 0, which sorts before
        /// quarters 1 to 4.
        /// </summary>
        public Task<List<FinanceItem>> LoadFinanceTargetByCode(string code, int year) =>
            QueryTask<FinanceItem>("select * from finance where code = @code and report = 4 and year = @year order by quarter, item", new { code, year });

        // group: 1 debt groups, 2 limits, 3 lending (reports 5 to 7), by year or by quarter.
        public Task<List<FinanceItem>> LoadCompanyDebtBank(string code, int group, bool year) => Finance(code, 1, 4 + group, 2, !year);

        /// <summary>
        /// The company's report files, newest first.
        /// </summary>
        public Task<List<BcptModel>> LoadFinacialListFileReport(string code) =>
            QueryTask<BcptModel>("select * from finance_file where code = @code order by date desc", new { code });

        /// <summary>
        /// Searches news with the company code as the keyword, 10 a page. It matches rows whose
        /// code equals it exactly, or whose title or summary contains it.
        /// </summary>
        public Task<List<NewsModel>> GetNewsByApi(string code, int page) => SearchNews(code, 10, page);

        /// <summary>
        /// An exchange id that is not a positive integer becomes null, so "0" or "" means all
        /// exchanges. An empty code becomes null, which disables the prefix match. For example,
        /// code "S" matches SHS and SSI case-insensitively.
        /// </summary>
        private static object CompanyFilter(string exId, string code, int profes) =>
            new { exchangeId = int.TryParse(exId, out var id) && id > 0 ? id : (int?)null, code = string.IsNullOrEmpty(code) ? null : code, profes };

        /// <summary>
        /// Rows of one kind of link, largest percentage first.
        /// </summary>
        private static List<CompanyLinkMdl> Links(string code, int kind) =>
            Query<CompanyLinkMdl>("select * from company_link where code = @code and kind = @kind order by pct desc", new { code, kind });

        // Four periods a page, newest first: quarters, or years (quarter 0).
        private static Task<List<FinanceItem>> Finance(string code, int pageIndex, int report, int chart, bool quarterly) =>
            QueryTask<FinanceItem>(@"select * from finance where code = @code and report = @report and (@chart <> 1 or chart) and (quarter > 0) = @quarterly
                and year * 5 + quarter in (select distinct year * 5 + quarter from finance where code = @code and report = @report and (quarter > 0) = @quarterly
                    order by 1 desc limit 4 offset @skip) order by year, quarter, item",
                new { code, report, chart, quarterly, skip = (System.Math.Max(pageIndex, 1) - 1) * 4 });
    }
}

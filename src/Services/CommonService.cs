/*
 * Reads lookup lists, each with a single query: exchange rates, Nganh rows, and company, person,
 * term and Bcpt source choices shaped as text and value pairs. The task-returning methods hand
 * back an already completed task from QueryTask. The Nganh and source lists are returned directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class CommonService : BaseService, ICommonService
    {
        /// <summary>
        /// Only rows of the latest date are kept; an empty table gives a null max and so no rows.
        /// </summary>
        public Task<List<ExchangeRateModel>> GetExchangeRate() =>
            QueryTask<ExchangeRateModel>("select * from exchange_rate where date = (select max(date) from exchange_rate) order by code");

        // The last two days, so that the header shows the change.
        public Task<List<ExchangeRateModel>> GetHeaderExchangeRate() =>
            QueryTask<ExchangeRateModel>("select * from exchange_rate where date >= (select max(date) - 1 from exchange_rate) order by code, date desc");

        public List<NganhModel> GetListNganh() => Query<NganhModel>("select * from nganh where parent_id is null order by id");

        /// <summary>
        /// Sorting by coalesce(parent_id, id) keeps each parent with its children: parent 3 with
        /// children 7 and 9 sorts as (3,3), (3,7), (3,9).
        /// </summary>
        public List<NganhModel> GetListNganhWithChild() => Query<NganhModel>("select * from nganh order by coalesce(parent_id, id), id");

        /// <summary>
        /// An empty exCode becomes null, which turns the exchange filter off. Person rows ignore
        /// that filter, and order by 1 sorts the whole union by value.
        /// </summary>
        public Task<List<SelectItemModel>> GetCompany(string exCode, bool includeExCode, bool withPerson) =>
            QueryTask<SelectItemModel>(@"select c.code as value, c.name as text, case when @includeExCode then e.code end as append_data
                from company c join exchange e on e.id = c.exchange_id where @exCode is null or e.code = @exCode"
                + (withPerson ? " union all select code, name, 'person' from person" : "") + " order by 1",
                new { exCode = string.IsNullOrEmpty(exCode) ? null : exCode, includeExCode });

        /// <summary>
        /// Codes match by prefix and names anywhere; a null search becomes an empty pattern that
        /// matches every row.
        /// </summary>
        public Task<List<SelectItemModel>> GetAllCompanyPerson(string search) =>
            QueryTask<SelectItemModel>(@"select * from (select code as value, name as text, 'company' as append_data from company
                union all select code, name, 'person' from person) t where value ilike @search || '%' or text ilike '%' || @search || '%' order by 1",
                new { search = search ?? "" });

        public Task<List<SelectItemModel>> SearchTerms(string search) =>
            QueryTask<SelectItemModel>("select term_id::text as value, title as text from term where title ilike '%' || @search || '%' order by title", new { search = search ?? "" });

        public List<SelectItemModel> GetSourceBcpt() => Query<SelectItemModel>("select id::text as value, name as text from bcpt_source order by id");
    }
}

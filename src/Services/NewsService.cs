/*
 * Reads news and Bcpt rows: a short latest list, a filtered page through BaseService.Page, and one
 * Bcpt by id. The Bcpt queries share one select that joins each row to its source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class NewsService : BaseService, INewsService
    {
        /// <summary>
        /// An inner join, so a Bcpt row whose source_id has no bcpt_source row never appears.
        /// </summary>
        private const string BcptSql = "select b.*, s.name as source from bcpt b join bcpt_source s on s.id = b.source_id";

        // The latest news of a type (0: every type), for a code or for all.
        public Task<List<NewsModel>> GetNews(int type, string code) =>
            QueryTask<NewsModel>("select * from news where (@type = 0 or type = @type) and (@code is null or code = @code) order by date desc limit 10",
                new { type, code = string.IsNullOrEmpty(code) ? null : code });

        /// <summary>
        /// Each filter is off when its search value is missing or blank, and both date bounds are
        /// inclusive.
        /// </summary>
        public BasePagingModel<BcptModel> GetAllBcpt(BasePagingModel<BcptModel> model) =>
            Page(model, BcptSql + @" where (@from::date is null or b.date >= @from) and (@to::date is null or b.date <= @to)
                and (@code is null or b.code = @code) and (@source is null or b.source_id = @source)", "date desc, id",
                new { from = Date(model.SearchParams, "fromDate"), to = Date(model.SearchParams, "toDate"), code = Text(model.SearchParams, "code"), source = Int(model.SearchParams, "source") });

        /// <summary>
        /// Result does not wait here, since FirstTask returns a finished task; null when no row
        /// matches.
        /// </summary>
        public BcptModel GetBcptDetail(string id) => FirstTask<BcptModel>(BcptSql + " where b.id::text = @id", new { id }).Result;
    }
}

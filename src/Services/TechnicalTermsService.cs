/*
 * Serves glossary terms from the term table. It returns the most viewed terms, condition searches
 * that are paged, a single term by id, other terms sharing its first letter, and the full
 * alphabetical list. News search is passed to the inherited SearchNews.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;
using Zentenor.Models.FormModel.TechnicalTerms;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    /// <summary>
    /// In the condition search, ilike matches without regard to case. StrValue defaults to empty,
    /// so an empty value matches every title. In GetTechnicalTermsLikeById, an unknown id makes the
    /// first-letter subquery null, and no rows are returned.
    /// </summary>
    public class TechnicalTermsService : BaseService, ITechnicalTermsService
    {
        /// <summary>
        /// Returns the five most viewed terms; term_id breaks ties in views so the order stays
        /// stable between calls.
        /// </summary>
        public List<TechnicalTermsMdl> GetTechnicalTermsTop() => Query<TechnicalTermsMdl>("select * from term order by views desc, term_id limit 5");

        // Type 1: titles that start with StrValue (a letter); else titles that hold it, and with SearchType 2 contents too.
        public BasePagingModel<TechnicalTermsMdl> GetTechnicalTermsByCondition(BasePagingModel<TechnicalTermsMdl> model) =>
            Page(model, @"select * from term where case when @type = 1 then title ilike @value || '%'
                else title ilike '%' || @value || '%' or @searchType = 2 and content ilike '%' || @value || '%' end", "title",
                new { type = Int(model.SearchParams, "Type"), value = Text(model.SearchParams, "StrValue") ?? "", searchType = Int(model.SearchParams, "SearchType") });

        public async Task<BaseModels<TechnicalTermsMdl>> GetTechnicalTermsById(int id)
        {
            var term = await FirstTask<TechnicalTermsMdl>("select * from term where term_id = @id", new { id });
            // IsSuccess tells whether a row came back, so an unknown id gives IsSuccess false with
            // a null DataObject.
            return new BaseModels<TechnicalTermsMdl> { IsSuccess = term != null, DataObject = term };
        }

        // Other terms that start with the same letter.
        public List<TechnicalTermsMdl> GetTechnicalTermsLikeById(int id) =>
            Query<TechnicalTermsMdl>("select * from term where term_id <> @id and left(title, 1) = (select left(title, 1) from term where term_id = @id) order by title limit 5", new { id });

        public Task<List<NewsModel>> GetNewsByKeyword(string keyword, int pageSize, int page) => SearchNews(keyword, pageSize, page);

        public BaseModels<List<TechnicalTermsMdl>> GetAllTechnicalTerms() =>
            new BaseModels<List<TechnicalTermsMdl>> { IsSuccess = true, DataObject = Query<TechnicalTermsMdl>("select * from term order by title") };
    }
}

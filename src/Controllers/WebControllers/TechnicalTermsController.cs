/*
 * Serves the technical-term lookup pages, the paged term search partial, the per-term detail page
 * and a JSON term list used for autocomplete. Index and IndexBySearch fill the same ViewBag values
 * (top terms, first page of news) for one shared view. The detail action combines the term itself
 * with similar terms, top terms, general news and news matched on the term's title. All term data
 * comes from the technical terms service, and news comes from the news service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;
using Zentenor.Models.FormModel.TechnicalTerms;
using Zentenor.Services.Interfaces;
using M.Common.Extensions;

namespace DortaVik.Controllers.WebControllers
{
    public class TechnicalTermsController : BaseController
    {
        private readonly ITechnicalTermsService technicalTermsService;

        #region Variable
        private INewsService newService;
        #endregion
        public TechnicalTermsController(ITechnicalTermsService technicalTermsService, INewsService newService)
        {
            this.technicalTermsService = technicalTermsService;
            this.newService = newService;
        }

        #region Action
        [Route("tra-cuu-thuat-ngu")]
        public async Task<ActionResult> Index(int? typeSearch, string valueSearch = null)
        {
            // This is a direct method call rather than a redirect, so the URL stays the same. MVC
            // applies action filters only to the invoked action, so IndexBySearch's output cache
            // does not apply to this route.
            return await IndexBySearch(typeSearch ?? 1, valueSearch ?? string.Empty);
        }
        [OutputCache(Duration = 300, VaryByParam = "typeSearch;valueSearch")]
        [Route("tra-cuu-thuat-ngu/type-{typeSearch=}/{valueSearch=}")]
        public async Task<ActionResult> IndexBySearch(int? typeSearch, string valueSearch = null)
        {
            // The defaults are repeated here because the route allows empty typeSearch and
            // valueSearch segments, which bind as null.
            ViewBag.ValueSearch = valueSearch ?? string.Empty;
            ViewBag.TypeSearch = typeSearch ?? 1;
            ViewBag.DataTermsTop5 = technicalTermsService.GetTechnicalTermsTop();
            ViewBag.NewsList = await newService.GetNews(1, "");
            // The view is named by full path so it resolves the same way whether the request came
            // through Index or IndexBySearch.
            return View("~/Views/TechnicalTerms/Index.cshtml");
        }

        public async Task<ActionResult> SearchTerns(TechnicalTermGetByConditionParaMdl conditionParaMdl)
        {
            var paging = new BasePagingModel<TechnicalTermsMdl>();
            paging.ItemPerPage = 25;
            // PageIndex is used as given, with no default; 25 terms are returned per page.
            paging.CurrentPage = conditionParaMdl.PageIndex;
            paging.SearchParams["Type"] = conditionParaMdl.Type;
            // A null search string becomes empty, while Type and SearchType pass through unchanged
            // for the service to interpret.
            paging.SearchParams["StrValue"] = conditionParaMdl.StrValue ?? String.Empty;
            paging.SearchParams["SearchType"] = conditionParaMdl.SearchType;
            var data = technicalTermsService.GetTechnicalTermsByCondition(paging);

            return PartialView(data);
        }

        [Route("thuat-ngu-{title}-technical-{id}")]
        [OutputCache(Duration = 60, VaryByParam = "title;id")]
        public async Task<ActionResult> TechnicalTermDetail(string title, int id)
        {
            // The term name shown comes from the URL slug, not from the loaded record.
            ViewBag.Terms = title;
            var data = await technicalTermsService.GetTechnicalTermsById(id);
            ViewBag.DataTermLike = technicalTermsService.GetTechnicalTermsLikeById(id);
            ViewBag.DataTermsTop5 = technicalTermsService.GetTechnicalTermsTop();
            ViewBag.NewsList = await newService.GetNews(1, "");

            // Linked news is looked up only when the term exists; otherwise the view gets null and
            // must handle it.
            if (data == null || data.DataObject == null)
            {
                ViewBag.NewsListLinked = null;
            }
            else
            {
                // This fetches up to 5 news items, from page 1, matched on the term's real title
                // rather than the URL slug.
                ViewBag.NewsListLinked = await technicalTermsService.GetNewsByKeyword(data.DataObject.Title, 5, 1);
            }
           
            return View(data);
        }

        [OutputCache(Duration = 300)]
        public JsonResult LoadAllTermsForComplete()
        {
            var response = technicalTermsService.GetAllTechnicalTerms();
            if (response.IsSuccess)
            {
                // Each URL is built from the route "thuat-ngu-{title}-technical-{id}", with the
                // title run through RegexHelper.TiengVietKDau and lowercased to form the slug.
                var lstResult = response.DataObject.Select(x => new TechnicalTermsAutoCompleteMdl
                {
                    TermId = x.TermId,
                    Title = x.Title,
                    Url = Url.Action("TechnicalTermDetail", "TechnicalTerms", new { title = RegexHelper.TiengVietKDau(x.Title).ToLower(), id = x.TermId })
                }).ToList();
                var result = new BaseModels<List<TechnicalTermsAutoCompleteMdl>>
                {
                    IsSuccess = true,
                    DataObject = lstResult
                };


                return Json(result, JsonRequestBehavior.AllowGet);
            }
            // On failure, an empty list is sent instead of null, so client code can iterate
            // DataObject without a null check.
            var resultError = new BaseModels<List<TechnicalTermsAutoCompleteMdl>>
            {
                IsSuccess = false,
                DataObject = new List<TechnicalTermsAutoCompleteMdl>()
            };
            return Json(resultError, JsonRequestBehavior.AllowGet);
        }
        #endregion
    }
}

/*
 * Pages through company events with one shared query. The public methods choose a type and
 * category. Events then adds optional code, exchange and date filters from SearchParams before
 * handing the SQL to Page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Event;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class EventService : BaseService, IEventService
    {
        // Dividends and issues: cateId 0 cash dividend, 1 bonus shares, 2 stock dividend, 3 additional issue.
        public Task<BasePagingModel<EventModel>> GetEventCoTuc(BasePagingModel<EventModel> model) => Task.FromResult(Events(model, 1, Int(model.SearchParams, "cateId")));

        // Shareholders' meetings: cateId 0 annual, 1 extraordinary, 2 written consultation.
        public Task<BasePagingModel<EventModel>> GetEventDhcd(BasePagingModel<EventModel> model) => Task.FromResult(Events(model, 2, Int(model.SearchParams, "cateId")));

        // A company's events of one type and category, or all of them for type 0.
        public BasePagingModel<EventMdl> GetEvents(BasePagingModel<EventMdl> model) => Events(model, Int(model.SearchParams, "type") ?? 0, Int(model.SearchParams, "category"));

        /// <summary>
        /// Type 0 drops the type and category tests; otherwise a missing category counts as 0, so
        /// type 1 with no cateId lists category 0 only. The ::date casts give the null parameters a
        /// type, both date bounds are inclusive, and rows are paged newest first, then by code.
        /// </summary>
        private static BasePagingModel<T> Events<T>(BasePagingModel<T> model, int type, int? cate) =>
            Page(model, @"select v.* from event v join company c on c.code = v.code join exchange e on e.id = c.exchange_id
                where (@type = 0 or v.type = @type and v.cate = coalesce(@cate, 0)) and (@code is null or v.code = @code) and (@exchangeCode is null or e.code = @exchangeCode)
                and (@from::date is null or v.date >= @from) and (@to::date is null or v.date <= @to)", "date desc, code",
                new
                {
                    type, cate, code = Text(model.SearchParams, "code"), exchangeCode = Text(model.SearchParams, "exchangeCode"),
                    from = Date(model.SearchParams, "fromDate"), to = Date(model.SearchParams, "toDate")
                });
    }
}

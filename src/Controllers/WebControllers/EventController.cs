/*
 * Serves an event search page and the paged result fragments it loads. EventList sets a default
 * date range and one combined list of category options, tagged by AppendData with the group each
 * belongs to. EventPartialList packs the filters into a 15-item page request, asks the event
 * service for group 1 or group 2 data, and picks a partial view by category.
 */
using System.Web;
using System.Web.Mvc;
using Zentenor.Models.FormModel.Common;
using Zentenor.Services.Interfaces;
using Zentenor.Models.FormModel.Event;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace DortaVik.Controllers.WebControllers
{
    public class EventController : BaseController
    {
        private IEventService eventService;

        public EventController(IEventService _eventService)
        {
            this.eventService = _eventService;
        }

        // GET: Event
        [OutputCache(Duration = 300)]
        [Route("su-kien")]
        public ActionResult EventList()
        {
            // Both dates use the dd/MM/yyyy format, and the range defaults to the last 30 days up
            // to today.
            this.ViewBag.FromDate = DateTime.Now.AddDays(-30).ToString("dd/MM/yyyy");
            this.ViewBag.ToDate = DateTime.Now.ToString("dd/MM/yyyy");

            var ListType = new List<SelectItemModel>();
            // The AppendData values 1 and 2 and the Value codes 0 to 3 line up with the type and
            // cateId cases handled in EventPartialList, so the numbering restarts at 0 in each
            // group.
            ListType.Add(new SelectItemModel { Text = "Trả cổ tức bằng tiền mặt", Value = "0", AppendData = "1" });
            ListType.Add(new SelectItemModel { Text = "Thưởng cổ phiếu", Value = "1", AppendData = "1" });
            ListType.Add(new SelectItemModel { Text = "Trả cổ tức bằng cổ phiếu", Value = "2", AppendData = "1" });
            ListType.Add(new SelectItemModel { Text = "Phát hành thêm", Value = "3", AppendData = "1" });

            ListType.Add(new SelectItemModel { Text = "Họp ĐHCD thường niên", Value = "0", AppendData = "2" });
            ListType.Add(new SelectItemModel { Text = "Họp ĐHCD bất thường", Value = "1", AppendData = "2" });
            ListType.Add(new SelectItemModel { Text = "Lấy ý kiến CĐ bằng VB", Value = "2", AppendData = "2" });

            ViewBag.ListType = ListType;
            return View();
        }

        // Event Partial List
        public async Task<ActionResult> EventPartialList(int? page, int? type, int? cateId, string fromDate, string toDate, string code, string exchangeCode)
        {
            // When no page is given, the request starts at page 1.
            var model = new BasePagingModel<EventModel>()
            {
                ItemPerPage = 15,
                CurrentPage = page ?? 1
            };

            model.SearchParams["exchangeCode"] = exchangeCode;
            model.SearchParams["fromDate"] = fromDate;
            model.SearchParams["toDate"] = toDate;
            model.SearchParams["code"] = code;
            // A missing type or cateId is sent to the service as 0. The branches below test the
            // raw nullable values, so a null type matches neither branch.
            model.SearchParams["type"] = type ?? 0;
            model.SearchParams["cateId"] = cateId ?? 0;

            string viewName = "";
            BasePagingModel<EventModel> dataModel = new BasePagingModel<EventModel>();

            // For example, type 1 with cateId 2 calls GetEventCoTuc and renders EventCoPhieu, the
            // same view as cateId 1.
            if (type == 1)
            {
                dataModel = await this.eventService.GetEventCoTuc(model);

                if (cateId == 0)
                    viewName = "EventTraCoTucBangTienMat";
                if (cateId == 1 || cateId == 2)
                    viewName = "EventCoPhieu";
                if (cateId == 3)
                    viewName = "EventPhatHanhThem";
            }

            if (type == 2)
            {
                dataModel = await this.eventService.GetEventDhcd(model);
                if (cateId == 0 || cateId == 1)
                    viewName = "EventHopThuongNien";
                if (cateId == 2)
                    viewName = "EventLayYKCD";
            }
            // If no branch matched, the empty model created above is passed, along with an empty
            // view name.
            return PartialView(viewName, dataModel);
        }
    }
}

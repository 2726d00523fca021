/*
 * Event rows read by EventService; EventMdl repeats EventModel under another type for GetEvents.
 */
using System;

namespace Zentenor.Models.FormModel.Event
{
    public class EventModel
    {
        public string Code { get; set; }
        /// <summary>
        /// EventService queries types 1 and 2 and treats 0 as every type.
        /// </summary>
        public int Type { get; set; }
        public int Cate { get; set; }
        public string Title { get; set; }
        public string Rate { get; set; }
        public DateTime Date { get; set; }
        public DateTime? ExecDate { get; set; }
    }

    public class EventMdl : EventModel
    {
    }
}

/*
 * News rows and Bcpt rows as NewsService reads them.
 */
using System;

namespace Zentenor.Models.FormModel.News
{
    public class NewsModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public DateTime Date { get; set; }
    }

    public class BcptModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Taken from the joined bcpt_source name in NewsService, not from the bcpt row itself.
        /// </summary>
        public string Source { get; set; }
        public string Title { get; set; }
        public DateTime Date { get; set; }
        public string Url { get; set; }
    }
}

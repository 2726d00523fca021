/*
 * Price snapshot rows for stocks and indexes, and world index values by date.
 */
using System;

namespace Zentenor.Models.FormModel.Stock
{
    public class WatchModel
    {
        public string Code { get; set; }
        public DateTime Date { get; set; }
        public decimal Close { get; set; }
        public decimal Change { get; set; }
        public long Volume { get; set; }
        public decimal Value { get; set; }
        public decimal MarketCap { get; set; }
    }

    /// <summary>
    /// A WatchModel row tagged with a Type string.
    /// </summary>
    public class TopIndex : WatchModel
    {
        public string Type { get; set; }
    }
}

namespace Zentenor.Models.FormModel.Stock.World
{
    /// <summary>
    /// One index value on one date, with its change.
    /// </summary>
    public class StockWorldDate
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public decimal Value { get; set; }
        public decimal Change { get; set; }
    }
}

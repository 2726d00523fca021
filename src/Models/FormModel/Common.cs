/*
 * Generic containers that services fill and return. The paging model carries the requested page
 * and filters in, and one page of rows with their total out. There is also a filtered list, a
 * result with a success flag, and small row types.
 */
using System;
using System.Collections.Generic;

namespace Zentenor.Models.FormModel.Common
{
    public class BasePagingModel<T>
    {
        /// <summary>
        /// Zero by default, which makes Page ask for limit 0 and return no rows while still
        /// counting them all.
        /// </summary>
        public int ItemPerPage { get; set; }
        public int CurrentPage { get; set; } = 1;
        /// <summary>
        /// Get-only, so callers add entries rather than replace it; BaseService helpers treat a
        /// blank value as absent.
        /// </summary>
        public Dictionary<string, object> SearchParams { get; } = new Dictionary<string, object>();
        public List<T> Items { get; set; } = new List<T>();
        public int TotalItems { get; set; }
        public T Data { get; set; }
    }

    public class BaseListModel<T>
    {
        public Dictionary<string, object> SearchParams { get; } = new Dictionary<string, object>();
        public List<T> Items { get; set; } = new List<T>();
    }

    public class BaseModels<T>
    {
        public bool IsSuccess { get; set; }
        public T DataObject { get; set; }
    }

    public class SelectItemModel
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public string AppendData { get; set; }
    }

    public class NganhModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? ParentId { get; set; }
    }

    public class ExchangeRateModel
    {
        public string Code { get; set; }
        public DateTime Date { get; set; }
        public decimal Buy { get; set; }
        public decimal Sell { get; set; }
    }

    public class FinanceItem
    {
        public int Year { get; set; }
        /// <summary>
        /// Zero marks a yearly row; the finance queries treat anything above zero as a quarter.
        /// </summary>
        public int Quarter { get; set; }
        public string Item { get; set; }
        public decimal Value { get; set; }
    }
}

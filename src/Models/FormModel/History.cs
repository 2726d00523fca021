/*
 * Per-code, per-date rows of prices, order counts, and NN buy and sell volumes.
 */
using System;

namespace Zentenor.Models.FormModel.History
{
    public class PriceHistory
    {
        public string Code { get; set; }
        public DateTime Date { get; set; }
        public decimal Open { get; set; }
        public decimal High { get; set; }
        public decimal Low { get; set; }
        public decimal Close { get; set; }
        /// <summary>
        /// Read as stored; the statistics queries use its sign and its ratio to Close.
        /// </summary>
        public decimal Change { get; set; }
        public long Volume { get; set; }
        public decimal Value { get; set; }
    }

    public class OrderHistory
    {
        public string Code { get; set; }
        public DateTime Date { get; set; }
        public int BuyOrders { get; set; }
        public int SellOrders { get; set; }
        public long BuyVolume { get; set; }
        public long SellVolume { get; set; }
    }

    public class KLNDTNNHistory
    {
        public string Code { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Filled from nn_buy and nn_sell: BaseService makes Dapper ignore underscores, so those
        /// columns match NNBuy and NNSell without regard to case.
        /// </summary>
        public long NNBuy { get; set; }
        public long NNSell { get; set; }
    }
}

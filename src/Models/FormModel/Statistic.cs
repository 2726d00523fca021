/*
 * Result rows of the stock filter and of the per-Nganh report.
 */
namespace Zentenor.Models.FormModel.Statistic
{
    public class BoLocCoPhieu
    {
        public string Code { get; set; }
        public decimal Close { get; set; }
        public decimal Change { get; set; }
        public decimal AvgVolume { get; set; }
        /// <summary>
        /// Sum of nn_buy minus nn_sell over the recent window the filter uses.
        /// </summary>
        public long NetForeign { get; set; }
        public decimal Eps { get; set; }
        /// <summary>
        /// Close over the latest EPS, or 0 when EPS is zero or missing.
        /// </summary>
        public decimal Pe { get; set; }
        public decimal MarketCap { get; set; }
        public decimal Revenue { get; set; }
        public decimal Profit { get; set; }
    }

    public class ProfessionReport
    {
        public string Name { get; set; }
        public int Companies { get; set; }
        public long Volume { get; set; }
        public decimal Value { get; set; }
        public decimal Change { get; set; }
    }
}

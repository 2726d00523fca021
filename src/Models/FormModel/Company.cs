/*
 * Row and result shapes for company pages: details wrapped with a success flag, grid rows, a count
 * with total market cap, news rows, linked companies with a percentage, and groups of FinanceItem
 * lists split by report, chart, quarter and year.
 */
using System.Collections.Generic;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;

namespace Zentenor.Models.FormModel.Company
{
    public class CompanyInfor
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string SanGD { get; set; }
        public int NganhGICSId { get; set; }
        public int BCTCType { get; set; }
        public long Shares { get; set; }
        public string Summary { get; set; }
    }

    /// <summary>
    /// Adds nothing to BaseModels: IsSuccess and DataObject carry the CompanyInfor.
    /// </summary>
    public class CompanyInforMdl : BaseModels<CompanyInfor>
    {
    }

    public class CompanyModelGrid
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string SanGD { get; set; }
        public string Nganh { get; set; }
        public decimal Close { get; set; }
        public decimal MarketCap { get; set; }
    }

    public class CompanyCountMdl
    {
        public int Count { get; set; }
        public decimal MarketCap { get; set; }
    }

    /// <summary>
    /// Same members as NewsModel under a type of its own.
    /// </summary>
    public class CompanyNewsMdl : NewsModel
    {
    }

    public class CompanyLinkMdl
    {
        public string Name { get; set; }
        public decimal Pct { get; set; }
    }

    /// <summary>
    /// Five lists of FinanceItem rows, each row told apart by Year, Quarter and Item.
    /// </summary>
    public class CompanyFinanceReportMdl
    {
        public List<FinanceItem> KQKD { get; set; }
        public List<FinanceItem> CDKT { get; set; }
        public List<FinanceItem> KQKDChart { get; set; }
        public List<FinanceItem> CDKTChart { get; set; }
        public List<FinanceItem> CSTC { get; set; }
    }

    public class CompanyCompareProfessionMdl
    {
        public int Year { get; set; }
        public decimal Value { get; set; }
        public decimal ProfessionValue { get; set; }
    }

    /// <summary>
    /// Three pairs of lists, one by quarter and one by year in each pair.
    /// </summary>
    public class CompanyDebtBankViewByCodeMdl
    {
        public List<FinanceItem> GroupQuater { get; set; }
        public List<FinanceItem> GroupYear { get; set; }
        public List<FinanceItem> LimitedQuarter { get; set; }
        public List<FinanceItem> LimitedYear { get; set; }
        public List<FinanceItem> LendQuarter { get; set; }
        public List<FinanceItem> LendYear { get; set; }
    }
}

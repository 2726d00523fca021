/*
 * Service contracts that the container built in Application_Start binds to the implementing
 * classes in the services namespace. Members served through QueryTask return a task that is
 * already complete, holding a list read on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Company;
using Zentenor.Models.FormModel.Event;
using Zentenor.Models.FormModel.History;
using Zentenor.Models.FormModel.News;
using Zentenor.Models.FormModel.Personal;
using Zentenor.Models.FormModel.Statistic;
using Zentenor.Models.FormModel.Stock;
using Zentenor.Models.FormModel.Stock.World;
using Zentenor.Models.FormModel.TechnicalTerms;

namespace Zentenor.Services.Interfaces
{
    public interface ICommonService
    {
        Task<List<ExchangeRateModel>> GetExchangeRate();
        /// <summary>
        /// Rows from the latest date and the calendar day before it, newest first within each code;
        /// if that earlier day has no rates, only the latest ones come back.
        /// </summary>
        Task<List<ExchangeRateModel>> GetHeaderExchangeRate();
        /// <summary>
        /// In CommonService, only rows without a parent, in id order.
        /// </summary>
        List<NganhModel> GetListNganh();
        List<NganhModel> GetListNganhWithChild();
        /// <summary>
        /// AppendData holds the exchange code when includeExCode is true, otherwise null, and
        /// 'person' on person rows.
        /// </summary>
        Task<List<SelectItemModel>> GetCompany(string exCode, bool includeExCode, bool withPerson);
        Task<List<SelectItemModel>> GetAllCompanyPerson(string search);
        /// <summary>
        /// Value carries the term id as text.
        /// </summary>
        Task<List<SelectItemModel>> SearchTerms(string search);
        List<SelectItemModel> GetSourceBcpt();
    }

    public interface IStockService
    {
        Task<List<StockWorldDate>> GetWorldIndex();
        Task<List<WatchModel>> GetHeaderIndex();
        Task<List<WatchModel>> GetExchangeIndex(string code);
        Task<List<WatchModel>> GetChartData(string type, string code);
        Task<List<StockWorldDate>> GetChartWorldData(string type, string code);
        Task<List<KLNDTNNHistory>> GetNNChartData(string code);
        Task<List<WatchModel>> GetDataMap(string exCode, int type, int? idNganh);
        Task<BasePagingModel<TopIndex>> GetTopIndex(string code, string type, int xPhien);
        Task<List<WatchModel>> GetWatchList(string code);
        Task<List<WatchModel>> GetTopCpAnhHuong(string exCode);
        Task<BasePagingModel<PriceHistory>> GetPriceHistory(BasePagingModel<PriceHistory> model);
        BasePagingModel<OrderHistory> GetOrderHistory(BasePagingModel<OrderHistory> model);
        BasePagingModel<KLNDTNNHistory> GetKLNDTNNHistory(BasePagingModel<KLNDTNNHistory> model);
        Task<WatchModel> GetStockInfoBox(string code);
        Task<WatchModel> GetCompanyStockInfo(string code, string sanGD);
    }

    public interface IStatisticService
    {
        Task<List<WatchModel>> GetStatisticKLGD(string code);
        /// <summary>
        /// Any type other than 'ban' ranks by net buying. Rows come from the latest date in the
        /// whole price table, so an exchange with no rows that day gives an empty list.
        /// </summary>
        Task<List<KLNDTNNHistory>> GetTopNN(string type, string exCode);
        /// <summary>
        /// sign(change) counts unchanged stocks as 0: a rise traded for 100 and a fall traded for
        /// 40 give 60.
        /// </summary>
        Task<List<WatchModel>> GetDongTienChartData(string code);
        /// <summary>
        /// The five best change-over-close ratios of the latest date, across every exchange.
        /// </summary>
        Task<List<WatchModel>> GetTop5();
        /// <summary>
        /// Null when the code has no quarterly rows; only Year and Quarter are filled.
        /// </summary>
        FinanceItem GetLastYearQuarter(string code);
        /// <summary>
        /// A null year means the latest year of that report for the code, found separately for each
        /// report.
        /// </summary>
        Task<List<FinanceItem>> GetBctcKqkdNam(string code, int? year);
        Task<List<FinanceItem>> GetBctcKqkdQuy(string code, int? year, int? quy);
        Task<List<FinanceItem>> GetBctcCdktNam(string code, int? year);
        Task<List<FinanceItem>> GetBctcCdktQuy(string code, int? year, int? quy);
        Task<BaseListModel<BoLocCoPhieu>> BoLocCoPhieu(BaseListModel<BoLocCoPhieu> model);
        /// <summary>
        /// Adds one row per call; repeated codes are stored again.
        /// </summary>
        void SaveStatsRequestCode(string code);
    }

    public interface INewsService
    {
        /// <summary>
        /// At most ten rows; an empty code means every code.
        /// </summary>
        Task<List<NewsModel>> GetNews(int type, string code);
        BasePagingModel<BcptModel> GetAllBcpt(BasePagingModel<BcptModel> model);
        /// <summary>
        /// Matches the id as text, so any string is accepted; null when nothing matches.
        /// </summary>
        BcptModel GetBcptDetail(string id);
    }

    public interface IEventService
    {
        Task<BasePagingModel<EventModel>> GetEventCoTuc(BasePagingModel<EventModel> model);
        Task<BasePagingModel<EventModel>> GetEventDhcd(BasePagingModel<EventModel> model);
        /// <summary>
        /// A missing type means 0, all events.
        /// </summary>
        BasePagingModel<EventMdl> GetEvents(BasePagingModel<EventMdl> model);
    }

    public interface IStockWorldService
    {
        List<StockWorldDate> GetCurrentStockWorld();
        BasePagingModel<StockWorldDate> GetHistory(BasePagingModel<StockWorldDate> model);
    }

    public interface ITechnicalTermsService
    {
        List<TechnicalTermsMdl> GetTechnicalTermsTop();
        BasePagingModel<TechnicalTermsMdl> GetTechnicalTermsByCondition(BasePagingModel<TechnicalTermsMdl> model);
        Task<BaseModels<TechnicalTermsMdl>> GetTechnicalTermsById(int id);
        List<TechnicalTermsMdl> GetTechnicalTermsLikeById(int id);
        Task<List<NewsModel>> GetNewsByKeyword(string keyword, int pageSize, int page);
        BaseModels<List<TechnicalTermsMdl>> GetAllTechnicalTerms();
    }

    public interface IPersonalServices
    {
        /// <summary>
        /// IsSuccess is false and DataObject null when no person has the code.
        /// </summary>
        Task<BaseModels<PersonalInforMdl>> GetPersionalInforByCode(string code);
        /// <summary>
        /// IsSuccess is true even when the list is empty.
        /// </summary>
        Task<BaseModels<IEnumerable<PersonalGroupMdl>>> GetPersionalGroupInforByCode(string code);
        Task<List<NewsModel>> GetNewsPersonal(string name, int pageSize, int page);
        Task<List<NewsModel>> GetNewsByGoogleSearch(string name);
    }

    public interface IProfessionService
    {
        /// <summary>
        /// The time part of date is dropped, and companies are grouped by Nganh name.
        /// </summary>
        Task<List<ProfessionReport>> LoadProfessionReport(DateTime date, int exchangeId);
    }

    public interface ICompanyService
    {
        Task<CompanyInforMdl> LoadInforCompany(string code);
        Task<NewsModel> GetNewsById(string code, int id, int type);
        Task<List<WatchModel>> LoadCompanyStockLikeProfession(int nganhId, string code);
        Task<List<FinanceItem>> LoadFinanceEPS(string code);
        Task<List<FinanceItem>> LoadFinanceTopEPS(string code);
        Task<List<PersonalGroupMdl>> GetCompanyPersonalGroupSpecial(string code);
        Task<decimal> GetCompanyCountPercentStockCeo(string code);
        List<NganhModel> GetProfeesionLists();
        Task<BasePagingModel<CompanyModelGrid>> GetAllCompany(BasePagingModel<CompanyModelGrid> model);
        Task<CompanyCountMdl> GetCountCompanyAndMarketCap(string exId, string code, int profes);
        BasePagingModel<CompanyNewsMdl> GetCompanyNews(BasePagingModel<CompanyNewsMdl> model);
        List<PersonalGroupMdl> LoadInforPersonal(string code);
        List<CompanyLinkMdl> LoadCompanyChild(string code);
        List<CompanyLinkMdl> LoadCompanyOwner(string code);
        List<CompanyLinkMdl> LoadCompanyShearHolder(string code);
        Task<List<FinanceItem>> GetBctcQuy(string code, int pageIndex, int report, int chart);
        Task<List<FinanceItem>> GetBctcNam(string code, int pageIndex, int report, int chart);
        Task<List<FinanceItem>> LoadFinaceCSTCQuy(string code, int pageIndex);
        Task<List<CompanyCompareProfessionMdl>> LoadFinancialCompareProfession(string code, int type);
        Task<List<FinanceItem>> LoadFinanceTargetByCode(string code, int year);
        Task<List<FinanceItem>> LoadCompanyDebtBank(string code, int group, bool year);
        Task<List<BcptModel>> LoadFinacialListFileReport(string code);
        Task<List<NewsModel>> GetNewsByApi(string code, int page);
    }
}

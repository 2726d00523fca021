/*
 * An ASP.NET MVC controller that serves company pages. It has a detail page, which gathers many
 * service lookups into ViewBag, and a filterable company list page, which is filled by a paged
 * partial. The rest are tab-level partial views and one JSON endpoint, each fetching one block of
 * company data by the code it receives. OutputCache caches most responses per listed parameter.
 * The two financial tabs also go through RedisHelper with a lambda that builds the full model. The
 * injected services are the only state the actions share.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Mvc;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Company;
using Zentenor.Models.FormModel.Event;
using Zentenor.Models.FormModel.Stock;
using Zentenor.Models.Helpers.GenerateKeyRedis;
using Zentenor.Services.Interfaces;
using DortaVik.Controllers;
using M.Common.Helpers;

namespace DortaVik.Controllers.WebControllers
{
    [HandleError]
    public class CompanyController : BaseController
    {
        private readonly ICompanyService companyService;
        private readonly IEventService eventService;
        private readonly IStockService stockService;
        private readonly IStatisticService statisticService;
        private readonly INewsService newService;

        /// <summary>
        /// The services are assigned once here and never reassigned, so every action uses the
        /// instances supplied by the dependency resolver.
        /// </summary>
        public CompanyController(
            ICompanyService _companyService,
            IEventService eventService,
            IStockService stockService,
            IStatisticService statisticService,
            INewsService newService)
        {
            this.companyService = _companyService;
            this.eventService = eventService;
            this.stockService = stockService;
            this.statisticService = statisticService;
            this.newService = newService;
        }

        /// <summary>
        /// The response is cached for 60 seconds per distinct code and newsId pair. The route's
        /// empty default lets the same action serve pages with and without a news segment.
        /// </summary>
        [OutputCache(Duration = 60, VaryByParam = "code;newsId")]
        [Route("doanh-nghiep/{code}/{newsId=}")]
        public async Task<ActionResult> CompanyDetail(string code, string newsId)
        {
            ViewBag.Code = code;

            // newsId is read as "first_last" and split on '_'. For "123_45", slugString is 123 and
            // slugId is 45. Any parse failure, such as non-numeric text, is swallowed by the empty
            // catch, so the page still renders without a popup.
            if (!string.IsNullOrEmpty(newsId))
            {
                try
                {
                    var data = newsId.Split('_');
                    // When newsId has no underscore, First and Last are the same element. For
                    // example, "77" gives slugString 77 and slugId 77.
                    int slugString = string.IsNullOrEmpty(data.First()) ? 0 : int.Parse(data.First());
                    int slugId = string.IsNullOrEmpty(data.Last()) ? 0 : int.Parse(data.Last());
                    // The news lookup runs only for a nonzero first part. "_5" gives slugString 0,
                    // so it is skipped.
                    if (slugString != 0)
                    {
                        var dataNews = await companyService.GetNewsById(code, slugString, slugId);
                        if (dataNews != null)
                        {
                            ViewBag.DataNewsShowPopup = dataNews;
                        }
                    }
                }
                catch
                {
                }
            }

            // Value repeats across the two groups (0-3 in group "1", 0-2 in group "2"), so an
            // option is identified only by the pair of Value and AppendData.
            var listType = new List<SelectItemModel>();
            listType.Add(new SelectItemModel { Text = "Trả cổ tức bằng tiền mặt", Value = "0", AppendData = "1" });
            listType.Add(new SelectItemModel { Text = "Thưởng cổ phiếu", Value = "1", AppendData = "1" });
            listType.Add(new SelectItemModel { Text = "Trả cổ tức bằng cổ phiếu", Value = "2", AppendData = "1" });
            listType.Add(new SelectItemModel { Text = "Phát hành thêm", Value = "3", AppendData = "1" });

            listType.Add(new SelectItemModel { Text = "Họp ĐHCD thường niên", Value = "0", AppendData = "2" });
            listType.Add(new SelectItemModel { Text = "Họp ĐHCD bất thường", Value = "1", AppendData = "2" });
            listType.Add(new SelectItemModel { Text = "Lấy ý kiến CĐ bằng VB", Value = "2", AppendData = "2" });

            ViewBag.ListType = listType;

            var company = await companyService.LoadInforCompany(code);
            // With no company found, the view gets an empty CompanyInfor so it never dereferences
            // null. The stock, EPS and shareholder lookups below are skipped and their ViewBag
            // entries stay unset.
            if (company.DataObject == null)
            {
                var modelExist = new CompanyInforMdl
                {
                    DataObject = new CompanyInfor(),
                };
                return View(modelExist);
            }

            ViewBag.DataStock = await stockService.GetCompanyStockInfo(code, company.DataObject?.SanGD);

            // This depends on the company loaded above, because the profession id comes from its
            // DataObject, so it must run after the null check.
            ViewBag.DataStockLikeProfess = await companyService.LoadCompanyStockLikeProfession(company.DataObject.NganhGICSId, company.DataObject.Code);
            ViewBag.DataFinanceEPS = await companyService.LoadFinanceEPS(code);
            ViewBag.DataFinanceTopEPS = await companyService.LoadFinanceTopEPS(code);
            ViewBag.DataSpecialPersonal = await companyService.GetCompanyPersonalGroupSpecial(code);

            ViewBag.DataPercentStockCeo = await companyService.GetCompanyCountPercentStockCeo(code);

            return View(company);
        }

        /// <summary>
        /// Delegates with an empty code and zero exchange and profession, so the unfiltered list
        /// and the filtered one share one view and setup.
        /// </summary>
        [Route("du-lieu-doanh-nghiep")]
        public ActionResult CompanyList()
        {
            return CompanyListSearch(string.Empty, 0, 0);
        }

        /// <summary>
        /// Route segments are optional and ordered exchange, profession, code. Missing values are
        /// normalised to "" or 0 so the view always receives concrete filter values.
        /// </summary>
        [Route("du-lieu-doanh-nghiep/{exId?}/{professionId?}/{code?}")]
        public ActionResult CompanyListSearch(string code = null, int? exId = 0, int? professionId = 0)
        {
            ViewBag.DataProfess = companyService.GetProfeesionLists();
            ViewBag.Code = code ?? string.Empty;
            ViewBag.ExchangeId = exId ?? 0;
            ViewBag.ProfessionId = professionId ?? 0;
            // The explicit path is needed because CompanyList reaches this method too, and the
            // default view lookup would use the calling action's name.
            return View("~/Views/Company/CompanyList.cshtml");
        }

        /// <summary>
        /// Cached for 120 seconds per page and filter combination. A missing page becomes 1, and
        /// each page holds 15 rows.
        /// </summary>
        [OutputCache(Duration = 120, VaryByParam = "page;exId;code;profes")]
        public async Task<ActionResult> CompanyPartialList(int? page, string exId, string code, int profes)
        {
            var model = new BasePagingModel<CompanyModelGrid>
            {
                ItemPerPage = 15,
                CurrentPage = page ?? 1,
            };
            model.SearchParams["exchangeId"] = exId;
            model.SearchParams["code"] = code;
            model.SearchParams["profes"] = profes;
            var data = await companyService.GetAllCompany(model);

            // The summary counts receive the same exchange, code and profession filters as the
            // grid, so the totals describe the listed rows.
            ViewBag.DataReportCount = await companyService.GetCountCompanyAndMarketCap(exId, code, profes);
            return PartialView(data);
        }

        /// <summary>
        /// Eight news items per page, keyed by "Code" in SearchParams, fetched synchronously.
        /// </summary>
        [OutputCache(Duration = 300, VaryByParam = "code;page")]
        public ActionResult CompanyNewsInfo(string code, int page = 1)
        {
            var model = new BasePagingModel<CompanyNewsMdl>
            {
                ItemPerPage = 8,
                CurrentPage = page,
            };
            model.SearchParams["Code"] = code;
            var data = companyService.GetCompanyNews(model);
            return PartialView(data);
        }

        /// <summary>
        /// type and category default to 0 and are forwarded as search filters. Each combination
        /// with code and page is cached separately for 300 seconds.
        /// </summary>
        [OutputCache(Duration = 300, VaryByParam = "code;type;category;page")]
        public ActionResult CompanyEvents(string code, int type = 0, int category = 0, int page = 1)
        {
            var model = new BasePagingModel<EventMdl>
            {
                ItemPerPage = 8,
                CurrentPage = page,
            };
            model.SearchParams["code"] = code;
            model.SearchParams["type"] = type;
            model.SearchParams["category"] = category;
            var data = eventService.GetEvents(model);
            return PartialView(data);
        }

        [OutputCache(Duration = 300, VaryByParam = "code")]
        public ActionResult CompanyProfileTab(string code)
        {
            var data = companyService.LoadInforPersonal(code);
            return PartialView(data);
        }

        [OutputCache(Duration = 300, VaryByParam = "code")]
        public ActionResult CompanyStructureTab(string code)
        {
            ViewBag.Code = code;
            return PartialView();
        }

        /// <summary>
        /// CompanyChild, CompanyOwner and CompanyShearHolder carry no OutputCache, so each request
        /// calls the service.
        /// </summary>
        public ActionResult CompanyChild(string code)
        {
            var dataReturn = companyService.LoadCompanyChild(code);
            return PartialView(dataReturn);
        }

        public ActionResult CompanyOwner(string code)
        {
            var dataReturn = companyService.LoadCompanyOwner(code);
            ViewBag.Code = code;
            return PartialView(dataReturn);
        }

        public ActionResult CompanyShearHolder(string code)
        {
            var dataReturn = companyService.LoadCompanyShearHolder(code);
            ViewBag.Code = code;
            return PartialView(dataReturn);
        }

        /// <summary>
        /// type 1 selects the quarterly reports and any other value selects the annual ones. The
        /// result is cached by OutputCache and by Redis, each for ten minutes.
        /// </summary>
        [OutputCache(Duration = 600, VaryByParam = "code;pageIndex;type")]
        public async Task<ActionResult> CompanyFinaFinacial(string code, int pageIndex, byte type = 1)
        {
            ViewBag.Code = code;
            ViewBag.TypeView = type;

            var company = await companyService.LoadInforCompany(code);

            // A missing company is replaced by an empty one, so reading BCTCType below cannot
            // throw.
            if (company.DataObject == null)
            {
                company = new CompanyInforMdl
                {
                    DataObject = new CompanyInfor(),
                };
            }

            ViewBag.TypeFinancial = company.DataObject.BCTCType;

            // The lambda captures code, pageIndex and type. In each GetBctc call, the third
            // argument is 1 for KQKD and 2 for CDKT. The last argument is 2 for the plain fields
            // and 1 for the Chart fields.
            Func<Task<CompanyFinanceReportMdl>> dataReturnFailFn = async () =>
            {
                var dataReturn = new CompanyFinanceReportMdl();
                if (type == 1)
                {
                    dataReturn.KQKD = await companyService.GetBctcQuy(code, pageIndex, 1, 2);
                    dataReturn.CDKT = await companyService.GetBctcQuy(code, pageIndex, 2, 2);
                    dataReturn.KQKDChart = await companyService.GetBctcQuy(code, pageIndex, 1, 1);
                    dataReturn.CDKTChart = await companyService.GetBctcQuy(code, pageIndex, 2, 1);
                    dataReturn.CSTC = await companyService.LoadFinaceCSTCQuy(code, pageIndex);
                }
                else
                {
                    dataReturn.KQKD = await companyService.GetBctcNam(code, pageIndex, 1, 2);
                    dataReturn.CDKT = await companyService.GetBctcNam(code, pageIndex, 2, 2);
                    dataReturn.KQKDChart = await companyService.GetBctcNam(code, pageIndex, 1, 1);
                    dataReturn.CDKTChart = await companyService.GetBctcNam(code, pageIndex, 2, 1);
                    // Annual reports have no CSTC block, so the view must accept a null CSTC when
                    // type is not 1.
                    dataReturn.CSTC = null;
                }

                return dataReturn;
            };
            // The key is formatted from code, pageIndex and type, so quarterly and annual data for
            // the same company and page are stored as separate entries.
            var data = await RedisHelper.Instance.GetAsync(string.Format(KeyCompanyControl.CompanyFinaFinacial, code, pageIndex, type), dataReturnFailFn, TimeSpan.FromMinutes(10));

            return PartialView(data);
        }

        [OutputCache(Duration = 300, VaryByParam = "code;type")]
        public async Task<JsonResult> CompanyFinancialCompareProfession(string code, int type = 1)
        {
            var data = await companyService.LoadFinancialCompareProfession(code, type);
            // A null result is replaced by an empty list, so the client always receives a JSON
            // array. AllowGet is required for MVC to return JSON on a GET request.
            return Json(data ?? new List<CompanyCompareProfessionMdl>(), JsonRequestBehavior.AllowGet);
        }

        [OutputCache(Duration = 600, VaryByParam = "code;year")]
        public async Task<ActionResult> CompanyFinancialTarget(string code, int year)
        {
            var data = await companyService.LoadFinanceTargetByCode(code, year);
            return PartialView(data);
        }

        [OutputCache(Duration = 600, VaryByParam = "code")]
        public async Task<ActionResult> CompanyFinancialDebtBank(string code)
        {
            // Six sequential calls. The second argument, 1, 2 or 3, picks the group, limited or
            // lend series. The flag is false for quarterly and true for yearly figures.
            Func<Task<CompanyDebtBankViewByCodeMdl>> dataReturnFailFn = async () =>
            {
                var dataReturn = new CompanyDebtBankViewByCodeMdl
                {
                    GroupQuater = await companyService.LoadCompanyDebtBank(code, 1, false),
                    GroupYear = await companyService.LoadCompanyDebtBank(code, 1, true),
                    LimitedQuarter = await companyService.LoadCompanyDebtBank(code, 2, false),
                    LimitedYear = await companyService.LoadCompanyDebtBank(code, 2, true),
                    LendQuarter = await companyService.LoadCompanyDebtBank(code, 3, false),
                    LendYear = await companyService.LoadCompanyDebtBank(code, 3, true),
                };
                return dataReturn;
            };

            // The Redis key depends only on code, matching the single OutputCache parameter.
            var data = await RedisHelper.Instance.GetAsync(string.Format(KeyCompanyControl.FinancialDebtBank, code), dataReturnFailFn, TimeSpan.FromMinutes(10));
            return PartialView(data);
        }

        [OutputCache(Duration = 600, VaryByParam = "code")]
        public async Task<ActionResult> CompanyFinanceReportFile(string code)
        {
            var data = await companyService.LoadFinacialListFileReport(code);
            return PartialView(data);
        }

        /// <summary>
        /// page defaults to 1, and each code and page pair is cached for 300 seconds.
        /// </summary>
        [OutputCache(Duration = 300, VaryByParam = "code;page")]
        public async Task<ActionResult> CompanyGetNews(string code, int page = 1)
        {
            var data = await companyService.GetNewsByApi(code, page);
            return PartialView(data);
        }
    }
}

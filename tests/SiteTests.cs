/*
 * Checks the running site end to end over HTTP against the seeded data. One shared HttpClient
 * never follows redirects, so the error path, which redirects, shows up as a non-200 status. Get
 * fetches a page, asserts status 200 and the presence of each given text, and returns the decoded
 * page. Rows counts table rows in the output of the plain Table helper. Dates are built relative
 * to today with Day, so the seed's rows must be dated relative to the run day too. Redis reads the
 * cache through redis-cli, to confirm that the site stored what it served.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace DortaVik.Tests
{
    // Requests the site that ./start.sh runs (SITE_URL, else http://127.0.0.1:8080) and checks its answers from db/seed.sql.
    public class SiteTests
    {
        /// <summary>
        /// With AllowAutoRedirect off, a redirect stays the response. That lets PlainPagesAndErrors
        /// read its Location header, and makes Get's OK check fail on any page that errors.
        /// </summary>
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false })
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080")
        };

        /// <summary>
        /// Day(0) is today and Day(3) three days earlier, written dd/MM/yyyy with the invariant
        /// culture, the format BaseService.Date parses.
        /// </summary>
        private static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        // The answer, entities decoded, after checking that it holds each text; an error sends a redirect, which fails here.
        private static async Task<string> Get(string url, params string[] texts)
        {
            var response = await client.GetAsync(url);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // Table.Rows HTML-encodes every value, so texts such as "F&N Dairy" arrive as
            // entities; decoding lets the assertions be written as plain text.
            var page = WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync());
            // Each text is a substring check in no particular order, so one text may match inside
            // a longer one.
            foreach (var text in texts)
                Assert.Contains(text, page);
            return page;
        }

        /// <summary>
        /// Table emits one "&lt;tr&gt;" per item and no header row, so this counts items. A page
        /// without a table splits into one piece and gives 0.
        /// </summary>
        private static int Rows(string page) => page.Split("<tr>").Length - 1;

        [Fact]
        public async Task MarketOverview() =>
            await Get("/toan-canh-thi-truong", "USD", "Dow Jones", "Thực phẩm", "Vinamilk chia cổ tức tiền mặt");

        [Fact]
        public async Task JsonFeeds()
        {
            // The JSON is matched as raw text, so these checks depend on the serializer's property
            // casing and on no space after colons.
            await Get("/Home/GetHeaderIndex", "\"Code\":\"HOSE\"", "\"Code\":\"HNX\"");
            // Only the requested codes come back, so FPT must be absent.
            var watch = await Get("/Home/GetWatchList?code=VNM,SHS", "\"Code\":\"VNM\"", "\"Code\":\"SHS\"");
            Assert.DoesNotContain("FPT", watch);
            // Industry 3 in the seed covers VCB and SHS but not VNM.
            var map = await Get("/Home/GetDatMap?exCode=&idNganh=3", "VCB", "SHS");
            Assert.DoesNotContain("VNM", map);
            await Get("/Home/GetDataWorldBy?type=3&code=DJI", "39020");
        }

        [Fact]
        public async Task SearchBoxLists()
        {
            // includeExCode=1 puts the exchange code in AppendData, and exCode=HNX keeps out VNM
            // of HOSE.
            var hnx = await Get("/Home/GetCompanyWithoutPerson?exCode=HNX&includeExCode=1", "\"Value\":\"SHS\",\"AppendData\":\"HNX\"");
            Assert.DoesNotContain("VNM", hnx);
            await Get("/Home/GetCompanyWithPerson?exCode=HNX", "\"Value\":\"MKL\"");
            await Get("/Home/GetSearchBoxData?search=Mai", "Mai Kiều Liên");
            await Get("/Home/GetSearchThuatNguBoxData?search=phi", "Trái phiếu");
        }

        [Fact]
        public async Task HeaderData()
        {
            await Get("/Home/GetHeaderExchangeRate", "\"Code\":\"USD\"");
            await Get("/Home/GetHeaderNews", "VCB phát hành trái phiếu");
        }

        [Fact]
        public async Task TopPartials()
        {
            // The type value is echoed in the heading; the exchange filter keeps VNM out.
            var top = await Get("/Home/TopIndex?code=HNX&type=tang&xPhien=1", "<h3>tang</h3>", "SHS", "PVS");
            Assert.DoesNotContain("VNM", top);
            await Get("/Home/TopNDTNN?type=mua&exCode=HOSE", "VCB");
        }

        [Fact]
        public async Task PlainPagesAndErrors()
        {
            await Get("/tim-kiem", "Tìm kiếm");
            // An unknown route answers with a redirect to /Home/NotFound. Contains accepts an
            // absolute or a relative Location.
            var missing = await client.GetAsync("/no/such/page");
            Assert.Contains("/Home/NotFound", missing.Headers.Location.ToString());
        }

        [Fact]
        public async Task TradingHistoryTellsExchangeFromCode()
        {
            // HNX30 is taken as an exchange, so the code field is empty ("Mã: " followed straight
            // by a tag). VNM is taken as a code, leaving the exchange field empty.
            await Get("/du-lieu-giao-dich/HNX30", "Sàn: HNX30", "Mã: <", "Ngân hàng");
            await Get("/du-lieu-giao-dich/VNM", "Sàn: <", "Mã: VNM");
        }

        [Fact]
        public async Task HistoryPagesFilterByDatesExchangeAndIndustry()
        {
            // Day(3) through Day(0) spans four days inclusive, and both the reported count and the
            // rendered rows must be 4.
            Assert.Equal(4, Rows(await Get($"/History/PriceHistory?code=VNM&fromDate={Day(3)}&toDate={Day(0)}&exId=&idNganh=", "<p>4</p>")));
            await Get("/History/PriceHistoryData?code=VNM&page=1", "\"TotalItems\":10");
            var hnx = await Get($"/History/OrderHistory?exId=2&fromDate={Day(0)}", "<p>2</p>", "SHS", "PVS");
            Assert.DoesNotContain("VNM", hnx);
            // The total stays 20 on page 2 while the table holds only that page's 5 rows.
            var page2 = await Get("/History/KLNDTNNHistory?exId=2&page=2", "<p>20</p>");
            Assert.Equal(5, Rows(page2));
        }

        [Fact]
        public async Task FinancialStatements()
        {
            // The slug suffix after the code picks the report, and a bare code falls back to kqkd.
            await Get("/bao-cao-tai-chinh/VNM-cdkt", "Báo cáo tài chính VNM cdkt", "<td>2025</td><td>4</td>");
            await Get("/bao-cao-tai-chinh/VNM", "VNM kqkd");
            await Get("/History/FinanceKqkdQuyPartial?code=VNM&year=2025&quy=2", "<td>2</td><td>Doanh thu</td><td>4000</td>");
            // Yearly rows carry quarter 0 in the second cell.
            await Get("/History/FinanceCdktNamPartial?code=VNM", "<td>2025</td><td>0</td><td>Tổng tài sản</td><td>40000</td>");
        }

        [Fact]
        public async Task EventKinds() => await Get("/su-kien", "Trả cổ tức bằng tiền mặt", "Lấy ý kiến CĐ bằng VB");

        [Fact]
        public async Task EventViewChosenByTypeAndCategory()
        {
            // The type and category together choose the heading. The 30-day window must contain
            // VNM's 15% dividend.
            await Get($"/Event/EventPartialList?type=1&cateId=0&fromDate={Day(30)}&toDate={Day(0)}", "<h3>Trả cổ tức bằng tiền mặt</h3>", "VNM", "15%");
            await Get("/Event/EventPartialList?type=1&cateId=2", "<h3>Cổ phiếu thưởng", "VCB");
            await Get("/Event/EventPartialList?type=1&cateId=3&exchangeCode=HNX", "<h3>Phát hành thêm</h3>", "SHS");
            // An empty category still renders its heading, with a count of 0.
            await Get("/Event/EventPartialList?type=2&cateId=1", "<h3>Họp đại hội cổ đông</h3>", "<p>0</p>");
            await Get("/Event/EventPartialList?type=2&cateId=2", "<h3>Lấy ý kiến cổ đông bằng văn bản</h3>", "PVS");
        }

        [Fact]
        public async Task WorldMarkets()
        {
            await Get("/chung-khoan-the-gioi", "Chứng khoán thế giới");
            await Get("/Stock/StockWorldCurrent", "Dow Jones", "Nikkei 225");
            // Day(2) through today is three days, so three history rows.
            Assert.Equal(3, Rows(await Get($"/Stock/StockWorldHistory?code=DJI&fromDate={Day(2)}", "<p>3</p>")));
        }

        [Fact]
        public async Task TermsPage() => await Get("/tra-cuu-thuat-ngu/type-2/phi", "Tra cứu thuật ngữ 2 phi", "Cổ phiếu", "Vinamilk");

        [Fact]
        public async Task TermSearchByLetterOrByText()
        {
            // Type 1 searches by initial letter: C finds Cổ tức but not Trái phiếu.
            var letter = await Get("/TechnicalTerms/SearchTerns?PageIndex=1&Type=1&StrValue=C", "<p>2</p>", "Cổ tức");
            Assert.DoesNotContain("Trái phiếu", letter);
            // The same text gives 0 results with SearchType 1 and 1 result with SearchType 2.
            await Get("/TechnicalTerms/SearchTerns?PageIndex=1&Type=2&StrValue=lợi&SearchType=1", "<p>0</p>");
            await Get("/TechnicalTerms/SearchTerns?PageIndex=1&Type=2&StrValue=lợi&SearchType=2", "<p>1</p>", "Cổ tức");
        }

        [Fact]
        public async Task TermDetailAndUnknownTerm()
        {
            await Get("/thuat-ngu-trai-phieu-technical-3", "Chứng khoán nợ", "VCB phát hành trái phiếu");
            // An unknown slug is echoed in the heading and shows no related news.
            var unknown = await Get("/thuat-ngu-khong-co-technical-99", "<h1>khong-co</h1>");
            Assert.DoesNotContain("VCB phát hành", unknown);
        }

        /// <summary>
        /// The term's URL keeps its space, encoded as %20, inside the slug.
        /// </summary>
        [Fact]
        public async Task TermsForAutocomplete() =>
            await Get("/TechnicalTerms/LoadAllTermsForComplete", "\"IsSuccess\":true", "\"Url\":\"/thuat-ngu-trai%20phieu-technical-3\"");

        [Fact]
        public async Task CompanyDetailAndUnknownCompany()
        {
            // The last text spans the end of one table row and the start of the next, so it fixes
            // the order of two adjacent rows as well as their cells.
            await Get("/doanh-nghiep/VNM/1_1", "Công ty Cổ phần Sữa Việt Nam", "Vinamilk chia cổ tức tiền mặt", "Mai Kiều Liên", "<p>1.00", "144210000000",
                "<td>VNM</td><td>8</td></tr><tr><td>2025</td><td>0</td><td>MCH</td>");
            // An unknown code renders a blank heading and none of VNM's people.
            var unknown = await Get("/doanh-nghiep/ZZZ", "<h1> </h1>");
            Assert.DoesNotContain("Mai Kiều Liên", unknown);
        }

        [Fact]
        public async Task CompanyList()
        {
            // The route segments are exchange 2, industry 0 and code prefix S, and "2 0" echoes
            // the first two.
            await Get("/du-lieu-doanh-nghiep/2/0/S", "Dữ liệu doanh nghiệp S", "<p>2 0</p>", "Chứng khoán");
            // The summary row holds the company count and total market cap for HNX.
            var hnx = await Get("/Company/CompanyPartialList?exId=2&code=&profes=0", "<td>2</td><td>27634000000</td>", "SHS", "PVS");
            Assert.DoesNotContain("VNM", hnx);
        }

        [Fact]
        public async Task CompanyTabs()
        {
            await Get("/Company/CompanyNewsInfo?code=FPT", "<p>1</p>", "FPT lãi kỷ lục");
            await Get("/Company/CompanyEvents?code=VNM", "<p>2</p>");
            await Get("/Company/CompanyEvents?code=VNM&type=1&category=0", "<p>1</p>", "15%");
            await Get("/Company/CompanyProfileTab?code=FPT", "Trương Gia Bình");
            await Get("/Company/CompanyChild?code=VNM", "Bò sữa");
            await Get("/Company/CompanyOwner?code=VNM", "SCIC");
            await Get("/Company/CompanyShearHolder?code=VNM", "F&N Dairy");
        }

        [Fact]
        public async Task CompanyFinanceByQuarterOrYearThroughRedis()
        {
            // Type 1 gives quarterly rows, so no quarter-0 revenue row may appear; type 2 gives
            // yearly rows without EPS.
            var quarters = await Get("/Company/CompanyFinaFinacial?code=FPT&pageIndex=1&type=1", "<td>2025</td><td>4</td><td>Doanh thu</td>", "EPS");
            Assert.DoesNotContain("<td>0</td><td>Doanh thu</td>", quarters);
            var years = await Get("/Company/CompanyFinaFinacial?code=FPT&pageIndex=1&type=2", "<td>2024</td><td>0</td><td>Doanh thu</td>");
            Assert.DoesNotContain("EPS", years);
            await Get("/Company/CompanyFinancialDebtBank?code=VCB", "Nhóm 3");
            // The keys read here are the ones the controller caches under. Finding the data proves
            // RedisHelper stored the JSON. This needs redis-cli on the PATH, pointed at the site's
            // server.
            Assert.Contains("Nhóm 3", Redis("get company:debtbank:VCB"));
            Assert.Contains("Doanh thu", Redis("get company:finance:FPT:1:2"));
            await Get("/Company/CompanyFinancialCompareProfession?code=VNM&type=2", "\"Year\":2025");
            await Get("/Company/CompanyFinancialTarget?code=VNM&year=2025", "<td>2025</td><td>0</td><td>Doanh thu</td><td>40000</td>");
            await Get("/Company/CompanyFinanceReportFile?code=VNM", "Báo cáo tài chính năm 2025");
            await Get("/Company/CompanyGetNews?code=FPT", "FPT lãi kỷ lục");
        }

        /// <summary>
        /// redis-cli receives the command as its arguments, and reading stdout to the end waits for
        /// its answer.
        /// </summary>
        private static string Redis(string command)
        {
            using var process = Process.Start(new ProcessStartInfo("redis-cli", command) { RedirectStandardOutput = true });
            return process.StandardOutput.ReadToEnd();
        }

        [Fact]
        public async Task IframePlainViews() => await Get("/iframe-search-box", "search-box");

        [Fact]
        public async Task IframeBoxes()
        {
            await Get("/iframe-rightbox", "EUR", "27400");
            await Get("/iframe-boxbycode/SHS", "<td>SHS</td>");
            // The top-five box renders exactly five rows.
            Assert.Equal(5, Rows(await Get("/iframe-top5")));
        }

        [Fact]
        public async Task PersonAndUnknownPerson()
        {
            await Get("/ca-nhan-TGB/truong-gia-binh", "<h1>Trương Gia Bình</h1>", "Chủ tịch HĐQT", "FPT lãi kỷ lục");
            await Get("/ca-nhan-XYZ/nguoi-la", "<h1>nguoi-la</h1>");
        }

        [Fact]
        public async Task MorePersonalNews()
        {
            await Get("/Personal/LoadMoreNewsPersonal?zentenorCode=MKL&page=1", "Vinamilk chia cổ tức tiền mặt");
            // MKL's news fits on page 1, so page 2 renders no rows.
            Assert.Equal(0, Rows(await Get("/Personal/LoadMoreNewsPersonal?zentenorCode=MKL&page=2")));
        }

        [Fact]
        public async Task IndustryStatistics()
        {
            await Get("/thong-ke-nganh", "Thống kê ngành");
            // This action takes its date as yyyy-MM-dd, unlike the dd/MM/yyyy used elsewhere.
            var hnx = await Get($"/Profession/ProfessionByExchange?date={DateTime.Today:yyyy-MM-dd}&exchangeId=2", "<td>Chứng khoán</td><td>1</td>", "Dầu khí");
            Assert.DoesNotContain("Ngân hàng", hnx);
            // A date with no trading data yields an empty table, not an error.
            Assert.Equal(0, Rows(await Get("/Profession/ProfessionByExchange?date=2001-01-01&exchangeId=1")));
        }

        [Fact]
        public async Task AnalysisReports()
        {
            await Get("/bao-cao-phan-tich", "SSI Research", "VCSC");
            // Source 1 with a ten-day window finds only the VNM report.
            var ssi = await Get($"/Report/BcptPartialList?source=1&fromDate={Day(10)}&toDate={Day(0)}&code=", "<p>1</p>", "VNM: Triển vọng");
            Assert.DoesNotContain("FPT", ssi);
            await Get($"/Report/BcptPartialList?fromDate={Day(2)}", "<p>1</p>", "VNM");
            await Get("/bao-cao-phan-tich-chi-tiet-2", "FPT: Khuyến nghị mua");
        }

        [Fact]
        public async Task ScreenerFiltersNarrowAndEmptyOnesAreIgnored()
        {
            await Get("/loc-co-phieu", "Lọc cổ phiếu");
            // Empty filter parameters are ignored, so all five seeded stocks appear.
            Assert.Equal(5, Rows(await Get("/Statistics/BoLocCoPhieuPartialList?exCode=&fromPrice=&epsTu=")));
            // Exchange and price filters combine, leaving two stocks.
            var hose = await Get("/Statistics/BoLocCoPhieuPartialList?exCode=HOSE&fromPrice=80", "VCB", "FPT");
            Assert.Equal(2, Rows(hose));
            var dividend = await Get("/Statistics/BoLocCoPhieuPartialList?hasChiaCoTuc=1", "VNM");
            Assert.Equal(1, Rows(dividend));
            Assert.Equal(2, Rows(await Get("/Statistics/BoLocCoPhieuPartialList?idNganh=3")));
        }
    }
}

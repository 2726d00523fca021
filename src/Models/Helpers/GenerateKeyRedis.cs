/*
 * Key format strings: the first fills three placeholders, the second one.
 */
namespace Zentenor.Models.Helpers.GenerateKeyRedis
{
    public static class KeyCompanyControl
    {
        public const string CompanyFinaFinacial = "company:finance:{0}:{1}:{2}";
        public const string FinancialDebtBank = "company:debtbank:{0}";
    }
}

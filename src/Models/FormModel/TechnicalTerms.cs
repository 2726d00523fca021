/*
 * Search parameters and rows for the technical terms pages: full terms, and id, title and link
 * triples for autocompletion.
 */
namespace Zentenor.Models.FormModel.TechnicalTerms
{
    public class TechnicalTermGetByConditionParaMdl
    {
        /// <summary>
        /// Starts at 1, so a new search begins on the first page.
        /// </summary>
        public int PageIndex { get; set; } = 1;
        public int Type { get; set; }
        public string StrValue { get; set; }
        public int SearchType { get; set; }
    }

    public class TechnicalTermsMdl
    {
        public int TermId { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
    }

    public class TechnicalTermsAutoCompleteMdl
    {
        public int TermId { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
    }
}

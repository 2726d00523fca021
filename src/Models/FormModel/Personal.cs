/*
 * A person's details and the rows that link a person to companies.
 */
namespace Zentenor.Models.FormModel.Personal
{
    public class PersonalInforMdl
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
    }

    public class PersonalGroupMdl
    {
        /// <summary>
        /// Read from company_code through Dapper's underscore matching.
        /// </summary>
        public string CompanyCode { get; set; }
        public string Name { get; set; }
        public string Position { get; set; }
        public long Shares { get; set; }
    }
}

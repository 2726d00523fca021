/*
 * Reads a person and that person's company links, wrapping each in BaseModels. It finds news
 * naming a person through BaseService.SearchNews.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.News;
using Zentenor.Models.FormModel.Personal;
using Zentenor.Services.Interfaces;

namespace Zentenor.Services
{
    public class PersonalServices : BaseService, IPersonalServices
    {
        public async Task<BaseModels<PersonalInforMdl>> GetPersionalInforByCode(string code)
        {
            var person = await FirstTask<PersonalInforMdl>("select * from person where code = @code", new { code });
            // FirstTask gives null when no person row matches, which sets IsSuccess to false.
            return new BaseModels<PersonalInforMdl> { IsSuccess = person != null, DataObject = person };
        }

        // The companies a person holds a position or shares in.
        public async Task<BaseModels<IEnumerable<PersonalGroupMdl>>> GetPersionalGroupInforByCode(string code) =>
            new BaseModels<IEnumerable<PersonalGroupMdl>>
            {
                IsSuccess = true,
                DataObject = await QueryTask<PersonalGroupMdl>("select cp.*, c.name from company_person cp join company c on c.code = cp.company_code where cp.person_code = @code", new { code })
            };

        /// <summary>
        /// The name is matched exactly against news codes and anywhere in titles and summaries. A
        /// page below 1 counts as 1, so page 3 of size 10 skips 20 rows.
        /// </summary>
        public Task<List<NewsModel>> GetNewsPersonal(string name, int pageSize, int page) => SearchNews(name, pageSize, page);

        // No outside search engine is called: the site's own news that name the person.
        public Task<List<NewsModel>> GetNewsByGoogleSearch(string name) => SearchNews(name, 10, 1);
    }
}

/*
 * Renders a person's page, looked up by the code in the URL, and serves further pages of that
 * person's news as partial views. Both actions fetch the profile first, because the news lookups
 * take the person's name from the profile rather than from the code.
 */
using Zentenor.Models.FormModel.Common;
using Zentenor.Models.FormModel.Personal;
using Zentenor.Services.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace DortaVik.Controllers.WebControllers
{
    public class PersonalController : BaseController
    {
        private readonly IPersonalServices personalServices;

        public PersonalController(IPersonalServices personalServices)
        {
            this.personalServices = personalServices;
        }
        /// <summary>
        /// The output is cached for 60 seconds for each distinct pair of code and name.
        /// </summary>
        [OutputCache(Duration = 60, VaryByParam = "zentenorCode;name")]
        [Route("ca-nhan-{zentenorCode}/{name}")]
        public async Task<ActionResult> Index(string zentenorCode, string name)
        {
            var data = await personalServices.GetPersionalInforByCode(zentenorCode);
            // When no profile is found, a placeholder built from the name in the URL and an empty
            // group model let the view still render. No news is fetched in that case.
            if (data.DataObject == null)
            {
                data.DataObject = new PersonalInforMdl() { Name = name };
                ViewBag.GroupPerson = new BaseModels<IEnumerable<PersonalGroupMdl>>();
            }
            else
            {
                ViewBag.GroupPerson = await personalServices.GetPersionalGroupInforByCode(zentenorCode);
                ViewBag.NewsListLinked = await personalServices.GetNewsPersonal(data.DataObject.Name, 5, 1);
                ViewBag.NewsGoogle = await personalServices.GetNewsByGoogleSearch(data.DataObject.Name);
            }
            return View(data);
        }
        public async Task<ActionResult> LoadMoreNewsPersonal(string zentenorCode, int page)
        {
            var data = await personalServices.GetPersionalInforByCode(zentenorCode);
            var dataNews = await personalServices.GetNewsPersonal(data.DataObject.Name, 5, page);
            return PartialView(dataNews);
        }
    }
}

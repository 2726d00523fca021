/*
 * Declares an empty, inheritable MVC controller that adds no members to Controller.
 */
using System.Security.Cryptography;
using System.Web.Configuration;
using System.Web.Mvc;
using static System.Reflection.Assembly;

namespace DortaVik.Controllers.WebControllers
{
    public class BaseController : Controller
    {
    }
}

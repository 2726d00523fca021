/*
 * Starts the MVC application. It installs a path provider that reads ~/ paths straight from the
 * application folder. It then maps attribute routes and the conventional route. Finally it builds
 * an Autofac container whose resolver MVC uses to create controllers and the services they depend
 * on.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;

namespace DortaVik
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            HostingEnvironment.RegisterVirtualPathProvider(new AppPathProvider());
            // Attribute routes go in first, so they are tried before the catch-all Default route
            // below.
            RouteTable.Routes.MapMvcAttributeRoutes();
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });

            var builder = new ContainerBuilder();
            var assembly = typeof(MvcApplication).Assembly;
            // Every class in this namespace is registered under each interface it implements, so
            // asking for ICommonService yields a CommonService.
            builder.RegisterAssemblyTypes(assembly).Where(t => t.Namespace == "Zentenor.Services").AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(assembly).Where(t => typeof(IController).IsAssignableFrom(t)).AsSelf();
            var container = builder.Build();
            // Unregistered types give null so MVC falls back to its own default; the list resolver
            // asks Autofac for IEnumerable<T>.
            DependencyResolver.SetResolver(t => container.IsRegistered(t) ? container.Resolve(t) : null,
                t => (IEnumerable<object>)container.Resolve(typeof(IEnumerable<>).MakeGenericType(t)));
        }
    }

    // Under Mono the default provider cannot map a path once an await has left the request thread:
    // this one maps ~/... against the application's folder.
    public class AppPathProvider : VirtualPathProvider
    {
        /// <summary>
        /// Leading tildes and slashes are trimmed so Path.Combine does not take the rest as rooted
        /// and drop the application path; ~/Views/Home/Index.cshtml becomes Views/Home/Index.cshtml
        /// under that folder.
        /// </summary>
        private static string Map(string virtualPath) => Path.Combine(HttpRuntime.AppDomainAppPath, virtualPath.TrimStart('~', '/'));

        public override bool FileExists(string virtualPath) => File.Exists(Map(virtualPath));

        public override VirtualFile GetFile(string virtualPath) => new AppFile(virtualPath);

        private class AppFile : VirtualFile
        {
            public AppFile(string virtualPath) : base(virtualPath) { }

            public override Stream Open() => File.OpenRead(Map(VirtualPath));
        }
    }
}

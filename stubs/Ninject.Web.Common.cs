// Stand-in for Ninject.Web.Common and Ninject's MVC integration, which NuGet doesn't serve here:
// the Bootstrapper keeps the one kernel and lets MVC make every controller through it.
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(service => kernel.TryGet(service), service => Enumerable.Empty<object>());
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    // Hands the application on to the IHttpModule bound in the kernel.
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            var module = new Bootstrapper().Kernel.TryGet(typeof(IHttpModule)) as IHttpModule;
            if (module != null)
                module.Init(application);
        }

        public void Dispose()
        {
        }
    }

    // This kernel makes a new object for every request and keeps none, so there is nothing to release at the request's end.
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
        }

        public void Dispose()
        {
        }
    }

    // The site's application class asks for no injection, so there is nothing to do for it.
    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
        }

        public void Dispose()
        {
        }
    }
}

// Stand-in for Ninject, which NuGet doesn't serve here: a small kernel that the site's own code
// (App_Start/NinjectWebCommon.cs) binds its services in, with constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        BindingSyntax<T> Bind<T>();
        object TryGet(Type service);
    }

    public class BindingSyntax<T>
    {
        private readonly StandardKernel kernel;

        internal BindingSyntax(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            kernel.bindings[typeof(T)] = () => kernel.Create(typeof(TImplementation));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            kernel.bindings[typeof(T)] = () => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        internal readonly Dictionary<Type, Func<object>> bindings = new Dictionary<Type, Func<object>>();

        public BindingSyntax<T> Bind<T>()
        {
            return new BindingSyntax<T>(this);
        }

        // A bound service, or a concrete class made through its constructor; null when neither can be had.
        public object TryGet(Type service)
        {
            Func<object> binding;
            if (bindings.TryGetValue(service, out binding))
                return binding();
            if (!service.IsClass || service.IsAbstract || service == typeof(string))
                return null;
            return Create(service);
        }

        // Uses the public constructor with the most parameters that can all be resolved.
        internal object Create(Type type)
        {
            foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                object[] arguments = constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
                if (arguments.All(a => a != null))
                    return constructor.Invoke(arguments);
            }
            return null;
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}

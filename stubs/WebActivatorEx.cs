// Stand-in for WebActivatorEx, which NuGet doesn't serve here: runs the methods named by
// [assembly: WebActivatorEx.PreApplicationStartMethod] before the application starts,
// and those named by ApplicationShutdownMethod when its app domain unloads.
using System;
using System.Reflection;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), nameof(WebActivatorEx.ActivationManager.Run))]

namespace WebActivatorEx
{
    public abstract class ActivationMethodAttribute : Attribute
    {
        protected ActivationMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }
        public string MethodName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : ActivationMethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : ActivationMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            InvokeMethods<PreApplicationStartMethodAttribute>();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => InvokeMethods<ApplicationShutdownMethodAttribute>();
        }

        /// <summary>
        /// Calls each named method in the order reflection lists the assemblies and attributes.
        /// WebActivatorEx's attributes take an Order value that sorts the calls; this stub has no
        /// ordering.
        /// </summary>
        private static void InvokeMethods<T>() where T : ActivationMethodAttribute
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                    continue;
                foreach (T attribute in assembly.GetCustomAttributes(typeof(T), false))
                    attribute.Type.GetMethod(attribute.MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
            }
        }
    }
}

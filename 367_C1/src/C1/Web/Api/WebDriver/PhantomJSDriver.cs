/*
 * Drives a PhantomJS browser through types from the WebDriver assembly, loaded by name at runtime
 * and reached only through reflection. The assemblies, type and methods are resolved once during
 * static initialization, so a missing assembly or type makes the class unusable. Navigate returns
 * a RemoteNavigator that wraps the library's navigation object.
 */
using System;
using System.Linq;
using System.Reflection;

namespace C1.Web.Api.WebDriver
{
    internal class PhantomJSDriver : IDisposable
    {
        /// <summary>
        /// Static initializers run in declaration order, so these fields must stay above
        /// PhantomJSDriverType.
        /// </summary>
        public static readonly Assembly WebDriverAssembly = Assembly.Load("WebDriver");
        public static readonly Assembly WebDriverSupportAssembly = Assembly.Load("WebDriver.Support");
        private const string PhantomJSDriverName = "OpenQA.Selenium.PhantomJS.PhantomJSDriver";
        private readonly object _internalDriver;

        /// <summary>
        /// First throws if the assembly has no type with this full name.
        /// </summary>
        private static readonly TypeInfo PhantomJSDriverType = WebDriverAssembly.DefinedTypes.First(t => t.FullName == PhantomJSDriverName);
        private static readonly MethodInfo NavigateMethod = PhantomJSDriverType.GetMethod("Navigate", BindingFlags.Instance | BindingFlags.Public);
        private static readonly MethodInfo FindElementMethod = PhantomJSDriverType.GetMethod("FindElement", BindingFlags.Instance | BindingFlags.Public);

        public PhantomJSDriver()
        {
            // Uses the type's parameterless constructor.
            _internalDriver = WebDriverAssembly.CreateInstance(PhantomJSDriverName);
        }

        public object InternalDriver
        {
            get
            {
                return _internalDriver;
            }
        }

        public RemoteNavigator Navigate()
        {
            var internalNavigation = NavigateMethod.Invoke(_internalDriver, null);
            return new RemoteNavigator(internalNavigation);
        }

        /// <summary>
        /// The argument must be the library's own locator object, and the found element comes back
        /// untyped.
        /// </summary>
        public object FindElement(object by)
        {
            return FindElementMethod.Invoke(_internalDriver, new object[] { by });
        }

        public void Dispose()
        {
            // Releases the wrapped driver if it is disposable.
            var idriver = _internalDriver as IDisposable;
            if (idriver != null)
            {
                idriver.Dispose();
            }
        }
    }
}

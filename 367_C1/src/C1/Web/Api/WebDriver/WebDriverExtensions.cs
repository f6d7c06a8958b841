/*
 * Takes a screenshot by reflectively calling the support library's static TakeScreenshot extension
 * on the driver that a PhantomJSDriver wraps.
 */
using System.Linq;
using System.Reflection;

namespace C1.Web.Api.WebDriver
{
    internal static class WebDriverExtensions
    {
        /// <summary>
        /// Reads PhantomJSDriver's static assembly field, so first use here also triggers that
        /// class's assembly loading.
        /// </summary>
        private static readonly TypeInfo WebDriverExtensionsType = PhantomJSDriver.WebDriverSupportAssembly.DefinedTypes
            .First(t => t.FullName == "OpenQA.Selenium.Support.Extensions.WebDriverExtensions");

        private static readonly MethodInfo TakeScreenshotMethod = WebDriverExtensionsType.GetMethod("TakeScreenshot", BindingFlags.Static | BindingFlags.Public);

        public static object TakeScreenshot(this PhantomJSDriver driver)
        {
            // The null target is for the static call, and the wrapped driver is passed as its
            // first argument. The result is returned untyped.
            return TakeScreenshotMethod.Invoke(null, new object[] { driver.InternalDriver });
        }
    }
}

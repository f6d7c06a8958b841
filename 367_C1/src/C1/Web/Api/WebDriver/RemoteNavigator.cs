/*
 * Wraps the navigation object returned by PhantomJSDriver.Navigate and forwards URL navigation to
 * it by reflection.
 */
using System;
using System.Reflection;

namespace C1.Web.Api.WebDriver
{
    internal class RemoteNavigator
    {
        private readonly object _internalNavigation;

        public RemoteNavigator(object internalNavigation)
        {
            _internalNavigation = internalNavigation;
        }

        public void GoToUrl(string url)
        {
            // Looks up a public GoToUrl(string) on the object's runtime type on every call.
            var method = _internalNavigation.GetType().GetMethod("GoToUrl", new Type[] { typeof(string) });
            method.Invoke(_internalNavigation, new object[] { url });
        }
    }
}

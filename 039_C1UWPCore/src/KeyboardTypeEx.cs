/*
 * Copies an InputScope by building a new scope with a fresh InputScopeName for each name value, so
 * the copy holds no name objects of the source; null copies to null.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Core
{
    internal static class KeyboardTypeEx
    {
        public static InputScope Copy(this InputScope scope)
        {
            if (scope == null)
                return null;

            var ret = new InputScope();
            foreach (var name in scope.Names)
                ret.Names.Add(new InputScopeName(name.NameValue));
            return ret;
        }
    }
}

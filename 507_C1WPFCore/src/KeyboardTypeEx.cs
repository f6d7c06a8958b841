/*
 * Makes an independent InputScope by rebuilding each InputScopeName from its NameValue; a null
 * scope gives null.
 */
using System.Windows.Input;

namespace C1.WPF.Core
{
    internal static class KeyboardTypeEx
    {
        public static InputScope Copy(this InputScope scope)
        {
            if (scope == null)
                return null;

            var result = new InputScope();

            foreach (InputScopeName name in scope.Names)
            {
                result.Names.Add(new InputScopeName(name.NameValue));
            }

            return result;
        }
    }
}

/*
 * Looks up descriptions for constants, operators, arguments and functions by putting a category
 * folder in front of the given name, such as "Functions/" plus a function's syntax. A key with no
 * match comes back as the key string itself.
 */
using System.Text;

namespace C1.ExpressionEditor.Localization
{
    public partial class RuntimeStrings
    {
        public static class Description
        {
            public static string GetConstant(string name)
            {
                return Common<RuntimeStrings>.ResourceManager.GetString("Constants/" + name, resourceCulture);
            }
            public static string GetOperator(string name)
            {
                return Common<RuntimeStrings>.ResourceManager.GetString("Operators/" + name, resourceCulture);
            }
            public static string GetArgument(string name)
            {
                return Common<RuntimeStrings>.ResourceManager.GetString("Arguments/" + name, resourceCulture);
            }
            public static string GetFunction(string name)
            {
                return Common<RuntimeStrings>.ResourceManager.GetString("Functions/" + name, resourceCulture);
            }
        }
    }
}

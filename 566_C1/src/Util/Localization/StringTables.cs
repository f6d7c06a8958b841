/*
 * Declares an internal class whose only member, the static InitTables, takes four string
 * dictionaries and a locale but has an empty body, so calling it leaves all four dictionaries
 * unchanged.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace C1.Util.Localization
{
    /// <summary>
    /// Automatically generated class. DO NOT MODIFY.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "Generated code")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification = "Generated code")]
    internal class StringTables
    {
        /// <summary>
        /// None of the arguments are read, so any locale string, including null, and null
        /// dictionaries pass without error; callers get back exactly the entries they already held.
        /// </summary>
        static internal void InitTables(Dictionary<string, string> htDesc, Dictionary<string, string> htCat, Dictionary<string, string> htGetStr, Dictionary<string, Dictionary<string, string>> htForms, string locale)
        {
        }
    }
}

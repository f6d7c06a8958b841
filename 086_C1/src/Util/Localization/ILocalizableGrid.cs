// Written from its callers (BrateTraBase implements it, LocalizationHelper and RuntimeStrings call it): the grid's
// side of its localization, which language it uses and the hook that lets handlers replace a string.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Util.Localization
{
    /// <summary>
    /// The languages a grid's column filters and dialogs can be localized to.
    /// </summary>
    public enum Language
    {
        /// <summary>The current UI culture's language.</summary>
        Default,
        Arabic,
        Chinese,
        ChineseTraditional,
        Czech,
        Danish,
        Dutch,
        English,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungarian,
        Italian,
        Japanese,
        Korean,
        Norwegian,
        Persian,
        Polish,
        Portuguese,
        Russian,
        Slovak,
        Spanish,
        Swedish,
        Turkish,
    }

    /// <summary>
    /// A control whose dialogs are localized through it.
    /// </summary>
    public interface ILocalizableGrid
    {
        /// <summary>The language chosen for the control.</summary>
        Language GetLanguage();

        /// <summary>Gives handlers a chance to replace a string before it is shown.</summary>
        string GetLocalizedString(string value, string componentName, Control parent, Component component);
    }
}

namespace C1.Util.Localization
{
    /// <summary>
    /// Gives the text of the grid's messages. Written from its callers (CellRange, Node); no translations of these
    /// messages ship with the grid, so the text is the English one, formatted with its arguments.
    /// </summary>
    internal static class Localizer
    {
        internal static string GetString(string text)
        {
            return text;
        }

        internal static string Format(string text, params object[] args)
        {
            return args == null || args.Length == 0 ? text : string.Format(System.Globalization.CultureInfo.CurrentCulture, text, args);
        }
    }
}

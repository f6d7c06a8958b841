using System;
using System.Text;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Globalization;
using C1.Win.Localization;
using C1.ZenraFen;

namespace C1.ZenraFen
{
    /// <summary>
    /// Design time localization strings.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// Null until a caller assigns one; the getter hands back whatever was last set.
        /// </summary>
        static ResourceManager _manager;
        static CultureInfo _culture;

        /// <summary>
        /// Gets or sets the <see cref="ResourceManager"/> to use for looking up localized string resources for the design-time.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        /// <summary>
        /// The UI culture for string localization
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                // The culture is captured on first read and cached, so later changes to the
                // thread's UI culture are not picked up here.
                if (_culture == null)
                {
                    _culture = CultureInfo.CurrentUICulture;
                }

                return _culture;
            }
        }

        #region Properties

        /// <summary>
        /// Looks up a localized string for 'About C1XLBook', caption of the designer verb.
        /// </summary>
        public static string AboutZenraFen
        {
            // The caption is looked up by the name of this getter, and the English text is the
            // fallback when no entry is found.
            get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1XLBook"); }
        }

        #endregion
    }
} // namespace C1.ZenraFen

/// <summary>
/// Adds an "about" verb to the component's design-time context menu.
/// </summary>
class XLBookDesigner : global::System.ComponentModel.Design.ComponentDesigner
{
    #region Overridings

    public override void Initialize(global::System.ComponentModel.IComponent component)
    {
        // The base must run first so that Component is set before the verb handler casts it.
        base.Initialize(component);

        // Add designer verb...
        Verbs.Add(new global::System.ComponentModel.Design.DesignerVerb(C1.ZenraFen.DesignStrings.AboutZenraFen, new EventHandler(ShowAboutBox)));
    }

    #endregion

    /// <summary>
    /// Casts Component to C1XLBook, so it throws if the designer is attached to any other component
    /// type.
    /// </summary>
    private void ShowAboutBox(object sender, EventArgs e)
    {
        ((C1XLBook)Component).ShowAboutBox();
    }
} // XLBookDesigner

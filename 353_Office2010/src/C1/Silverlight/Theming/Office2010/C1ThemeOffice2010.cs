using System;
using System.ComponentModel;

namespace C1.Silverlight.Theming.Office2010
{
#pragma warning disable 1591
    /// <summary>
    /// Obsolete (use <see cref="C1ThemeOffice2010Blue"/> instead). Provides Office 2010 custom themes support.
    /// Can be used to apply and unapply Office 2010 theme to individual controls or for global use.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ObsoleteAttribute("This class is obsolete and will be removed in one of the future builds. Use the C1ThemeOffice2010Blue class instead.")]
    public class C1ThemeOffice2010 : C1ThemeOffice2010Blue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2010"/> class.
        /// </summary>
        public C1ThemeOffice2010() : base() { }
    } 
#pragma warning restore 1591
}

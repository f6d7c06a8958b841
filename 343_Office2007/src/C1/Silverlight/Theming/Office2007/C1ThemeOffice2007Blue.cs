using System;
using System.Reflection;
using System.ComponentModel;

namespace C1.Silverlight.Theming.Office2007
{
    /// <summary>
    /// Provides an Office2007 Blue theme.
    /// </summary>
    public class C1ThemeOffice2007Blue : C1ThemeOffice2007Base
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2007Blue"/> class.
        /// </summary>
        public C1ThemeOffice2007Blue() : base(typeof(C1ThemeOffice2007Blue).Assembly, "C1.Silverlight.Theming.Office2007.Office2007Blue.xaml")
        {
        }
    }

    /// <summary>
    /// Provides an instance of the Office2007 theme.
    /// </summary>
    [Obsolete("This class is obsolete and will be removed in one of the future builds. Use the C1ThemeOffice2007Blue class instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1ThemeOffice2007 : C1ThemeOffice2007Blue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2007"/> class.
        /// </summary>
        public C1ThemeOffice2007()
        {
        }
    }
}

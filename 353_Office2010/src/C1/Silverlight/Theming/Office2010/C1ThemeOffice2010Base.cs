using System.Reflection;

namespace C1.Silverlight.Theming.Office2010
{
    /// <summary>
    /// Provides Office 2010 custom themes support.
    /// Can be used to apply and unapply Office 2010 themes to individual controls or for global use.
    /// </summary>
		public abstract class C1ThemeOffice2010Base : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2010Base"/> class.
        /// </summary>
        public C1ThemeOffice2010Base() : this(null, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeOffice2010Base"/> class.
        /// </summary>
        /// <param name="assembly">Theme assemble.</param>
        /// <param name="overrides">The resource to merge into current application.</param>
        public C1ThemeOffice2010Base(Assembly assembly, string overrides)
            : base(typeof(C1ThemeOffice2010Base).Assembly, "Office2010Base", "Office2010", assembly, overrides)
        {
        }
    }
}

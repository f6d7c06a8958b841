using System;
using C1.Silverlight.Theming;
using System.Reflection;

namespace C1.Silverlight.Theming.Office2013
{
    /// <summary>
    /// Represents the base class for 
    /// the style theme that mimic the Microsoft's Office 2013 style.
    /// </summary>
    public abstract class C1ThemeOffice2013Base : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2013Base class.
        /// </summary>
		public C1ThemeOffice2013Base()
            : this(null, String.Empty)
		{
		}

        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2013Base class.
        /// </summary>
        /// <param name="assembly">The assembly that will be used to lookup any
        /// assembly specific overrides.</param>
        /// <param name="overrides">Specifies the external themes to be loaded 
        /// from the specified <paramref name="assembly"/>. Multiple themes
        /// are seperated with ';'.</param>
        public C1ThemeOffice2013Base(Assembly assembly, string overrides)
            : base(typeof(C1ThemeOffice2013Base).Assembly, "Office2013Base", "Office2013", assembly, overrides)
        {
		}
	}

    /// <summary>
    /// Represents the white style theme that mimic Microsoft's Office 2013 style.
    /// </summary>
    public class C1ThemeOffice2013White : C1ThemeOffice2013Base
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2013White class.
        /// </summary>
        public C1ThemeOffice2013White()
            : base(typeof(C1ThemeOffice2013White).Assembly, "C1.Silverlight.Theming.Office2013.Office2013White.xaml")
		{
        }
    }

    /// <summary>
    /// Represents the light gray style theme that mimic Microsoft's Office 2013 style.
    /// </summary>
    public class C1ThemeOffice2013LightGray : C1ThemeOffice2013Base
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2013LightGray class.
        /// </summary>
        public C1ThemeOffice2013LightGray()
            : base(typeof(C1ThemeOffice2013LightGray).Assembly, "C1.Silverlight.Theming.Office2013.Office2013LightGray.xaml")
        {
        }
    }

    /// <summary>
    /// Represents the dark gray style theme that mimic Microsoft's Office 2013 style.
    /// </summary>
    public class C1ThemeOffice2013DarkGray : C1ThemeOffice2013Base
    {
        /// <summary>
        /// Initializes a new instance of the C1ThemeOffice2013DarkGray class.
        /// </summary>
        public C1ThemeOffice2013DarkGray()
            : base(typeof(C1ThemeOffice2013DarkGray).Assembly, "C1.Silverlight.Theming.Office2013.Office2013DarkGray.xaml")
        {
        }
    }
}

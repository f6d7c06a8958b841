using System.Resources;
using System.Globalization;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
#pragma warning disable 1591
    /// <summary>
    /// Provides a strongly-typed wrapper for the object's resource.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Not set anywhere in this file. It stays null until a caller assigns it.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                return s_ResourceManager;
            }
            set
            {
                s_ResourceManager = value;
            }
        }

        /// <summary>
        /// Always follows the thread's current UI culture and cannot be overridden here.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                return CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Error messages.
        /// </summary>
        public static class Errors
        {
            public static string NoSelectedShape
            {
                get
                {
                    return "No selected shape.";
                }
            }

            public static string BeziersRequires
            {
                get
                {
                    // 3n+1 points give a start point plus three points for each curve segment, so
                    // 4, 7 and 10 points are valid.
                    return "DrawBeziers requires a vector with 3n+1 points (n>=1).";
                }
            }

            public static string IncorrectRtf
            {
                get
                {
                    return "Incorrect format of RTF (Word RTF) file (*.rtf).";
                }
            }

            public static string IncorrectXml
            {
                get
                {
                    return "Incorrect format of Word XML file (*.xml).";
                }
            }

            public static string IncorrectDocx
            {
                get
                {
                    return "Incorrect format of Word Open XML file (*.docx).";
                }
            }

            public static string RequiredCanvas
            {
                get
                {
                    return "Required a RTF drawing canvas object for the owner.";
                }
            }

            public static string RequiredShape
            {
                get
                {
                    return "Required a RTF shape object.";
                }
            }

            public static string ExistShape
            {
                get
                {
                    return "The drawing shape is already a member of this collection.";
                }
            }
        }
    }
#pragma warning restore 1591
}

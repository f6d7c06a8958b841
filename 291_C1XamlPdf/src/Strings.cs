/*
 * Provides the library's user-facing text: a static, settable ResourceManager, the current UI
 * culture, and a nested Errors class of fixed English error messages returned as string literals.
 */
using System;
using System.Resources;
using System.Globalization;


namespace C1.Xaml.Pdf
{
    public static class Strings
    {
        /// <summary>
        /// Null until a caller assigns ResourceManager; the property below only stores and returns
        /// it.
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
        /// Read on each access, so it follows whatever CultureInfo.CurrentUICulture is at that
        /// moment.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }
#pragma warning disable 1591
        /// <summary>
        /// Each message is a hard-coded literal, so setting ResourceManager or changing the UI
        /// culture does not change these texts.
        /// </summary>
        public static class Errors
        {
            public static string ClosedDocument
            {
                get
                {
                    return "Pdf document is closed: call Clear() to start a new one before adding any content.";
                }
            }

            public static string CannotFindAttachment
            {
                get
                {
                    return "Cannot find file to include as attachment.";
                }
            }

            public static string ObjectNotAPage
            {
                get
                {
                    return "Object is not a PdfPage.";
                }
            }

            public static string DuplicateAcroFieldName
            {
                get
                {
                    return "AcroField name must be unique.";
                }
            }

            /// <summary>
            /// The message names the only rotation angles allowed: 0, 90, 180 and 270 degrees.
            /// </summary>
            public static string UnsupportedRotationAngle
            {
                get
                {
                    return "This field supports only 0, 90, 180 and 270 degrees rotation.";
                }
            }
        }
#pragma warning restore 1591
    }
}

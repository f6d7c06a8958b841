/*
 * Supplies localized text for error messages about PDF documents, attachments, pages, AcroField
 * names and field rotation. Each property in the nested Errors class calls
 * StringsManager.GetString with its own getter method and an English sentence. The static
 * ResourceManager property is only a settable holder. UICulture reports the thread's current UI
 * culture. The Errors getters read neither of them.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Resources;

namespace C1.TorveRex
{
    public static class Strings
    {
        static ResourceManager s_ResourceManager;
        public static ResourceManager ResourceManager
        { get { return s_ResourceManager; } set { s_ResourceManager = value; } }
        public static CultureInfo UICulture 
        { get { return CultureInfo.CurrentUICulture; } }

        public static class Errors
        {
            public static String ClosedDocument
            {
                // MethodInfo.GetCurrentMethod() here yields the get_ClosedDocument accessor, so
                // each lookup is tied to the property itself, and the English sentence travels
                // with it.
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Pdf document is closed: call Clear() to start a new one before adding any content."); }
            }
            public static String CannotFindAttachment
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find file to include as attachment."); }
            }

            public static String ObjectNotAPage
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Object is not a PdfPage."); }
            }
            public static String DuplicateAcroFieldName
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "AcroField name must be unique."); }
            }
            public static String UnsupportedRotationAngle
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "This field supports only 0, 90, 180 and 270 degrees rotation."); }
            }
        }
    }
}

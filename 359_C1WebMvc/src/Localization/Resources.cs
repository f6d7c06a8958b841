// The messages of the MVC controls (Resources.resx beside this file), written from their callers.
namespace C1.Web.Mvc.Localization
{
    using System.Globalization;
    using System.Resources;

    public class Resources
    {
        private static ResourceManager resourceMan;

        internal Resources() { }

        public static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("C1.Web.Mvc.Localization.Resources", typeof(Resources).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        public static string EvalInfoMessage
        {
            get { return ResourceManager.GetString("EvalInfoMessage", Culture); }
        }

        public static string ArgumentNullException
        {
            get { return ResourceManager.GetString("ArgumentNullException", Culture); }
        }

        public static string C1JsonDeserializeToTypeError
        {
            get { return ResourceManager.GetString("C1JsonDeserializeToTypeError", Culture); }
        }

        public static string C1JsonReadInvalidJsonText
        {
            get { return ResourceManager.GetString("C1JsonReadInvalidJsonText", Culture); }
        }

        public static string C1JsonReadInvalidLiteral
        {
            get { return ResourceManager.GetString("C1JsonReadInvalidLiteral", Culture); }
        }

        public static string C1JsonReadJsonTextIsEmpty
        {
            get { return ResourceManager.GetString("C1JsonReadJsonTextIsEmpty", Culture); }
        }

        public static string C1JsonReadUnexpectedLiteral
        {
            get { return ResourceManager.GetString("C1JsonReadUnexpectedLiteral", Culture); }
        }

        public static string C1JsonReadUnterminatedLiteral
        {
            get { return ResourceManager.GetString("C1JsonReadUnterminatedLiteral", Culture); }
        }

        public static string C1JsonWriteKeyTypeIsNotSupportedInHashtable
        {
            get { return ResourceManager.GetString("C1JsonWriteKeyTypeIsNotSupportedInHashtable", Culture); }
        }

        public static string ChartAxisInvalidLogBase
        {
            get { return ResourceManager.GetString("ChartAxisInvalidLogBase", Culture); }
        }

        public static string ConverterInvalidTypeOfValue
        {
            get { return ResourceManager.GetString("ConverterInvalidTypeOfValue", Culture); }
        }

        public static string ConverterValueCanNotBeDeserialized
        {
            get { return ResourceManager.GetString("ConverterValueCanNotBeDeserialized", Culture); }
        }

        public static string ConverterValueCanNotBeSerialized
        {
            get { return ResourceManager.GetString("ConverterValueCanNotBeSerialized", Culture); }
        }

        public static string FlexGridFilterCompareError
        {
            get { return ResourceManager.GetString("FlexGridFilterCompareError", Culture); }
        }

        public static string FlexGridInvalidColumnWidth
        {
            get { return ResourceManager.GetString("FlexGridInvalidColumnWidth", Culture); }
        }

        public static string FlexPieInnerRadiusOutOfRangeError
        {
            get { return ResourceManager.GetString("FlexPieInnerRadiusOutOfRangeError", Culture); }
        }

        public static string HeaderTemplateExceptionCellCol
        {
            get { return ResourceManager.GetString("HeaderTemplateExceptionCellCol", Culture); }
        }

        public static string HeaderTemplateExceptionCellColSpan
        {
            get { return ResourceManager.GetString("HeaderTemplateExceptionCellColSpan", Culture); }
        }

        public static string HeaderTemplateExceptionCellRow
        {
            get { return ResourceManager.GetString("HeaderTemplateExceptionCellRow", Culture); }
        }

        public static string HeaderTemplateExceptionCellRowSpan
        {
            get { return ResourceManager.GetString("HeaderTemplateExceptionCellRowSpan", Culture); }
        }

        public static string HeaderTemplateExceptionCellTooHigh
        {
            get { return ResourceManager.GetString("HeaderTemplateExceptionCellTooHigh", Culture); }
        }

        public static string HeaderTemplateExceptionCells
        {
            get { return ResourceManager.GetString("HeaderTemplateExceptionCells", Culture); }
        }

        public static string HeaderTemplateExceptionOverlapped
        {
            get { return ResourceManager.GetString("HeaderTemplateExceptionOverlapped", Culture); }
        }

        public static string HeaderTemplateExcetionRowCount
        {
            get { return ResourceManager.GetString("HeaderTemplateExcetionRowCount", Culture); }
        }

        public static string InvalidValueException
        {
            get { return ResourceManager.GetString("InvalidValueException", Culture); }
        }
    }
}

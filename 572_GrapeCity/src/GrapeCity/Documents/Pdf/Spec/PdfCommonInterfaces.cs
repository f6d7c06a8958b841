/*
 * Two holder interfaces each pair a PdfArray or PdfDict value with its PdfObjID, and PdfTypeName
 * collects readable names for kinds of PDF values.
 */
using System;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.Spec
{
    internal interface IPdfArrayHolder
    {
        PdfArray Value { get; }
        PdfObjID ObjID { get; }
    }

    internal interface IPdfDictHolder
    {
        PdfDict Value { get; }
        PdfObjID ObjID { get; }
    }

    internal static class PdfTypeName
    {
        public const string Bool = "Bool";
        /// <summary>
        /// The nullable variants get their own names, separate from Bool and Float.
        /// </summary>
        public const string NullableBool = "NullableBool";
        public const string Int = "Int";
        public const string String = "String";
        public const string Name = "Name";
        public const string Float = "Float";
        public const string NullableFloat = "NullableFloat";
        public const string Dict = "Dict";
        public const string Array = "Array";
        public const string DateTime = "DateTime";
        /// <summary>
        /// Each array kind reads as "Array of" followed by the element name, so IntArray is "Array
        /// of Int" and RealObjArray is "Array of Object".
        /// </summary>
        public const string IntArray = "Array of Int";
        public const string FloatArray = "Array of Float";
        public const string BoolArray = "Array of Bool";
        public const string NameArray = "Array of Name";
        public const string StringArray = "Array of String";
        public const string RealObjArray = "Array of Object";
        public const string DictArray = "Array of Dict";
        public const string ReferenceArray = "Array of Reference";
        /// <summary>
        /// Unlike most constants here, this value differs from its member name, because it contains
        /// a space.
        /// </summary>
        public const string DeviceRGBColor = "DeviceRGB color";
        public const string Color = "Color";
        public const string Reference = "Reference";
    }
}

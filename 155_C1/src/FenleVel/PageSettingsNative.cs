// In no part: the binary form of the page settings and of a dictionary item link, written from their callers in
// 019's binary form: 519's PageLayout writes its C1PageSettings as an object value (NS_WriteObject, read back into
// the layout's settings), 519's RenderImage its picture's DictionaryImageLink (WriteObjectSimple, read back into
// the image's link). They keep what the C1d form keeps: the paper, its size and orientation and the margins; the
// link's item name or its own picture.
using System.Drawing;
using System.Drawing.Printing;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    public partial class C1PageSettings : IC1NativeSerializable
    {
        private const int FieldPaperKind = 1;
        private const int FieldWidth = 2;
        private const int FieldHeight = 3;
        private const int FieldLandscape = 4;
        private const int FieldLeftMargin = 5;
        private const int FieldTopMargin = 6;
        private const int FieldRightMargin = 7;
        private const int FieldBottomMargin = 8;
        private const int FieldUsePrinterPaperSize = 9;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteLongField(FieldPaperKind, (long)_paperKind);
            writer.WriteStringField(FieldWidth, _width.ToString());
            writer.WriteStringField(FieldHeight, _height.ToString());
            writer.WriteBooleanIfChanged(FieldLandscape, _landscape, false);
            writer.Write(FieldLeftMargin, _leftMargin, s_defaultMargin);
            writer.Write(FieldTopMargin, _topMargin, s_defaultMargin);
            writer.Write(FieldRightMargin, _rightMargin, s_defaultMargin);
            writer.Write(FieldBottomMargin, _bottomMargin, s_defaultMargin);
            writer.WriteBooleanIfChanged(FieldUsePrinterPaperSize, _usePrinterPaperSize, false);
        }

        /// <summary>The saved values as they were (the orientation does not turn the saved size again).</summary>
        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldPaperKind: _paperKind = (PaperKind)reader.ReadLongValue(); break;
                    case FieldWidth: reader.Read(ref _width); break;
                    case FieldHeight: reader.Read(ref _height); break;
                    case FieldLandscape: _landscape = reader.ReadBoolean(); break;
                    case FieldLeftMargin: reader.Read(ref _leftMargin); break;
                    case FieldTopMargin: reader.Read(ref _topMargin); break;
                    case FieldRightMargin: reader.Read(ref _rightMargin); break;
                    case FieldBottomMargin: reader.Read(ref _bottomMargin); break;
                    case FieldUsePrinterPaperSize: _usePrinterPaperSize = reader.ReadBoolean(); break;
                    default: throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of the page settings.");
                }
            }
        }
    }

    public abstract partial class DictionaryItemLink : IC1NativeSerializable
    {
        private const int FieldItemName = 1;
        private const int FieldImage = 2;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteStringIfNotEmpty(FieldItemName, _itemName);
            writer.WriteImageIfPresent(FieldImage, _data as Image);
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldItemName: _itemName = reader.ReadString(); break;
                    case FieldImage: _data = reader.ReadImage(); break;
                    default: throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of a dictionary link.");
                }
            }
        }
    }
}

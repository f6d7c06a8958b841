// The binary form (019's NativeWriter/NativeReader: the core's IC1NativeSerializable) of the document's parts that
// 019's C1PrintDocument.NS_Serialize writes and NS_DeserializeProp reads back: the system information of the
// machine that saved the document, the page numbering change, the scripting options. Each writes its values as
// numbered fields and reads them back in any order (an unknown field is an error of the reader). Written from those
// callers.
using System.Drawing;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    internal partial class SystemInfo : IC1NativeSerializable
    {
        private const int FieldScreenCount = 1;
        private const int FieldLogicalDpiX = 2;
        private const int FieldLogicalDpiY = 3;
        private const int FieldPrimaryScreenBounds = 4;
        private const int FieldMeasurementDevice = 5;
        private const int FieldMeasurementPrinterName = 6;
        private const int FieldMeasurementDpi = 7;
        private const int FieldDocumentFormatVersion = 8;
        private const int FieldAssemblyVersion = 9;
        private const int FieldCulture = 10;
        private const int FieldOSVersion = 11;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteInt32Field(FieldScreenCount, _screenCount);
            writer.WriteSingleField(FieldLogicalDpiX, _logicalDpiX);
            writer.WriteSingleField(FieldLogicalDpiY, _logicalDpiY);
            writer.WriteRectangleField(FieldPrimaryScreenBounds, _primaryScreenBounds);
            writer.WriteLongField(FieldMeasurementDevice, (long)_measurementDevice);
            writer.WriteStringField(FieldMeasurementPrinterName, _measurementPrinterName);
            writer.WriteSingleField(FieldMeasurementDpi, _measurementDpi);
            writer.WriteStringField(FieldDocumentFormatVersion, _documentFormatVersion);
            writer.WriteStringField(FieldAssemblyVersion, _assemblyVersion);
            writer.WriteStringField(FieldCulture, _culture);
            writer.WriteStringField(FieldOSVersion, _osVersion);
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldScreenCount: _screenCount = reader.ReadInt32(); break;
                    case FieldLogicalDpiX: _logicalDpiX = reader.ReadSingle(); break;
                    case FieldLogicalDpiY: _logicalDpiY = reader.ReadSingle(); break;
                    case FieldPrimaryScreenBounds: _primaryScreenBounds = reader.ReadRectangle(); break;
                    case FieldMeasurementDevice: _measurementDevice = (MeasurementDeviceEnum)reader.ReadLongValue(); break;
                    case FieldMeasurementPrinterName: _measurementPrinterName = reader.ReadString(); break;
                    case FieldMeasurementDpi: _measurementDpi = reader.ReadSingle(); break;
                    case FieldDocumentFormatVersion: _documentFormatVersion = reader.ReadString(); break;
                    case FieldAssemblyVersion: _assemblyVersion = reader.ReadString(); break;
                    case FieldCulture: _culture = reader.ReadString(); break;
                    case FieldOSVersion: _osVersion = reader.ReadString(); break;
                    default: throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of the system information.");
                }
            }
            // the document's first field: from here on the reading knows the format version the file was written with
            if (!string.IsNullOrEmpty(_documentFormatVersion) && !string.IsNullOrEmpty(_assemblyVersion))
                reader.Context.FormatVersion = new C1FormatVersion(_documentFormatVersion, _assemblyVersion);
        }
    }

    public partial class PageNumberingChange : IC1NativeSerializable
    {
        private const int FieldMode = 1;
        private const int FieldValue = 2;

        /// <summary>For the reader: the mode and value are read into it.</summary>
        private PageNumberingChange()
        {
        }

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteLongField(FieldMode, (long)_mode);
            writer.WriteInt32Field(FieldValue, _value);
        }

        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldMode: _mode = (PageNumberingChangeModeEnum)reader.ReadLongValue(); break;
                    case FieldValue: _value = reader.ReadInt32(); break;
                    default: throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of a page numbering change.");
                }
            }
        }
    }

    public partial class ScriptingOptions : IC1NativeSerializable
    {
        private const int FieldLanguage = 1;
        private const int FieldExternalAssemblies = 2;
        private const int FieldNamespaces = 3;

        /// <summary>The language, and the assemblies and namespaces where they differ from the defaults.</summary>
        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteLongField(FieldLanguage, (long)_language);
            if (ShouldSerializeExternalAssemblies())
                writer.WriteStringArrayField(FieldExternalAssemblies, ToArray(_externalAssemblies));
            if (ShouldSerializeNamespaces())
                writer.WriteStringArrayField(FieldNamespaces, ToArray(_namespaces));
        }

        /// <summary>Back to the defaults, then what was saved over them.</summary>
        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            Reset();
            while (reader.NextProp())
            {
                switch (reader.PropId)
                {
                    case FieldLanguage:
                        _language = (ScriptLanguageEnum)reader.ReadLongValue();
                        break;
                    case FieldExternalAssemblies:
                        _externalAssemblies.Clear();
                        _externalAssemblies.AddRange(reader.ReadStringArray() ?? new string[0]);
                        break;
                    case FieldNamespaces:
                        _namespaces.Clear();
                        _namespaces.AddRange(reader.ReadStringArray() ?? new string[0]);
                        break;
                    default: throw new System.IO.InvalidDataException("Unknown field " + reader.PropId + " of the scripting options.");
                }
            }
        }

        private static string[] ToArray(System.Collections.Specialized.StringCollection strings)
        {
            string[] result = new string[strings.Count];
            strings.CopyTo(result, 0);
            return result;
        }
    }
}

/*
 * Serializes an object to an XML string with XmlSerializer, rejecting null input and types that
 * pass neither serializability check.
 */
using C1.Web.Api.Localization;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Web.Api
{
    internal static class ObjectSerializer
    {
        public static string ToXml(this object source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source), Resources.SourceCannotNull);
            }
            // XmlSerializer does not itself require [Serializable]. This gate accepts only types
            // with that flag or those implementing IXmlSerializable.
            if (!IsSerializable(source))
            {
                throw new InvalidOperationException(nameof(source), new Exception(Resources.SourceNotSerializable));
            }
            // Leaving out the declaration means the output is only the root element. That lets the
            // string be read straight back, as ToHtml does.
            XmlWriterSettings settings = new XmlWriterSettings() { OmitXmlDeclaration = true };
            XmlSerializer serializer = new XmlSerializer(source.GetType());
            using (StringWriter sw = new StringWriter())
            using (XmlWriter writer = XmlWriter.Create(sw, settings))
            {
                serializer.Serialize(writer, source);
                return sw.ToString();
            }

        }


        static bool IsSerializable(object source)
        {
            return source.GetType().IsSerializable || source is IXmlSerializable;
        }
    }
}

using System;
using C1.JsonNet;

namespace C1.Web.Mvc.Serialization
{
    // Converters that the controls' members name and no part holds, written from their callers.

    /// <summary>
    /// Writes a cell or row template: an element id (isId) or the template's HTML, both of which the client takes
    /// as text.
    /// </summary>
    internal sealed class TemplateConverter : JsonConverter
    {
        public TemplateConverter()
            : this(false)
        {
        }

        public TemplateConverter(bool isId)
        {
            IsId = isId;
        }

        public bool IsId { get; private set; }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            writer.WriteValue(value as string);
        }

        protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
        {
            return reader.Current as string;
        }
    }

    /// <summary>
    /// Writes a reference to a client service (a collection view, a layout): the service registered under an id
    /// given as text, or a service given as an object, registered with its client class and options.
    /// </summary>
    internal sealed class ServiceConverter : JsonConverter
    {
        protected override void WriteJson(JsonWriter writer, object value)
        {
            var id = value as string;
            if (id != null)
            {
                writer.WriteRawValue(Service.GetClientServiceExpression(id));
                return;
            }
            var service = value as Service;
            if (service == null)
            {
                writer.WriteValue(null);
                return;
            }
            writer.WriteRawValue(Service.GetClientServiceExpression(service.Id, service.ClientComponent, service.SerializeOptions()));
        }
    }

    /// <summary>
    /// Writes a time of day bound (InputTime's Min and Max, InputDateTime's TimeMin and TimeMax) as the date and
    /// time that holds it.
    /// </summary>
    internal sealed class TimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            writer.WriteValue(value, false);
        }

        protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
        {
            var text = reader.Current as string;
            DateTime time;
            return text != null && DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.RoundtripKind, out time) ? time : existedValue;
        }
    }

    /// <summary>
    /// Writes and reads the items of a batch edit under their members' own (Pascal-case) names, as the server's
    /// model classes name them.
    /// </summary>
    internal sealed class PascalCaseJsonConverter : JsonConverter
    {
        protected override void WriteJson(JsonWriter writer, object value)
        {
            writer.WriteRawValue(JsonHelper.SerializeObject(value, new JsonSetting
            {
                IsPropertyNameCamel = false,
                IsJavascriptFormat = writer.JsonSetting != null && writer.JsonSetting.IsJavascriptFormat
            }));
        }

        protected override object ReadJson(JsonReader reader, Type objectType, object existedValue)
        {
            if (reader.Current == null)
            {
                return existedValue;
            }
            // the value read is in its parsed form (lists and tables): read again as the member's type
            return JsonHelper.DeserializeObject(JsonHelper.SerializeObject(reader.Current), objectType);
        }
    }

    /// <summary>
    /// Writes a control's item source given as a plain collection (TreeView's Source) as the array of its items.
    /// </summary>
    internal sealed class ItemsSourceConverter : JsonConverter
    {
        protected override void WriteJson(JsonWriter writer, object value)
        {
            writer.WriteValue(value, false);
        }
    }
}

// Written from its callers (the Fibonacci arcs' and fans' Start and End): writes a DataPoint as the client's point
// object, {x, y}, each coordinate by the writer's own rules (a date as a date).
using System;
using C1.JsonNet;

namespace C1.Web.Mvc.Finance
{
    internal class DataPointConvert : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(DataPoint).IsAssignableFrom(objectType);
        }

        protected override void WriteJson(JsonWriter writer, object value)
        {
            var point = value as DataPoint;
            if (point == null)
            {
                writer.WriteValue(null);
                return;
            }
            writer.StartObjectScope(point);
            writer.WriteName("X");
            writer.WriteValue(point.X);
            writer.WriteName("Y");
            writer.WriteValue(point.Y);
            writer.EndScope();
        }
    }
}

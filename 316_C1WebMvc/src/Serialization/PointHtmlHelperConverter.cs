/*
 * Writes a System.Drawing.Point as its coordinates separated by a comma and space, so a point at
 * 3, 4 is written as "3, 4"; any other value throws NotSupportedException.
 */
using System;

namespace C1.Web.Mvc.Serialization
{
    internal class PointHtmlHelperConverter : BaseConverter
    {
        protected internal override bool CanConvert(Type objectType, IContext context)
        {
            return objectType == typeof(System.Drawing.Point);
        }

        protected override void Write(BaseWriter writer, object value, IContext context)
        {
            if (value is System.Drawing.Point)
            {
                var point = (System.Drawing.Point)value;
                writer.WriteText(string.Format("{0}, {1}", point.X, point.Y));
            }
            else
            {
                throw new NotSupportedException();
            }

        }
    }
}

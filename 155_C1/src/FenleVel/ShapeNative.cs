// In no part: a shape's geometry in the binary form (019's NativeWriter/NativeReader), written from what a shape's
// layout reads (015's RenderRectangle keeps its size in its RectangleProps, not in the object's width and height)
// and from what the C1d form keeps: a rectangle's (and a rounded rectangle's) X, Y, width and height.
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    public abstract partial class RenderShapeBase
    {
        private const int FieldShapeX = 1101;
        private const int FieldShapeY = 1102;
        private const int FieldShapeWidth = 1103;
        private const int FieldShapeHeight = 1104;

        internal override void NS_Serialize(NativeWriter writer)
        {
            base.NS_Serialize(writer);
            RectangleProps rect = Shape as RectangleProps;
            if (rect == null)
                return;
            writer.WriteStringField(FieldShapeX, rect.X.ToString());
            writer.WriteStringField(FieldShapeY, rect.Y.ToString());
            writer.WriteStringField(FieldShapeWidth, rect.Width.ToString());
            writer.WriteStringField(FieldShapeHeight, rect.Height.ToString());
        }

        internal override void NS_DeserializeProp(NativeReader reader)
        {
            RectangleProps rect = Shape as RectangleProps;
            switch (reader.PropId)
            {
                case FieldShapeX: rect.X = new Unit(reader.ReadString()); break;
                case FieldShapeY: rect.Y = new Unit(reader.ReadString()); break;
                case FieldShapeWidth: rect.Width = new Unit(reader.ReadString()); break;
                case FieldShapeHeight: rect.Height = new Unit(reader.ReadString()); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }
    }
}

// In no part: a render object's own properties in 019's binary form (NativeWriter/NativeReader), the base 519's
// render objects (RenderArea, RenderImage, RenderGraphics, the input controls ...) override and call, written from
// them beside the C1WriterBase form 155's objects use: the same field ids and defaults; 019's reader gives the
// current field's id as its FormatVersion, as 019's document reads it. The object is an IC1NativeSerializable
// (the body's and the page layouts' lists write their objects with their types): its size, position, style and
// children as the C1d form keeps them (ids below the derived classes' 1000 and up).
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    public abstract partial class RenderObject : IC1NativeSerializable
    {
        private const int FieldWidth = 5;
        private const int FieldHeight = 6;
        private const int FieldX = 7;
        private const int FieldY = 8;
        private const int FieldStyle = 9;
        private const int FieldChildren = 10;
        private const int FieldStacking = 11;
        private const int FieldVisibility = 12;
        private const int FieldZOrder = 13;
        private const int FieldBreakBefore = 14;
        private const int FieldBreakAfter = 15;

        void IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            NS_Serialize(writer);
        }

        /// <summary>An object read belongs to the document being read (519's page layout hands a header read back
        /// the object's own document once the slot's setter has taken it).</summary>
        void IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            if (_document == null)
                _document = reader.Context.TalleRen;
            while (reader.NextProp())
                NS_DeserializeProp(reader);
        }

        /// <summary>Whether the children are written as the object's list (a table writes its cells' objects
        /// with its cells instead).</summary>
        internal virtual bool NS_WritesChildren
        {
            get { return true; }
        }

        /// <summary>Writes the object's properties in 019's binary form.</summary>
        internal virtual void NS_Serialize(NativeWriter writer)
        {
            writer.WriteStringIfNotEmpty(FieldName, _name);
            writer.WriteInt32IfChanged(FieldFlags, _flags, GetDefaultFlags());
            writer.WriteLongIfChanged(FieldSplitHorz, (long)_splitHorzBehavior, (long)GetDefaultSplitHorzBehavior());
            writer.WriteLongIfChanged(FieldSplitVert, (long)_splitVertBehavior, (long)GetDefaultSplitVertBehavior());
            writer.Write(FieldWidth, _width, GetDefaultWidth());
            writer.Write(FieldHeight, _height, GetDefaultHeight());
            writer.Write(FieldX, _x, Unit.Auto);
            writer.Write(FieldY, _y, Unit.Auto);
            writer.WriteStyleIfSerializable(FieldStyle, _style);
            if (HasChildren && NS_WritesChildren)
                writer.WriteObjectListField(FieldChildren, _children, ListSerializer.Instance, false);
            writer.WriteLongIfChanged(FieldStacking, (long)_stacking, (long)StackingRulesEnum.BlockTopToBottom);
            writer.WriteLongIfChanged(FieldVisibility, (long)_visibility, (long)VisibilityEnum.Visible);
            writer.WriteInt32IfChanged(FieldZOrder, _zOrder, 0);
            writer.WriteLongIfChanged(FieldBreakBefore, (long)_breakBefore, 0L);
            writer.WriteLongIfChanged(FieldBreakAfter, (long)_breakAfter, 0L);
        }

        /// <summary>Reads the property the reader stands on; an id the object does not know is skipped by the
        /// reader.</summary>
        internal virtual void NS_DeserializeProp(NativeReader reader)
        {
            switch (reader.FormatVersion)
            {
                case FieldName:
                    _name = reader.ReadString();
                    break;
                case FieldFlags:
                    _flags = reader.ReadInt32();
                    break;
                case FieldSplitHorz:
                    _splitHorzBehavior = (SplitBehaviorEnum)reader.ReadLongValue();
                    break;
                case FieldSplitVert:
                    _splitVertBehavior = (SplitBehaviorEnum)reader.ReadLongValue();
                    break;
                case FieldWidth:
                    reader.Read(ref _width);
                    break;
                case FieldHeight:
                    reader.Read(ref _height);
                    break;
                case FieldX:
                    reader.Read(ref _x);
                    break;
                case FieldY:
                    reader.Read(ref _y);
                    break;
                case FieldStyle:
                    reader.ReadStyle(Style);
                    break;
                case FieldChildren:
                    reader.ReadObjectWithContext(Children, ListSerializer.Instance, null);
                    break;
                case FieldStacking:
                    _stacking = (StackingRulesEnum)reader.ReadLongValue();
                    break;
                case FieldVisibility:
                    _visibility = (VisibilityEnum)reader.ReadLongValue();
                    break;
                case FieldZOrder:
                    _zOrder = reader.ReadInt32();
                    break;
                case FieldBreakBefore:
                    _breakBefore = (BreakEnum)reader.ReadLongValue();
                    break;
                case FieldBreakAfter:
                    _breakAfter = (BreakEnum)reader.ReadLongValue();
                    break;
            }
        }
    }
}

// In no part: a render object's own properties in 019's binary form (NativeWriter/NativeReader), the base 519's
// render objects (RenderArea, RenderImage, RenderGraphics, the input controls ...) override and call, written from
// them beside the C1WriterBase form 155's objects use: the same field ids and defaults; 019's reader gives the
// current field's id as its FormatVersion, as 019's document reads it.
namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        /// <summary>Writes the object's properties in 019's binary form.</summary>
        internal virtual void NS_Serialize(NativeWriter writer)
        {
            writer.WriteStringIfNotEmpty(FieldName, _name);
            writer.WriteInt32IfChanged(FieldFlags, _flags, GetDefaultFlags());
            writer.WriteLongIfChanged(FieldSplitHorz, (long)_splitHorzBehavior, (long)GetDefaultSplitHorzBehavior());
            writer.WriteLongIfChanged(FieldSplitVert, (long)_splitVertBehavior, (long)GetDefaultSplitVertBehavior());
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
            }
        }
    }
}

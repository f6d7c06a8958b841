/*
 * Carries Thickness values across the design-tools data pipe as a single string field named Text.
 * One shared ThicknessConverter turns each value into that string when writing and parses it back
 * when reading.
 */
using C1.Framework;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe.Serialization;
using System.Reflection;

namespace C1.Win.Design.Protocol.Serialization.Values
{
    [ExportValueSerializerAttribute]
    internal class ThicknessValueSerializer : ValueSerializer<Thickness>
    {
        private static readonly ThicknessConverter _converter = new ThicknessConverter();

        [Obfuscation(Exclude = true)]
        private const string Text = "Text";
        protected override Thickness Deserialize(IDataPipeReader reader)
        {
            return reader.ReadObject(r =>
            {
                var text = r.ReadString(Text);
                // The reader must use the same field name the writer used, or the round trip
                // breaks.
                return (Thickness)_converter.ConvertFromInvariantString(text);
            });
        }

        protected override void Serialize(Thickness value, IDataPipeWriter writer)
        {
            writer.WriteObject(value, (w, v) =>
            {
                // Invariant formatting keeps the text the same whatever the current culture is on
                // either side of the pipe.
                var text = _converter.ConvertToInvariantString(v);
                w.Write(Text, text);
            });
        }
    }
}

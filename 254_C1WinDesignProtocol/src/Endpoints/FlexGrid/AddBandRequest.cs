/*
 * Carries the arguments of an add-band call: the current band array, the new band's name and
 * caption, and optional parent and child objects. It converts all of these to and from the data
 * pipe.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class AddBandRequest : Request
    {
        public object[] Bands { get; private set; }
        public string Name { get; private set; }
        public string Caption { get; private set; }
        public object Parent { get; private set; }
        public object Child { get; private set; }

        public AddBandRequest() { }

        /// <summary>
        /// Bands, name and caption must be non-null, or ArgumentNullException is thrown; parent and
        /// child may stay null.
        /// </summary>
        public AddBandRequest(object[] bands, string name, string caption, object parent = null, object child = null)
        {
            Bands = bands ?? throw new ArgumentNullException(nameof(bands));
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
            Parent = parent;
            Child = child;
        }

        public AddBandRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Bands = reader.ReadArray("Bands", r => r.ReadObject());
            Name = reader.ReadString("Name");
            Caption = reader.ReadString("Caption");
            // Parent and Child pair with WriteObjectIfNotNull below, so a null value is not
            // written and comes back as null. Keep these keys identical to the ones in
            // WriteProperties.
            Parent = reader.ReadObjectOrNull("Parent");
            Child = reader.ReadObjectOrNull("Child");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteArray("Bands", Bands, (w, v) => w.WriteObject(v));
            writer.Write("Name", Name);
            writer.Write("Caption", Caption);
            writer.WriteObjectIfNotNull("Parent", Parent);
            writer.WriteObjectIfNotNull("Child", Child);
        }
    }
}

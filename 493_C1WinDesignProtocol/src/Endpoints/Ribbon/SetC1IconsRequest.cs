/*
 * Carries an icon set object and an array of icon objects, written as "IconSet" and then "Icons".
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class SetC1IconsRequest : Request
    {
        public object IconSet { get; private set; }

        public object[] Icons { get; private set; }

        public SetC1IconsRequest()
        {
        }

        public SetC1IconsRequest(object iconSet, object[] icons)
        {
            IconSet = iconSet ?? throw new ArgumentNullException(nameof(iconSet));
            Icons = icons ?? throw new ArgumentNullException(nameof(icons));
        }

        public SetC1IconsRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            IconSet = reader.ReadObject(nameof(IconSet));
            // Reads the array one element at a time with the untyped object reader, matching the
            // per-element WriteObject lambda in WriteProperties.
            Icons = reader.ReadArray(nameof(Icons), r => r.ReadObject());
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(IconSet), IconSet);
            // Each element is written on its own, so a three-icon array produces three object
            // entries under the "Icons" key.
            writer.WriteArray(nameof(Icons), Icons, (w, v) => w.WriteObject(v));
        }
    }
}

/*
 * Defines the request and response messages for the FlexGrid data endpoint. The request requires a
 * non-null instance, while the response's two values are both optional, so a reply can carry a
 * data source, a data member, both or neither.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class GetFlexGridDataRequest : Request
    {
        public object Instance { get; private set; }

        public GetFlexGridDataRequest() { }
        public GetFlexGridDataRequest(object instance)
        {
            this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public GetFlexGridDataRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject(nameof(Instance));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(Instance), Instance);
        }
    }

    public class GetFlexGridDataResponse : Response
    {
        public object DataSource { get; private set; }
        public string DataMember { get; private set; }

        public GetFlexGridDataResponse() { }
        /// <summary>
        /// Unlike the other responses in these endpoints, this constructor accepts null for either
        /// argument and stores it as given.
        /// </summary>
        public GetFlexGridDataResponse(object dataSource, string dataMember)
        {
            this.DataSource = dataSource;
            this.DataMember = dataMember;
        }

        public GetFlexGridDataResponse(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // Both values are optional on the wire: WriteProperties skips a null DataSource or
            // DataMember, and these reads turn a missing key back into null.
            DataSource = reader.ReadObjectOrNull(nameof(DataSource));
            DataMember = reader.ReadStringOrDefault(nameof(DataMember), null);
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObjectIfNotNull(nameof(DataSource), DataSource);
            writer.WriteIfNotDefault(nameof(DataMember), DataMember, null);
        }
    }
}

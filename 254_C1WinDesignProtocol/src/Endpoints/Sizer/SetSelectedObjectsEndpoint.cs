/*
 * Defines the request and empty response that pass a selection: an object instance, an IsRows flag
 * and an array of selected indexes. The request writes its fields under fixed keys and reads them
 * back under the same keys. The response carries no fields and is shared through Empty.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Sizer
{
    public class SetSelectedObjectsRequest : Request
    {
        public object Instance { get; private set; }

        public bool IsRows { get; private set; }

        /// <summary>
        /// Cannot be null when built through the constructor, but an empty array is accepted.
        /// </summary>
        public int[] SelectedIndexes { get; private set; }

        public SetSelectedObjectsRequest()
        { }

        public SetSelectedObjectsRequest(
            object instance,
            bool isRows,
            int[] selectedIndexes
        ) : base()
        {
            this.Instance = instance ?? throw new ArgumentNullException("instance");
            this.IsRows = isRows;
            this.SelectedIndexes = selectedIndexes ?? throw new ArgumentNullException("selectedIndexes");
        }

        public SetSelectedObjectsRequest(IDataPipeReader reader) : base(reader)
        { }
        protected override void ReadProperties(IDataPipeReader reader)
        {
            this.Instance = reader.ReadObject("Instance");
            this.IsRows = reader.ReadBooleanOrFalse("IsRows");
            // ReadArray calls ReadInt32 for each entry, matching the w.Write(v) lambda in
            // WriteProperties, so for example {2, 5} goes out as two Int32 values under
            // SelectedIndexes and reads back in the same order.
            this.SelectedIndexes = reader.ReadArray("SelectedIndexes", r => r.ReadInt32());
        }
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", this.Instance);
            // A false IsRows is left off the pipe and read back as false.
            writer.WriteIfNotFalse("IsRows", this.IsRows);
            writer.WriteArray("SelectedIndexes", this.SelectedIndexes, (w, v) => w.Write(v));
        }
    }
    public class SetSelectedObjectsResponse : Response
    {
        /// <summary>
        /// Private constructor; Empty is the only instance made outside the pipe.
        /// </summary>
        private SetSelectedObjectsResponse() { }
        public SetSelectedObjectsResponse(IDataPipeReader reader) : base(reader) { }
        protected override void ReadProperties(IDataPipeReader reader) { }
        protected override void WriteProperties(IDataPipeWriter writer) { }

        public static SetSelectedObjectsResponse Empty { get; } = new SetSelectedObjectsResponse();
    }
}

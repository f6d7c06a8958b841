/*
 * Carries one object, Instance, as the payload of the collection editor view model call,
 * serialised under the key "Instance".
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class CollectionEditorViewModelRequest : Request
    {
        public CollectionEditorViewModelRequest()
        {
        }

        public CollectionEditorViewModelRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Rebuilds a received request; the reader is handed to the base Request, and the
        /// ReadProperties override below fills Instance.
        /// </summary>
        public CollectionEditorViewModelRequest(IDataPipeReader reader) : base(reader)
        {
        }

        public object Instance { get; private set; }

        /// <summary>
        /// The key must match the one WriteProperties uses, or the two sides disagree about the
        /// payload.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
        }
    }
}

/*
 * Wraps a single object, Instance, as the request payload for the QAT items holder call, under the
 * key "Instance".
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class GetQatItemsHolderRequest : Request
    {
        public GetQatItemsHolderRequest()
        {
        }

        public GetQatItemsHolderRequest(object instance)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Reconstructs a received request; the base Request takes the reader and ReadProperties
        /// restores Instance.
        /// </summary>
        public GetQatItemsHolderRequest(IDataPipeReader reader) : base(reader)
        {
        }

        public object Instance { get; private set; }

        /// <summary>
        /// Must use the same key as WriteProperties for Instance to survive the trip.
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

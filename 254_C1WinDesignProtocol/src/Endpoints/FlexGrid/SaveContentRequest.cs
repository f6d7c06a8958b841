/*
 * Describes a content save: the source instance, a target file path and an integer options value.
 * They are serialized under "Instance", "FilePath" and "Options", the same layout
 * LoadContentRequest uses.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    public class SaveContentRequest : Request
    {
        public object Instance { get; private set; }
        public string FilePath { get; private set; }
        /// <summary>
        /// Options is an opaque integer, and nothing in this class interprets it.
        /// </summary>
        public int Options { get; private set; }

        public SaveContentRequest() { }

        /// <summary>
        /// Instance and filePath must not be null. An empty filePath string is not rejected.
        /// </summary>
        public SaveContentRequest(object instance, string filePath, int options)
        {
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            Options = options;
        }

        public SaveContentRequest(IDataPipeReader reader) : base(reader) { }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            Instance = reader.ReadObject("Instance");
            FilePath = reader.ReadString("FilePath");
            // Options uses the OrDefault read to pair with WriteIfNotDefault, so a value of 0
            // round-trips as 0 even when it may not be written.
            Options = reader.ReadInt32OrDefault("Options");
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject("Instance", Instance);
            writer.Write("FilePath", FilePath);
            writer.WriteIfNotDefault("Options", Options);
        }
    }
}

using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Themes
{
    /// <summary>
    /// Request containing the properties of the GetThemeNamesRequest
    /// </summary>
    public class GetThemeNamesRequest : Request
    {
        /// <summary>
        /// The object instance.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetThemeNamesRequest"/> class.
        /// </summary>
        public GetThemeNamesRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetThemeNamesRequest"/> class.
        /// </summary>
        public GetThemeNamesRequest(
            object instance)
        {
            // Null is rejected because the reader expects an Instance entry and calls ReadObject,
            // not ReadObjectOrNull.
            this.Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetThemeNamesRequest"/> class.
        /// </summary>
        public GetThemeNamesRequest(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // Fields must be read under the same names and in the same order that WriteProperties
            // writes them.
            this.Instance = reader.ReadObject("Instance");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // Always written, even when the parameterless constructor left it null, so the reader
            // always finds an entry.
            writer.WriteObject("Instance", this.Instance);
        }
    }
}

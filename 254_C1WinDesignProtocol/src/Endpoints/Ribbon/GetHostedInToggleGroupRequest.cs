/*
 * Request that carries one IComponent, ToggleButton. It is null-checked in the typed constructor
 * and serialized with the component-specific Write and ReadComponent calls rather than the object
 * ones.
 */
using System;
using System.ComponentModel;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    public class GetHostedInToggleGroupRequest : Request
    {
        public IComponent ToggleButton { get; private set; }

        /// <summary>
        /// Leaves ToggleButton null, without the check the typed constructor applies.
        /// </summary>
        public GetHostedInToggleGroupRequest() {}

        public GetHostedInToggleGroupRequest(IComponent toggleButton)
        {
            ToggleButton = toggleButton ?? throw new ArgumentNullException(nameof(toggleButton));
        }

        public GetHostedInToggleGroupRequest(IDataPipeReader reader) : base(reader) {}

        protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key is "ToggleButton", taken from nameof, which is the same string Write uses
            // below.
            ToggleButton = reader.ReadComponent(nameof(ToggleButton));
        }

        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(ToggleButton), ToggleButton);
        }
    }
}

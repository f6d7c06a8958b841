namespace C1.Win.Design.Protocol.Endpoints.Common
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

    /// <summary>
    /// Represent control host designer form load type information.
    /// </summary>
    public class ControlHostTypeInfo : IDataPipeObject
    {
        /// <summary>
        /// Gets or sets Load form type resolution service.
        /// </summary>
        public bool HasTypeResolutionService { get; set; }

        /// <summary>
        /// Gets or sets whether load form type is resolved.
        /// </summary>
        public bool HasType { get; set; }

        /// <summary>
        /// Gets or sets whether load form ControlHost class.
        /// </summary>
        public bool IsSubClass { get; set; }

        /// <summary>
        /// Gets or sets whether load form ControlHost class can create instance.
        /// </summary>
        public bool CanCreateInstance { get; set; }


        /// <inheritdoc/>
        public void ReadProperties(IDataPipeReader reader)
        {
            // All four flags are always written, so the plain reads here need no fallback.
            HasTypeResolutionService = reader.ReadBoolean(nameof(HasTypeResolutionService));
            HasType = reader.ReadBoolean(nameof(HasType));
            IsSubClass = reader.ReadBoolean(nameof(IsSubClass));
            CanCreateInstance = reader.ReadBoolean(nameof(CanCreateInstance));
        }

        /// <inheritdoc/>
        public void WriteProperties(IDataPipeWriter writer)
        {
            // Order and keys mirror ReadProperties; both sides must change together.
            writer.Write(nameof(HasTypeResolutionService), HasTypeResolutionService);
            writer.Write(nameof(HasType), HasType);
            writer.Write(nameof(IsSubClass), IsSubClass);
            writer.Write(nameof(CanCreateInstance), CanCreateInstance);
        }
    }
}

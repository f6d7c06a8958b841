/*
 * Holds four boolean flags and sends them over the data pipe, each under its own nameof key. Every
 * flag is written even when false and is read back with ReadBoolean, which takes no default, so
 * all four keys must be present in the message; this differs from the omit-if-default pattern used
 * by other messages here.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class ControlHostTypeInfo : IDataPipeObject
    {
        public bool HasTypeResolutionService { get; set; }
        public bool HasType { get; set; }
        public bool IsSubClass { get; set; }
        public bool CanCreateInstance { get; set; }

        public void ReadProperties(IDataPipeReader reader)
        {
            HasTypeResolutionService = reader.ReadBoolean(nameof(HasTypeResolutionService));
            HasType = reader.ReadBoolean(nameof(HasType));
            IsSubClass = reader.ReadBoolean(nameof(IsSubClass));
            CanCreateInstance = reader.ReadBoolean(nameof(CanCreateInstance));
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(HasTypeResolutionService), HasTypeResolutionService);
            writer.Write(nameof(HasType), HasType);
            writer.Write(nameof(IsSubClass), IsSubClass);
            writer.Write(nameof(CanCreateInstance), CanCreateInstance);
        }
    }
}

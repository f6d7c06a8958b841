/*
 * Carries the arguments of an add-new-item call across the design-time data pipe: a type name, a
 * host class name and an object instance. Callers use the three-argument constructor, which
 * rejects null for each value. The reader constructor fills the same three properties from the
 * pipe through ReadProperties, without those null checks.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel
{
    public class AddNewItemRequest : Request
    {
        public string TypeName { get; private set; }

        public string HostClassName { get; private set; }

        public object Instance { get; private set; }

        /// <summary>
        /// Leaves all three properties null; the private setters mean only this class's other
        /// constructors or ReadProperties can set them.
        /// </summary>
        public AddNewItemRequest()
        {
        }

        public AddNewItemRequest(string typeName,
            string hostClassName,
            object instance)
        {
            TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
            HostClassName = hostClassName ?? throw new ArgumentNullException(nameof(hostClassName));
            Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

        public AddNewItemRequest(IDataPipeReader reader) : base(reader)
        {
        }

        protected override void ReadProperties(IDataPipeReader reader)
        {
            TypeName = reader.ReadString("TypeName");
            HostClassName = reader.ReadString("HostClassName");
            Instance = reader.ReadObject("Instance");
        }

        /// <summary>
        /// The key names here must match the ones ReadProperties reads. The instance goes through
        /// WriteObject rather than Write because it is an arbitrary object, not a string.
        /// </summary>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("TypeName", TypeName);
            writer.Write("HostClassName", HostClassName);
            writer.WriteObject("Instance", Instance);
        }
    }
}

/*
 * Request message carrying an object, a type name string and two flags, each serialized under a
 * fixed key.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Composition;

namespace C1.Win.Design.Protocol.Endpoints.InputPanel 
{
	public class CreateItemRequest : Request
	{
		public CreateItemRequest()
		{
		}

		/// <summary>
		/// Instance and TypeName must be non-null, although an empty TypeName passes; the two flags
		/// take any value.
		/// </summary>
		public CreateItemRequest(object instance, string typeName, bool useCtor, bool useClassName)
		{
			Instance = instance ?? throw new System.ArgumentNullException(nameof(instance));
            TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
            UseCtor = useCtor;
            UseClassName = useClassName;
		}

		public CreateItemRequest(IDataPipeReader reader)
			: base(reader)
		{
		}

		public object Instance { get; private set; }
        public string TypeName { get; private set; }
        public bool UseCtor { get; private set; }
        public bool UseClassName { get; private set; }

		protected override void ReadProperties(IDataPipeReader reader)
		{
			Instance = reader.ReadObject("Instance");
			TypeName = reader.ReadString("TypeName");
			// A missing flag reads back as false, which matches the writer leaving out false
			// values: UseCtor = false goes out with no key and still returns as false.
			UseCtor = reader.ReadBooleanOrFalse("UseCtor");
			UseClassName = reader.ReadBooleanOrFalse("UseClassName");
		}

		protected override void WriteProperties(IDataPipeWriter writer)
		{
			writer.WriteObject("Instance", Instance);
			writer.Write("TypeName", TypeName);
			writer.WriteIfNotFalse("UseCtor", UseCtor);
			writer.WriteIfNotFalse("UseClassName", UseClassName);
		}
	}
}

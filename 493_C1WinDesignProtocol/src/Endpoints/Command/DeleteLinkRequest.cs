using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    ///<summary>
    ///Request message for the Command/DeleteLink endpoint.
    ///</summary>
    public class DeleteLinkRequest : Request
    {
        ///<summary>
        ///Instance
        ///</summary>
        public object Instance { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public DeleteLinkRequest()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public DeleteLinkRequest(object instance)
        {
            // The instance is required. ReadProperties and WriteProperties use the non-null
            // ReadObject and WriteObject pair, which has no absent-value form.
            this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for request handling.
		///</summary>
		public DeleteLinkRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key comes from nameof, so a rename on one side only breaks the exchange. It must
            // match the key in WriteProperties.
            this.Instance = reader.ReadObject(nameof(this.Instance));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            // The field is always written, unlike the optional fields in other messages. The
            // reader therefore expects it to be present.
            writer.WriteObject(nameof(this.Instance), this.Instance);
        }
    }
}

using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    ///<summary>
    ///Request message for the Command/GetImageFromResource endpoint.
    ///</summary>
    public class GetImageFromResourceRequest : Request
    {
        ///<summary>
        ///Name of image
        ///</summary>
        public string ImageName { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetImageFromResourceRequest()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetImageFromResourceRequest(string imageName)
        {
            // Null is rejected here so that a sender never builds a request without a name. The
            // pipe-reading constructor skips this check and takes whatever the reader yields.
            this.ImageName = imageName ?? throw new ArgumentNullException(nameof(imageName));
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for request handling.
		///</summary>
		public GetImageFromResourceRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            // The key is produced by nameof, so renaming the property changes the key on the wire.
            // Both processes must use the same name, and WriteProperties must use the same key.
            this.ImageName = reader.ReadString(nameof(this.ImageName));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            // This must be written under the same key that ReadProperties reads. Otherwise the
            // receiving side cannot find the value.
            writer.Write(nameof(this.ImageName), this.ImageName);
        }
    }
}

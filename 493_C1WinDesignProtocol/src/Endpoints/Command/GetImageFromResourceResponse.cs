using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    ///<summary>
    ///Response message for the Command/GetImageFromResource endpoint.
    ///</summary>
    public class GetImageFromResourceResponse : Response
    {
        ///<summary>
        ///Image
        ///</summary>
        public object Image { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetImageFromResourceResponse()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetImageFromResourceResponse(object image)
        {
            // Null is accepted here. A null image means the lookup found nothing, and it travels
            // as an absent field.
            this.Image = image;
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for response handling.
		///</summary>
		public GetImageFromResourceResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            // This reader tolerates a missing key and yields null. That matches the writer below,
            // which omits the field when the image is null.
            this.Image = reader.ReadObjectOrNull(nameof(this.Image));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Nothing is written for a null image. The reader above then restores null, so null
            // survives the round trip.
            writer.WriteObjectIfNotNull(nameof(this.Image), this.Image);
        }
    }
}

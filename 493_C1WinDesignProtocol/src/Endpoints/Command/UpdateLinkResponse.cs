using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    ///<summary>
    ///Response message for the Command/UpdateLink endpoint.
    ///</summary>
    public class UpdateLinkResponse : Response
    {
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		private UpdateLinkResponse()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class from data pipe for response handling.
		///</summary>
		public UpdateLinkResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader) { }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer) { }


        ///<summary>
        ///An empty instance of the class.
        ///</summary>
        public static UpdateLinkResponse Empty { get; } = new UpdateLinkResponse();
    }
}

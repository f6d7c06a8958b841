using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    ///<summary>
    ///Response message for the TrueDBGrid/LoadLayout endpoint.
    ///</summary>
    public class LoadLayoutResponse : Response
    {
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		private LoadLayoutResponse()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class from data pipe for response handling.
		///</summary>
		public LoadLayoutResponse(IDataPipeReader reader)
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
        public static LoadLayoutResponse Empty { get; } = new LoadLayoutResponse();
    }
}

using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    ///<summary>
    ///Request message for the Calendar/GetCalendarTypes endpoint.
    ///</summary>
    public class GetCalendarTypesRequest : Request
    {
        ///<summary>
        ///Component
        ///</summary>
        public object Component { get; private set; }
        ///<summary>
        ///Value
        ///</summary>
        public object Value { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetCalendarTypesRequest()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetCalendarTypesRequest(object component, object value)
        {
            // Both values are required because each is written with WriteObject, which has no
            // absent form.
            this.Component = component ?? throw new ArgumentNullException(nameof(component));
            this.Value = value ?? throw new ArgumentNullException(nameof(value));
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for request handling.
		///</summary>
		public GetCalendarTypesRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            this.Component = reader.ReadObject(nameof(this.Component));
            // This reads under the same key that WriteProperties writes, and expects the key to be
            // present.
            this.Value = reader.ReadObject(nameof(this.Value));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(this.Component), this.Component);
            writer.WriteObject(nameof(this.Value), this.Value);
        }
    }
}

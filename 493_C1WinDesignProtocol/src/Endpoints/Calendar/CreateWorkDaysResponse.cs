using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    ///<summary>
    ///Response message for the Calendar/CreateWorkDays endpoint.
    ///</summary>
    public class CreateWorkDaysResponse : Response
    {
        ///<summary>
        ///Value
        ///</summary>
        public object Value { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public CreateWorkDaysResponse()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public CreateWorkDaysResponse(object value)
        {
            // The value is required because WriteProperties uses WriteObject, which has no absent
            // form.
            this.Value = value ?? throw new ArgumentNullException(nameof(value));
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for response handling.
		///</summary>
		public CreateWorkDaysResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            // This must use the same key as WriteProperties. The field is always present, so the
            // strict read is used.
            this.Value = reader.ReadObject(nameof(this.Value));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(this.Value), this.Value);
        }
    }
}

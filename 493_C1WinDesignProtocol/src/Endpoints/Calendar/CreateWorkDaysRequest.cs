using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    ///<summary>
    ///Request message for the Calendar/CreateWorkDays endpoint.
    ///</summary>
    public class CreateWorkDaysRequest : Request
    {
        ///<summary>
        ///Component
        ///</summary>
        public object Component { get; private set; }

        ///<summary>
        ///CheckedIndices
        ///</summary>
        public int[] CheckedIndices { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public CreateWorkDaysRequest()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public CreateWorkDaysRequest(object component, int[] checkedIndices)
        {
            this.Component = component ?? throw new ArgumentNullException(nameof(component));
            // Null is rejected, but an empty array is allowed. Duplicate or out-of-range indices
            // are not checked in this class.
            this.CheckedIndices = checkedIndices ?? throw new ArgumentNullException(nameof(checkedIndices));
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for request handling.
		///</summary>
		public CreateWorkDaysRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            this.Component = reader.ReadObject(nameof(this.Component));
            // Each element is read without a key, which mirrors the keyless writes in
            // WriteProperties. Element order is kept, so [1, 3] arrives as [1, 3].
            this.CheckedIndices = reader.ReadArray(nameof(this.CheckedIndices), r => r.ReadInt32(null));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(this.Component), this.Component);
            // Each element is written as a plain int with no per-item key. The array name is the
            // only key.
            writer.WriteArray(nameof(this.CheckedIndices), this.CheckedIndices, (w, v) => w.Write(v));
        }
    }
}

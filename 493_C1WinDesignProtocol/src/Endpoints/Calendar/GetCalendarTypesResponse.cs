using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Calendar
{
    ///<summary>
    ///Response message for the Calendar/GetCalendarTypes endpoint.
    ///</summary>
    public class GetCalendarTypesResponse : Response
    {
        ///<summary>
        ///SelectedIndex
        ///</summary>
        public int? SelectedIndex { get; private set; }

        ///<summary>
        ///Items
        ///</summary>
        public object[] Items { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetCalendarTypesResponse()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public GetCalendarTypesResponse(int? selectedIndex, object[] items)
        {
            this.SelectedIndex = selectedIndex;
            this.Items = items ?? throw new ArgumentNullException(nameof(items));
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for response handling.
		///</summary>
		public GetCalendarTypesResponse(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            // A missing key gives null. This pairs with the writer below, which omits a null
            // index.
            this.SelectedIndex = reader.ReadAsInt32OrDefault(nameof(this.SelectedIndex), null);
            // Items are read without per-item keys, matching the keyless WriteObject calls in
            // WriteProperties. Order is preserved.
            this.Items = reader.ReadArray(nameof(this.Items), r => r.ReadObject(null));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            // A null index is left out of the message, and the reader above restores it as null.
            writer.WriteIfNotDefault(nameof(this.SelectedIndex), this.SelectedIndex, null);
            writer.WriteArray(nameof(this.Items), this.Items, (w, v) => w.WriteObject(v));
        }
    }
}

using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.TrueDBGrid
{
    ///<summary>
    ///Request message for the TrueDBGrid/SaveLayout endpoint.
    ///</summary>
    public class SaveLayoutRequest : Request
    {
        ///<summary>
        ///Component
        ///</summary>
        public object Component { get; private set; }

        ///<summary>
        ///FileName
        ///</summary>
        public string FileName { get; private set; }

        ///<summary>
        ///DialogResult
        ///</summary>
        public DialogResult DialogResult { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public SaveLayoutRequest()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public SaveLayoutRequest(object component, string fileName, DialogResult dialogResult)
        {
            // The component and file name must not be null. The dialog result is a value type and
            // needs no check.
            this.Component = component ?? throw new ArgumentNullException(nameof(component));
            this.FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            // Any DialogResult value is kept as given, including None.
            this.DialogResult = dialogResult;
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for request handling.
		///</summary>
		public SaveLayoutRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            // Keys come from nameof and must match WriteProperties. Renaming a property changes
            // the wire format.
            this.Component = reader.ReadObject(nameof(this.Component));
            this.FileName = reader.ReadString(nameof(this.FileName));
            // The enum travels as an int. A missing key reads as 0, which is DialogResult.None, so
            // an omitted value comes back as None.
            this.DialogResult = (DialogResult)reader.ReadInt32OrDefault(nameof(this.DialogResult), 0);
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteObject(nameof(this.Component), this.Component);
            writer.Write(nameof(this.FileName), this.FileName);
            // Nothing is written when the value is 0, that is None. Any other value, such as
            // Cancel (2), is written as its int.
            writer.WriteIfNotDefault(nameof(this.DialogResult), (int)this.DialogResult, 0);
        }
    }
}

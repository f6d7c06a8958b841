using System;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Protocol.Endpoints.Command
{
    ///<summary>
    ///Request message for the Command/UpdateLink endpoint.
    ///</summary>
    public class UpdateLinkRequest : Request
    {
        ///<summary>
        ///Instance
        ///</summary>
        public object Instance { get; private set; }

        ///<summary>
        ///TypeName
        ///</summary>
        public string TypeName { get; private set; }

        ///<summary>
        ///Name
        ///</summary>
        public string Name { get; private set; }

        ///<summary>
        ///Text
        ///</summary>
        public string Text { get; private set; }

        ///<summary>
        ///Image
        ///</summary>
        public ImageData Image { get; private set; }

        ///<summary>
        ///IsNew
        ///</summary>
        public bool IsNew { get; private set; }

        ///<summary>
        ///ExistingCommand
        ///</summary>
        public object ExistingCommand { get; private set; }

		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public UpdateLinkRequest()
        {
        }
		
		///<summary>
		///Constructs a new instance of the class.
		///</summary>
		public UpdateLinkRequest(object instance, string typeName, string name, string text, ImageData image, bool isNew, object existingCommand)
        {
            // The first four values are required because each is written with a method that has no
            // "absent" form. Image, IsNew and ExistingCommand are optional.
            this.Instance = instance ?? throw new ArgumentNullException(nameof(instance));
            this.TypeName = typeName ?? throw new ArgumentNullException(nameof(typeName));
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            this.Text = text ?? throw new ArgumentNullException(nameof(text));
            // Image and ExistingCommand may be null. IsNew defaults to false, so none of the three
            // needs checking.
            this.Image = image;
            this.IsNew = isNew;
            this.ExistingCommand = existingCommand;
        }

		///<summary>
		///Constructs a new instance of the class from data pipe for request handling.
		///</summary>
		public UpdateLinkRequest(IDataPipeReader reader)
            : base(reader)
        {
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.ReadProperties(IDataPipeReader)"/> method.
		///</summary>
		protected override void ReadProperties(IDataPipeReader reader)
        {
            // The reads use the same keys as WriteProperties. Keys are looked up by name, so their
            // order here is not what pairs them.
            this.Instance = reader.ReadObject(nameof(this.Instance));
            this.TypeName = reader.ReadString(nameof(this.TypeName));
            this.Name = reader.ReadString(nameof(this.Name));
            this.Text = reader.ReadString(nameof(this.Text));
            // This yields null when the writer omitted the image because it was null.
            this.Image = reader.ReadDataPipeObjectOrNull<ImageData>(nameof(this.Image));
            // A missing key reads as false. This pairs with WriteIfNotFalse, which writes nothing
            // for false, so false round-trips without being sent.
            this.IsNew = reader.ReadBooleanOrFalse(nameof(this.IsNew));
            // A missing key gives null, matching WriteObjectIfNotNull below.
            this.ExistingCommand = reader.ReadObjectOrNull(nameof(this.ExistingCommand));
        }

		///<summary>
		///This method implements <see cref="DataPipeObject.WriteProperties(IDataPipeWriter)"/> method.
		///</summary>
		protected override void WriteProperties(IDataPipeWriter writer)
        {
            // Instance, TypeName, Name and Text are always written. The reader uses the strict
            // ReadObject and ReadString for them.
            writer.WriteObject(nameof(this.Instance), this.Instance);
            writer.Write(nameof(this.TypeName), this.TypeName);
            writer.Write(nameof(this.Name), this.Name);
            writer.Write(nameof(this.Text), this.Text);
            // The three optional fields are written only when they hold a non-default value. This
            // keeps the message small, and each relies on the matching "OrNull" or "OrFalse" read.
            writer.WriteDataPipeObjectIfNotNull(nameof(this.Image), this.Image);
            writer.WriteIfNotFalse(nameof(this.IsNew), this.IsNew);
            writer.WriteObjectIfNotNull(nameof(this.ExistingCommand), this.ExistingCommand);
        }
    }
}

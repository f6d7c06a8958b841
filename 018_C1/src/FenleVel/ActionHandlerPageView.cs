using System;
using C1.FenleVel.NativeSerialization;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents the action handler that turn on/off facing/continuous view.
	/// </summary>
	public class ActionHandlerPageView : ActionHandlerBase
	{
		#region Fields

		[XmlAttribute("Facing")]
		[DefaultValue(false)]
		bool _facing;
		[XmlAttribute("Continuous")]
		[DefaultValue(false)]
		bool _continuous;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
        /// <summary>
        /// These ids are written into the stream and matched again on read, so changing them would
        /// make saved documents lose these settings. With c_pidFirst at 1001, Facing is 1002 and
        /// Continuous is 1003.
        /// </summary>
        const int c_pidFacing = c_pidFirst + 1;
		const int c_pidContinuous = c_pidFirst + 2;

		#endregion //Fields

		#region Object Model

		internal ActionHandlerPageView()
		{

		}
		/// <summary>
		/// Initializes a new instance with the given view settings.
		/// </summary>
		public ActionHandlerPageView(bool facing,bool continuous)
			:this()
		{
			_facing = facing;
			_continuous = continuous;
		}
		#endregion Object Model

		#region Serialization

		/// <summary>
		/// Serializes this object to the given stream.
		/// </summary>
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
            writer.WriteBoolProp(c_pidFacing, _facing, false);
            writer.WriteBoolProp(c_pidContinuous, _continuous, false);
		}

        /// <summary>
        /// Deserializes the object's property value in serialized model.
        /// </summary>
        /// <param name="reader">The given serialization reader.</param>
        internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch(reader.PropId)
			{

                // A property missing from the stream leaves its field at its initial false.
                case c_pidFacing:
                    _facing = reader.ReadBool();
                    break;
                case c_pidContinuous:
                    _continuous = reader.ReadBool();
                    break;
                // Ids not handled here belong to the base class, which reads them itself.
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
		}
		#endregion Serialization

		#region Class Properties
		/// <summary>
		/// Gets or sets a value indicating whether facing pages are shown.
		/// </summary>
		public bool Facing
		{
			get { return _facing; }
			set
			{
				_facing = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether pages are shown continuously.
		/// </summary>
		public bool Continuous
		{
			get { return _continuous; }
			set
			{
				_continuous = value;
			}
		}
		#endregion Class Properties

	}
}

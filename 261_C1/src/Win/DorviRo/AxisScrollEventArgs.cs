namespace C1.Win.DorviRo
{
	#region AxisScrollEventArgs
	/// <summary>
	/// Provides data for the <see cref="C1.Win.DorviRo.DorviRo.Scroll"/> event.
	/// </summary>
	public class AxisScrollEventArgs
	{
		#region Fields

		private double _newValue;
		private double _oldValue;
		private System.Windows.Forms.ScrollOrientation _orientation;
		private System.Windows.Forms.ScrollEventType _type;
		private AxisIdEnum _axisId;
		#endregion
	
		#region Constructor

		/// <summary>
		/// Parameterless construction is blocked so every instance carries an axis id, which has no
		/// setter and cannot be supplied later.
		/// </summary>
		private AxisScrollEventArgs() 
		{
		}

		/// <summary>
		/// Initializes a new instance of the AxisScrollEventArgs class.
		/// </summary>
		/// <param name="id">The axis id of the axis caused scrolling.</param>
		public AxisScrollEventArgs(AxisIdEnum id) 
		{
			_axisId = id;
			_newValue = 0;
			_oldValue = 0;
			// These defaults only fill the fields; the shown code never changes them afterwards,
			// since only NewValue has a setter.
			_orientation = System.Windows.Forms.ScrollOrientation.HorizontalScroll;
			_type= System.Windows.Forms.ScrollEventType.First;
		}

		/// <summary>
		/// Initializes a new instance of the AxisScrollEventArgs class.
		/// </summary>
		/// <param name="id">The axis id of the axis caused scrolling.</param>
		/// <param name="type">An enumerated value of the <see cref="System.Windows.Forms.ScrollEventType"/> type.</param>
		/// <param name="oldValue">The old value of matched axis.</param>
		/// <param name="newValue">The new value of matched axis.</param>
		/// <param name="orientation">An enumerated value of the <see cref="System.Windows.Forms.ScrollOrientation"/> type.</param>
		public AxisScrollEventArgs(AxisIdEnum id, System.Windows.Forms.ScrollEventType type, double oldValue, double newValue, System.Windows.Forms.ScrollOrientation orientation) 
		{
			_axisId = id;
			// The arguments are stored unchecked; newValue may be lower than, equal to or higher
			// than oldValue, and nothing here compares them.
			_newValue = newValue;
			_oldValue = oldValue;
			_orientation = orientation;
			_type = type;
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// The OldValue of the matched axis.
		/// </summary>
		public double OldValue
		{
			get{  return _oldValue; }
		}
		
		/// <summary>
		/// The axis id of the axis cause scrolling.
		/// </summary>
		public AxisIdEnum AxisId
		{ 
			get{return _axisId; }
		}
		
		/// <summary>
		/// An enumerated value of the <see cref="System.Windows.Forms.ScrollOrientation"/> type.
		/// </summary>
		public System.Windows.Forms.ScrollOrientation ScrollOrientation
		{
			get { return _orientation; }
		}
		
		/// <summary>
		/// An enumerated value of the <see cref="System.Windows.Forms.ScrollEventType"/> type.
		/// </summary>
		public System.Windows.Forms.ScrollEventType ScrollEventType
		{
			get { return _type; }
		}

		/// <summary>
		/// the new value of matched axis.            
		/// </summary>
		public double NewValue
		{
			// NewValue is the only writable member, so a handler can replace the value the axis
			// scrolls to, while OldValue and the other details stay as they were when the event
			// was raised.
			get{return _newValue;}
			set{_newValue = value;}
		}
		#endregion
	}
	#endregion
}

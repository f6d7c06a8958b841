using System;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;

namespace C1.Shared.Design.C1Gauge
{
#if MEAS_UI
	#region ** Common Items

	/// <summary>
	/// CommonItem represents a C1Gauge CommonItem.
	/// </summary>
	internal abstract class CommonItem : ICloneable, IDisposable
	{
		private string _name = string.Empty;

		private IGaugeElementOwner _owner;

		#region Serialization

		// Sets settings.
		internal abstract void Load(XmlNode node);

		// Gets settings.
		internal abstract void Save(XmlWriter writer);

		#endregion

		#region ICloneable

		// Create new instance of particular Common Item specialization
		internal abstract CommonItem CreateInstance();
		// Copy owner-specific settings from another instance
		internal abstract void CopySettingsFrom(CommonItem cbi);

		// Creates cloned object
		object ICloneable.Clone()
		{
			CommonItem clone = CreateInstance();
			clone.CopySettingsFrom(this);
			return clone;
		}

		#endregion

		#region IDisposable
		// Frees all resources owned by this instance.
		internal virtual void Dispose()
		{
		}

		// Frees all resources owned by this instance.
		void IDisposable.Dispose()
		{
			Dispose();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Indicates owner of the item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get { return _owner; }
		}


		/// <summary>
		/// Gets or sets the name of the item.
		/// </summary>
		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			set
			{
				if (value == null) value = string.Empty;
				if (_name != value)
				{
					_name = value;
					Redraw();
				}
			}
		}

		// Gets/ sets a value indicating the owner of the current instance.
		internal IGaugeElementOwner OwnerInner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		// Forces repainting the gauge.
		internal void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		#endregion
	}
	#endregion
#endif
}

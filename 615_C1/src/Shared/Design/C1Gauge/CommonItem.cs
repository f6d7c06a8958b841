/*
 * Base for named gauge items that load from and save to XML and attach to an IGaugeElementOwner,
 * which receives their redraw requests. Cloning builds a blank object with CreateInstance and then
 * lets the subclass copy its settings into it.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	internal abstract class CommonItem : ICloneable, IDisposable
	{
		#region Fields

		private string _name = string.Empty;
		private IGaugeElementOwner _owner;

		#endregion

		#region Constructors

		protected CommonItem()
		{
		}

		#endregion

		#region Methods

		internal abstract void Load(XmlNode node);

		internal abstract void Save(XmlWriter writer);

		internal abstract CommonItem CreateInstance();

		internal abstract void CopySettingsFrom(CommonItem cbi);

		internal virtual void Dispose()
		{
		}

		object ICloneable.Clone()
		{
			// Order matters: the subclass creates an empty instance first, then fills it; the base
			// class copies neither name nor owner.
			CommonItem ret = CreateInstance();
			ret.CopySettingsFrom(this);
			return ret;
		}

		void IDisposable.Dispose()
		{
			Dispose();
		}

		#endregion

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object Owner
		{
			get { return _owner; }
		}

		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			set
			{
				// A null value is stored as an empty string, so Name is never null.
				if (value == null) value = string.Empty;
				if (_name != value)
				{
					_name = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Collections set this internal property when they take an item, and clear it when they
		/// release it.
		/// </summary>
		internal IGaugeElementOwner OwnerInner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		#endregion

		#region Utility methods

		internal void Redraw()
		{
			// Without an owner, a property change has nothing to redraw and is dropped.
			if (_owner != null)
			{
				_owner.Redraw(true);
			}
		}

		#endregion
	}
}

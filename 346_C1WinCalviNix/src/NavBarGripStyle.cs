/*
 * Describes the grip button, whose colors come from NavBarButtonStyle with the Grip state. It adds
 * its own height, which defaults to 9, and margins. ShouldSerialize and ResetStyle add these two
 * settings to the base color checks, and the constructor runs ResetStyle with events off.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A grip button.
	/// </summary>
	public class NavBarGripStyle : NavBarButtonStyle
	{
		private const int c_defaultGripHeight = 9;

		private Padding _gripMargin;
		private int _gripHeight = c_defaultGripHeight;

		public NavBarGripStyle(C1NavBar owner)
			: base(owner, NavBarBaseStyle.ButtonState.Grip)
		{
			// Events are off during this reset and are turned on afterwards whatever their earlier
			// value was.
			this.FireEvents = false;
			this.ResetStyle();
			this.FireEvents = true;
		}

		#region GripHeight Property

		/// <summary>
		/// Gets or sets the height for grip button.
		/// </summary>
		[DefaultValue(c_defaultGripHeight)]
		public int Height
		{
			get
			{
				return _gripHeight;
			}
			set
			{
				// There is no range check here, so any int is stored, including zero or a negative
				// value.
				if (!_gripHeight.Equals(value))
				{
					_gripHeight = value;
					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}

		#endregion

		#region Margins

		public Padding Margins
		{
			get
			{
				return _gripMargin;
			}
			set
			{
				if (!_gripMargin.Equals(value))
				{
					_gripMargin = value;
					this.Owner.RedrawControl(true);
					this.RaiseStyleChanged();
				}
			}
		}

		#region ShouldSerialize, Reset

		protected internal bool ShouldSerializeMargins()
		{
			return !_gripMargin.Equals(new Padding(0));
		}

		/// <summary>
		/// Resets the Margins property to default new Padding(0).
		/// </summary>
		internal void ResetMargins()
		{
			this.Margins = new Padding(0);
		}

		#endregion

		#endregion

		#region Overrides

		#region ShouldSerialize, ResetProps

		internal override bool ShouldSerialize()
		{
			return _gripHeight != c_defaultGripHeight
				|| this.ShouldSerializeMargins()
				|| base.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties.
		/// </summary>
		internal override void ResetStyle()
		{
			if (this.ShouldSerialize())
			{
				bool oldFireEvents = FireEvents;
				FireEvents = false;

				// Sets the height through the property, so a change redraws the owner; this class
				// has no separate ResetHeight.
				this.Height = c_defaultGripHeight;
				this.ResetMargins();

				// The base reset clears the five colors, doing its own FireEvents save and restore
				// inside this one.
				base.ResetStyle();

				FireEvents = oldFireEvents;
				this.RaiseStyleChanged();
			}
		}

		#endregion

		#endregion
	}
}

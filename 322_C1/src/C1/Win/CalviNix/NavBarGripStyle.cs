/*
 * Extends the button style for the grip bar with a height and margins, keeping the inherited color
 * handling under the Grip state. HasCustomValues and ResetStyle cover these two values plus the
 * inherited colors, with notifications suppressed during the reset.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents style settings for the grip bar
	/// in a <see cref="C1.Win.CalviNix.C1NavBar"/> control.
	/// </summary>
	public class NavBarGripStyle : NavBarButtonStyle
	{
		private const int gripHeightDefault = 9;

		#region Fields

		public NavBarGripStyle(C1NavBar owner)
			: base(owner, ButtonState.Grip)
		{
			// ResetStyle runs with events off so construction raises no style change; afterwards
			// the flag is set to true unconditionally.
			RaiseStyleEvents = false;
			ResetStyle();
			RaiseStyleEvents = true;
		}

		private int height = gripHeightDefault;
		private Padding margins;

		#endregion Fields

		/// <summary>
		/// There is no ShouldSerializeHeight, so DefaultValue drives designer serialization. Any
		/// differing value is accepted, with no range check against the owner.
		/// </summary>
		[DefaultValue(gripHeightDefault)]
		public int Height
		{
			get { return this.height; }
			set
			{
				if (!this.height.Equals(value))
				{
					this.height = value;
					Owner.RefreshLayout(true);
					RaiseStyleChanged();
				}
			}
		}

		public Padding Margins
		{
			get { return this.margins; }
			set
			{
				if (!this.margins.Equals(value))
				{
					this.margins = value;
					Owner.RefreshLayout(true);
					RaiseStyleChanged();
				}
			}
		}
		protected internal bool ShouldSerializeMargins()
		{
			return !this.margins.Equals(new Padding(0));
		}
		internal void ResetMargins()
		{
			Margins = new Padding(0);
		}

		#region Override methods

		internal override bool HasCustomValues()
		{
			return this.height != gripHeightDefault ||
				ShouldSerializeMargins() || 
				base.HasCustomValues();
		}

		internal override void ResetStyle()
		{
			if (HasCustomValues())
			{
				bool raiseStyleEvents = RaiseStyleEvents;
				RaiseStyleEvents = false;
				// Set through the property, so the layout refresh still runs while notifications
				// are off.
				Height = gripHeightDefault;
				ResetMargins();
				base.ResetStyle();
				RaiseStyleEvents = raiseStyleEvents;
				RaiseStyleChanged();
			}
		}
		#endregion Override methods
	}
}

/*
 * Holds the five colors of one button state. Each color has an override that falls back to the
 * renderer's color for the owner and that state whenever the override is not set. Setters store
 * the value and raise a style change, and the Reset methods store Color.Empty through those same
 * setters. ShouldSerialize and ResetStyle combine the five per-color checks, and GetFilteredProps
 * hides any color the renderer gives no value for.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a picture button in C1NavBar and the panel header.
	/// </summary>
	public class NavBarButtonStyle : NavBarBaseStyle
	{
		/// <summary>
		/// Chooses which state's colors the renderer returns; it is set once in the constructor and
		/// passed to every renderer call.
		/// </summary>
		private NavBarBaseStyle.ButtonState _state;
		/// <summary>
		/// The five color fields start as Color.Empty. A getter returns its field only when
		/// ShouldSerialize reports it as set, so until then every read comes from the renderer.
		/// </summary>
		private Color _background = Color.Empty;
		private Color _foreColor = Color.Empty;
		private Color _backgroundGradientEnd = Color.Empty;
		private Color _innerBorder = Color.Empty;
		private Color _outerBorder = Color.Empty;

		internal NavBarButtonStyle(C1NavBar owner, NavBarBaseStyle.ButtonState state) : base(owner)
		{
			_state = state;
		}

		#region Properties

		#region ForeColor Property 

		/// <summary>
		/// Represents foreground color of button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "NavBarButtonStyle.ForeColor", "Represents foreground color of button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get
			{
				// The same fallback pattern repeats for Background, BackgroundGradientEnd,
				// InnerBorder and OuterBorder.
				if (!this.ShouldSerializeForeColor())
					return Renderer.GetButtonForeColor(this.Owner, _state);
				return _foreColor;
			}
			set
			{
				// The setter does not compare with the old value, so assigning the same color
				// again still raises a style change.
				_foreColor = value;
				RaiseStyleChanged();
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeForeColor()
		{
			return this.ShouldSerialize(_foreColor);
		}

		internal void ResetForeColor()
		{
			// Goes through the setter, so resetting also raises a style change unless FireEvents
			// is off.
			this.ForeColor = Color.Empty;
		}

		#endregion

		#endregion

		#region Background Property

		/// <summary>
		/// Represents background color or 1st background gradient color of button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "NavBarButtonStyle.Background", "Represents background color or 1st background gradient color of button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color Background
		{
			get
			{
				if (!this.ShouldSerializeBackground())
					return Renderer.GetButtonBackgroundColor(this.Owner, _state);
				return _background;
			}
			set
			{
				_background = value;
				RaiseStyleChanged();
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeBackground()
		{
			return this.ShouldSerialize(_background);
		}

		internal void ResetBackground()
		{
			this.Background = Color.Empty;
		}

		#endregion

		#endregion

		#region BackgroundGradientEnd Property

		/// <summary>
		/// Represents 2nd background gradient color of button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "NavBarButtonStyle.BackgroundGradientEnd", "Represents 2nd background gradient color of button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackgroundGradientEnd
		{
			get
			{
				if (!this.ShouldSerializeBackgroundGradientEnd())
					return Renderer.GetButtonBackgroundGradientEnd(this.Owner, _state);
				return _backgroundGradientEnd;
			}
			set
			{
				_backgroundGradientEnd = value;
				RaiseStyleChanged();
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeBackgroundGradientEnd()
		{
			return this.ShouldSerialize(_backgroundGradientEnd);
		}

		internal void ResetBackgroundGradientEnd()
		{
			this.BackgroundGradientEnd = Color.Empty;
		}

		#endregion

		#endregion

		#region InnerBorder Property

		/// <summary>
		/// Represents the inner border's color of button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "NavBarButtonStyle.InnerBorder", "Represents the inner border's color of button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color InnerBorder
		{
			get
			{
				if (!this.ShouldSerializeInnerBorder())
					return Renderer.GetButtonInnerBorderColor(this.Owner, _state);
				return _innerBorder;
			}
			set
			{
				_innerBorder = value;
				RaiseStyleChanged();
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeInnerBorder()
		{
			return this.ShouldSerialize(_innerBorder);
		}

		internal void ResetInnerBorder()
		{
			this.InnerBorder = Color.Empty;
		}

		#endregion

		#endregion

		#region OuterBorder Property

		/// <summary>
		/// Represents the outer border's color of button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "NavBarButtonStyle.OuterBorder", "Represents the outer border's color of button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color OuterBorder
		{
			get
			{
				if (!this.ShouldSerializeOuterBorder())
					return Renderer.GetButtonOuterBorderColor(this.Owner, _state);
				return _outerBorder;
			}
			set
			{
				_outerBorder = value;
				RaiseStyleChanged();
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeOuterBorder()
		{
			return this.ShouldSerialize(_outerBorder);
		}

		internal void ResetOuterBorder()
		{
			this.OuterBorder = Color.Empty;
		}

		#endregion

		#endregion

		#endregion

		#region Overrides

		internal override bool ShouldSerialize()
		{
			// True when any one of the five colors is set; evaluation stops at the first one that
			// is.
			return this.ShouldSerializeBackground() || this.ShouldSerializeBackgroundGradientEnd() || this.ShouldSerializeInnerBorder() || this.ShouldSerializeOuterBorder() || this.ShouldSerializeForeColor();
		}

		internal override void ResetStyle()
		{
			// When no color is set nothing is reset and no change is raised.
			if (this.ShouldSerialize())
			{
				// The previous FireEvents value is kept, so a reset started with events already
				// off leaves them off. The single RaiseStyleChanged comes only after the flag is
				// restored.
				bool oldFireEvents = this.FireEvents;
				this.FireEvents = false;

				this.ResetForeColor();
				this.ResetBackground();
				this.ResetBackgroundGradientEnd();
				this.ResetInnerBorder();
				this.ResetOuterBorder();

				this.FireEvents = oldFireEvents;
				this.RaiseStyleChanged();
			}
		}

		#endregion

		#region Propery Browser

		internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
		{
			// Each color property is removed from the given collection when the renderer has no
			// color for this owner and state. For example, a state whose renderer inner border is
			// Color.Empty shows no InnerBorder entry. The same collection is returned.
			if (Renderer.GetButtonForeColor(this.Owner, _state).IsEmpty)
				pdc.Remove(pdc["ForeColor"]);
			if (Renderer.GetButtonBackgroundColor(this.Owner, _state).IsEmpty)
				pdc.Remove(pdc["Background"]);
			if (Renderer.GetButtonBackgroundGradientEnd(this.Owner, _state).IsEmpty)
				pdc.Remove(pdc["BackgroundGradientEnd"]);
			if (Renderer.GetButtonInnerBorderColor(this.Owner, _state).IsEmpty)
				pdc.Remove(pdc["InnerBorder"]);
			if (Renderer.GetButtonOuterBorderColor(this.Owner, _state).IsEmpty)
				pdc.Remove(pdc["OuterBorder"]);
			return pdc;
		}

		#endregion
	}
}

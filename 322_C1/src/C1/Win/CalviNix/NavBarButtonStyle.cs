/*
 * Holds the five colors of a button in one state: foreground, background, gradient end, inner
 * border and outer border. Each getter returns the stored color only when its ShouldSerialize test
 * passes; otherwise it asks the owner's renderer for this state's color, so an unset style follows
 * the current renderer. Setters store the value and raise a style change, and the Reset methods
 * store Color.Empty. ResetStyle batches all five resets behind suppressed events, and
 * FilterProperties hides colors that the renderer leaves empty for this state.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Util.Win;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents style of various buttons (such as normal, checked,
	/// highlighted and pressed buttons) in the <see cref="C1NavBar"/> control.
	/// </summary>
	public class NavBarButtonStyle : NavBarBaseStyle
	{
		#region Fields

		/// <summary>
		/// Fixed at construction and passed to every renderer lookup. This lets the same class
		/// serve normal, checked, highlighted, pressed, header and grip styles.
		/// </summary>
		private NavBarBaseStyle.ButtonState state;
		/// <summary>
		/// Color.Empty marks a color as not set, and every color field starts that way.
		/// </summary>
		private Color background = Color.Empty;
		private Color foreColor = Color.Empty;
		private Color backgroundGradientEnd = Color.Empty;
		private Color innerBorder = Color.Empty;
		private Color outerBorder = Color.Empty;
		#endregion Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="NavBarButtonStyle"/> class.
		/// </summary>
		/// <param name="owner">Reference to the <see cref="C1NavBar"/> control.</param>
		internal NavBarButtonStyle(
			C1NavBar owner,
			NavBarBaseStyle.ButtonState state)
			: base(owner)
		{
			this.state = state;
		}

		#endregion Constructor

		#region Color properties

		[
		C1Category("Appearance"),
		C1Description("NavBarButtonStyle.ForeColor", "Represents foreground color of button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get
			{
				// Falls back to the renderer, so the getter returns Color.Empty only if the
				// renderer itself does.
				if (!ShouldSerializeForeColor())
					return Renderer.GetButtonForeColor(Owner, this.state);
				return foreColor;
			}
			set
			{
				// There is no change check, so assigning the same value still raises a style
				// change.
				foreColor = value;
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeForeColor()
		{
			return ShouldSerialize(foreColor);
		}
		internal void ResetForeColor()
		{
			// Goes through the property, so the owner is notified unless events are suppressed.
			ForeColor = Color.Empty;
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarButtonStyle.Background", "Represents background color or 1st background gradient color of button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color Background
		{
			get
			{
				if (!ShouldSerializeBackground())
					return Renderer.GetButtonBackgroundColor(Owner, this.state);
				return this.background;
			}
			set
			{
				this.background = value;
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeBackground()
		{
			return ShouldSerialize(background);
		}
		internal void ResetBackground()
		{
			Background = Color.Empty;
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarButtonStyle.BackgroundGradientEnd", "Represents 2nd background gradient color of button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackgroundGradientEnd
		{
			get
			{
				if (!ShouldSerializeBackgroundGradientEnd())
					return Renderer.GetButtonBackgroundGradientEnd(Owner, this.state);
				return this.backgroundGradientEnd;
			}
			set
			{
				this.backgroundGradientEnd = value;
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeBackgroundGradientEnd()
		{
			return ShouldSerialize(backgroundGradientEnd);
		}
		internal void ResetBackgroundGradientEnd()
		{
			BackgroundGradientEnd = Color.Empty;
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarButtonStyle.InnerBorder", "Represents the inner border's color of button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color InnerBorder
		{
			get 
			{ 
				if (!ShouldSerializeInnerBorder())
					return Renderer.GetButtonInnerBorderColor(Owner, this.state);
				return this.innerBorder;
			}
			set 
			{ 
				this.innerBorder = value; 
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeInnerBorder()
		{
			return ShouldSerialize(innerBorder);
		}
		internal void ResetInnerBorder()
		{
			InnerBorder = Color.Empty;
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarButtonStyle.OuterBorder", "Represents the outer border's color of button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color OuterBorder
		{
			get 
			{ 
				if (!ShouldSerializeOuterBorder())
					return Renderer.GetButtonOuterBorderColor(Owner, this.state);
				return this.outerBorder;
			}
			set 
			{ 
				this.outerBorder = value; 
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeOuterBorder()
		{
			return ShouldSerialize(outerBorder);
		}
		internal void ResetOuterBorder()
		{
			OuterBorder = Color.Empty;
		}
		#endregion Color properties

		#region Override methods

		internal override bool HasCustomValues()
		{
			// True if any of the five colors passes its ShouldSerialize test. These checks have no
			// side effects, so their order does not matter.
			return ShouldSerializeBackground() ||
				ShouldSerializeBackgroundGradientEnd() ||
				ShouldSerializeInnerBorder() ||
				ShouldSerializeOuterBorder() ||
				ShouldSerializeForeColor();
		}

		internal override void ResetStyle()
		{
			// When no color counts as set, nothing happens, not even a notification.
			if (HasCustomValues())
			{
				// Saves the caller's flag so that a reset nested inside a parent's suppressed
				// reset does not turn events back on early. The five setters then stay silent, and
				// one change is raised after the flag is restored.
				bool raiseStyleEvents = RaiseStyleEvents;
				RaiseStyleEvents = false;
				ResetForeColor();
				ResetBackground();
				ResetBackgroundGradientEnd();
				ResetInnerBorder();
				ResetOuterBorder();
				RaiseStyleEvents = raiseStyleEvents;
				RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Removes a color from the property grid when the renderer gives Color.Empty for this
		/// state, e.g. an outer border the current renderer does not draw. The collection passed in
		/// is the fresh one built by FilterProps.
		/// </summary>
		internal override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection properties)
		{
			if (Renderer.GetButtonForeColor(Owner, this.state).IsEmpty)
				properties.Remove(properties["ForeColor"]);

			if (Renderer.GetButtonBackgroundColor(Owner, this.state).IsEmpty)
				properties.Remove(properties["Background"]);

			if (Renderer.GetButtonBackgroundGradientEnd(Owner, this.state).IsEmpty)
				properties.Remove(properties["BackgroundGradientEnd"]);

			if (Renderer.GetButtonInnerBorderColor(Owner, this.state).IsEmpty)
				properties.Remove(properties["InnerBorder"]);

			if (Renderer.GetButtonOuterBorderColor(Owner, this.state).IsEmpty)
				properties.Remove(properties["OuterBorder"]);

			return properties;
		}
		#endregion Override methods
	}
}

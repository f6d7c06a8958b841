/*
 * Groups the settings shared by the navigation buttons: font, height, margins, the more-button
 * image, and four per-state NavBarButtonStyle children for normal, highlighted, checked and
 * pressed buttons. The constructor creates the children against the same owner and builds a
 * TOOLBAR-keyed table so drawing code can pick a child by theme state. Layout-affecting setters
 * ignore unchanged values, ask the owner to refresh its layout, then raise a style change.
 * RaiseEvents switches notification on this object and all four children together, which lets
 * ResetStyle reset everything and notify once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix.Localization;
using System.Drawing.Design;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents the common style settings for the buttons in the 
	/// <see cref="C1NavBar"/> control.
	/// </summary>
	public class NavBarCommonButtonStyle 
		: NavBarBaseStyle, IDisposable
	{
		/// <summary>
		/// Value used when no height is set; ShouldSerializeHeight and ResetHeight compare against
		/// it.
		/// </summary>
		private const int buttonHeightDefault = 32;

		#region Fields

		private Image moreButtonImage;
		/// <summary>
		/// Starts as the shared static font. Because commonFont is static, it is already
		/// initialized here even though it is declared at the end of the class.
		/// </summary>
		private Font buttonFont = commonFont;
		private int height = buttonHeightDefault;
		private Padding margins;
		private NavBarButtonStyle normal;
		private NavBarButtonStyle highlighted;
		private NavBarButtonStyle pressed;
		private NavBarButtonStyle @checked;
		private Dictionary<TOOLBAR, NavBarButtonStyle> styles;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// The button styles by the button state that the renderers compute (hot and checked draw as checked).
		/// </summary>
		internal System.Collections.Generic.Dictionary<C1.Util.Win.TOOLBAR, NavBarButtonStyle> StateStyles
		{
			get
			{
				// Builds a new dictionary on each read. Unlike ToolbarStyles, TS_HOTCHECKED maps
				// to Checked here, and TS_DISABLED has no entry.
				var styles = new System.Collections.Generic.Dictionary<C1.Util.Win.TOOLBAR, NavBarButtonStyle>();
				styles[C1.Util.Win.TOOLBAR.TS_NORMAL] = Normal;
				styles[C1.Util.Win.TOOLBAR.TS_HOT] = Highlighted;
				styles[C1.Util.Win.TOOLBAR.TS_CHECKED] = Checked;
				styles[C1.Util.Win.TOOLBAR.TS_HOTCHECKED] = Checked;
				styles[C1.Util.Win.TOOLBAR.TS_PRESSED] = Pressed;
				return styles;
			}
		}

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="NavBarButtonStyle"/> class.
		/// </summary>
		/// <param name="owner">Reference to the 
		/// <see cref="C1NavBar"/> control.</param>
		internal NavBarCommonButtonStyle(C1NavBar owner)
			: base(owner)
		{
			normal = new NavBarButtonStyle(
				owner, 
				NavBarBaseStyle.ButtonState.Normal);

			highlighted = new NavBarButtonStyle(
				owner, 
				NavBarBaseStyle.ButtonState.Highlighted);

			@checked = new NavBarButtonStyle(
				owner, 
				NavBarBaseStyle.ButtonState.Checked);

			pressed = new NavBarButtonStyle(
				owner, 
				NavBarBaseStyle.ButtonState.Pressed);

			// This is the shared table returned by ToolbarStyles. Disabled buttons reuse the
			// normal style, and hot-checked buttons use the highlighted one.
			styles = new Dictionary<TOOLBAR, NavBarButtonStyle>();
			styles[TOOLBAR.TS_NORMAL] = normal;
			styles[TOOLBAR.TS_DISABLED] = normal;
			styles[TOOLBAR.TS_CHECKED] = @checked;
			styles[TOOLBAR.TS_HOT] = highlighted;
			styles[TOOLBAR.TS_HOTCHECKED] = highlighted;
			styles[TOOLBAR.TS_PRESSED] = pressed;
		}

		#endregion Constructor

		#region IDisposable implementation

		public void Dispose()
		{
			// Dispose(bool) is empty in this class, so disposing releases nothing, including
			// MoreButtonImage.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion IDisposable implementation

		#region Properties

		[
		C1Category("Appearance"),
		C1Description("NavBarCommonButtonStyle.MoreButtonImage", "Gets or sets the more button image.")
		]
		public Image MoreButtonImage
		{
			get { return this.moreButtonImage; }
			set
			{
				// Uses a reference comparison. Assigning the same Image instance again does
				// nothing, while a different but identical image still triggers a refresh.
				if ((object)this.moreButtonImage != (object)value)
				{
					this.moreButtonImage = value;
					Owner.RefreshLayout(true);
					RaiseStyleChanged();
				}
			}
		}
		protected internal bool ShouldSerializeMoreButtonImage()
		{
			return (moreButtonImage != null);
		}
		protected internal void ResetMoreButtonImage()
		{
			MoreButtonImage = null;
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarCommonButtonStyle.ButtonFont", "Gets or sets the font used to render text on a stack button."),
		]
		public Font Font
		{
			get { return this.buttonFont; }
			set
			{
				if ((object)this.buttonFont != (object)value)
				{
					this.buttonFont = value;										   
					Owner.RefreshLayout(false);
					RaiseStyleChanged();
				}
			}
		}
		protected internal bool ShouldSerializeFont()
		{
			// Uses Font.Equals, so a different instance with the same font values still counts as
			// default. The setter, by contrast, compares references.
			return !this.buttonFont.Equals(commonFont);
		}
		protected internal void ResetFont()
		{
			Font = commonFont;
		}

		[
		C1Category("Appearance"),
		C1Description("NavBarCommonButtonStyle.ButtonHeight", "Gets or sets the height of a stack button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int Height
		{
			get { return this.height; }
			set
			{
				// Values outside 1 to Owner.Height - 1 are silently ignored. For example, with an
				// owner 200 high, setting 250 or 0 leaves the height unchanged.
				if ((this.height != value) && value > 0 && value < Owner.Height)
				{
					this.height = value;
					Owner.RefreshLayout(true);
					RaiseStyleChanged();
				}
			}
		}
		protected internal bool ShouldSerializeHeight()
		{
			return !(this.height == buttonHeightDefault);
		}
		protected internal void ResetHeight()
		{
			// If the owner is 32 or less high, the setter rejects the default and the height stays
			// as it was.
			Height = buttonHeightDefault;
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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
			// A freshly created style holds default(Padding), whose sides are all zero, so it
			// compares equal to new Padding(0) and is not serialized.
			return !this.margins.Equals(new Padding(0));
		}
		protected internal void ResetMargins()
		{
			Margins = new Padding(0);
		}

		[
		C1Description("NavBarCommonButtonStyle.Normal", "Represents style of normal button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Normal
		{
			get { return this.normal; }
		}
		protected internal bool ShouldSerializeNormal()
		{
			// The child is serialized only when one of its colors counts as set.
			return Normal.HasCustomValues();
		}
		internal void ResetNormalStyle()
		{
			Normal.ResetStyle();
		}

		[
		C1Description("NavBarCommonButtonStyle.Highlighted", "Represents style of highlighted button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Highlighted
		{
			get { return this.highlighted; }
		}
		protected internal bool ShouldSerializeHighlighted()
		{
			return Highlighted.HasCustomValues();
		}
		internal void ResetHighlightedStyle()
		{
			Highlighted.ResetStyle();
		}

		[
		C1Description("NavBarCommonButtonStyle.Checked", "Represents style of checked button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Checked
		{
			get { return this.@checked; }
		}
		protected internal bool ShouldSerializeChecked()
		{
			return Checked.HasCustomValues();
		}
		internal void ResetCheckedStyle()
		{
			Checked.ResetStyle();
		}

		[
		C1Description("NavBarCommonButtonStyle.Pressed", "Represents style of pressed button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarButtonStyle Pressed
		{
			get { return this.pressed; }
		}
		protected internal bool ShouldSerializePressed()
		{
			return Pressed.HasCustomValues();
		}
		internal void ResetPressedStyle()
		{
			Pressed.ResetStyle();
		}
		#endregion Properties

		#region Override methods

		internal override bool HasCustomValues()
		{
			return ShouldSerializeFont() ||
				ShouldSerializeHeight() ||
				ShouldSerializeMargins() ||
				ShouldSerializeNormal() ||
				ShouldSerializeChecked() ||
				ShouldSerializeHighlighted() ||
				ShouldSerializePressed() ||
				ShouldSerializeMoreButtonImage();
		}

		internal bool RaiseEvents 
		{
			get { return base.RaiseStyleEvents; }
			set
			{
				// The setter reaches all four children so their own RaiseStyleChanged calls are
				// also silenced; setting the base flag alone would silence only this object.
				base.RaiseStyleEvents = value;
				Normal.RaiseStyleEvents = value;
				Highlighted.RaiseStyleEvents = value;
				Checked.RaiseStyleEvents = value;
				Pressed.RaiseStyleEvents = value;
			}
		}

		internal override void ResetStyle()
		{
			// Trace: with a custom height and a pressed color, HasCustomValues is true. Events go
			// off on all five objects, each Reset call runs silently, the saved flag is restored,
			// and one change is raised. The height, margins, font and image setters still call
			// Owner.RefreshLayout while events are off.
			if (HasCustomValues())
			{
				bool raiseEvents = RaiseEvents;
				RaiseEvents = false;
				ResetFont();
				ResetHeight();
				ResetMargins();
				ResetNormalStyle();
				ResetHighlightedStyle();
				ResetCheckedStyle();
				ResetPressedStyle();
				ResetMoreButtonImage();
				RaiseEvents = raiseEvents;
				RaiseStyleChanged();
			}
		}
		#endregion Override methods


		internal Dictionary<TOOLBAR, NavBarButtonStyle> ToolbarStyles
		{
			// Returns the table built in the constructor, not a copy, so every caller sees the
			// same instance.
			get { return styles; }
		}

		/// <summary>
		/// One font is shared by all instances and serves as the reset value for Font.
		/// </summary>
		private static Font commonFont = new Font("Tahoma", 8, FontStyle.Bold);
	}
}

/*
 * Shared base for header styles: adds a font and a height to the button colors, with defaults
 * supplied by the derived class. The default font depends on whether the owner's visual style name
 * starts with "Office2010". The constructor applies the defaults through ResetStyle, with events
 * off and an initializing flag set. Derived classes override Height to add range checks and
 * redraws.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides generic header style.
	/// </summary>
	public abstract class NavBarHeaderStyle : NavBarButtonStyle
	{
		#region Private Vars

		/// <summary>
		/// True only while the constructor runs; ResetHeight then writes the field directly instead
		/// of calling the virtual Height setter.
		/// </summary>
		private bool _initializing;
		private Font _defaultFont;
		private Font _defaultFont2010;
		private int _defaultHeight;

		private Font _font;
		private int _height;

		#endregion

		#region ctor

		internal NavBarHeaderStyle(C1NavBar owner, NavBarBaseStyle.ButtonState state, Font defaultFont, Font defaultFont2010, int defaultHeight)
			: base(owner, state)
		{
			// With _font still null, ShouldSerializeFont differs from a non-null default, so
			// ResetStyle applies the defaults. ResetStyle is virtual, so a derived override runs
			// before that class's constructor body.
			_initializing = true;
			this.FireEvents = false;
			_defaultFont = defaultFont;
			_defaultFont2010 = defaultFont2010;
			_defaultHeight = defaultHeight;
			this.ResetStyle();
			this.FireEvents = true;
			_initializing = false;
		}

		#endregion

		#region Properties

		#region Font Property

		/// <summary>
		/// Gets or sets the font used to render text on a stack button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "C1NavBar.ButtonFont", "Gets or sets the font used to render text on a stack button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				if (_font != value)
				{
					_font = value;
					this.Owner.RedrawControl(false);
					this.RaiseStyleChanged();
				}
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeFont()
		{
			// Office 2010 styles use the second default font. The comparison is by reference, so
			// only the exact default Font object counts as unchanged.
			if (this.Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
				return _font != _defaultFont2010;
			return _font != _defaultFont;
		}

		internal void ResetFont()
		{
			if (this.Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
			{
				Font = _defaultFont2010;
				return;
			}
			this.Font = _defaultFont;
		}

		#endregion

		#endregion

		#region Height Property

		/// <summary>
		/// Gets or sets the height of a stack button.
		/// </summary>
        [C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "C1NavBar.ButtonHeight", "Gets or sets the height of a stack button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int Height
		{
			get
			{
				return _height;
			}
			set
			{
				// Stores the value without redrawing or raising a change; derived overrides add
				// the checks and notifications.
				_height = value;
			}
		}

		#region ShouldSerialize, Reset

		internal bool ShouldSerializeHeight()
		{
			return _height != _defaultHeight;
		}

		internal void ResetHeight()
		{
			// During construction a derived Height setter could reject the default, for example
			// one that requires a value below the owner's height, so the field is set directly.
			if (_initializing)
			{
				_height = _defaultHeight;
				return;
			}
			this.Height = _defaultHeight;
		}

		#endregion

		#endregion

		#endregion

		#region Overrides

		internal override bool ShouldSerialize()
		{
			return this.ShouldSerializeFont()
				|| this.ShouldSerializeHeight()
				|| base.ShouldSerialize();
		}

		internal override void ResetStyle()
		{
			if (this.ShouldSerialize())
			{
				bool oldFireEvents = FireEvents;
				FireEvents = false;

				this.ResetFont();
				this.ResetHeight();
				base.ResetStyle();

				FireEvents = oldFireEvents;
				this.RaiseStyleChanged();
			}
		}

		#endregion
	}
}

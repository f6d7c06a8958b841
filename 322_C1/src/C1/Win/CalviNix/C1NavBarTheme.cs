using System;
using System.ComponentModel;

using System.Drawing;
using System.Drawing.Design;

using C1.Win.CalviNix.Localization;


namespace C1.Win.CalviNix
{
	/// <summary>
	/// Defines a color theme for the <see cref="C1.Win.CalviNix.C1NavBar"/> control.
	/// </summary>
	[TypeConverter(typeof(NavBarThemeConverter))]
	public class C1NavBarTheme
	{
		#region static theme members

		private static C1NavBarTheme _classicTheme;
		private static C1NavBarTheme _blueTheme;
		private static C1NavBarTheme _olivegreenTheme;
		private static C1NavBarTheme _silverTheme;
		private static C1NavBarTheme _royaleTheme;

		/// <summary>
		/// Builds the five shared palettes once per AppDomain. ApplyPredefinedTheme reads their
		/// fields as the source and as the comparison base. The values set here are the defaults
		/// that designer serialization measures against.
		/// </summary>
		static C1NavBarTheme()
		{
			#region classic theme
			// Properties are set through their public setters. This is harmless because _owner is
			// null here, so nothing is invalidated.
			_classicTheme = new C1NavBarTheme();

			_classicTheme.PanelHeaderForeColor = Color.FromArgb(255, 255, 255);
			_classicTheme.PanelHeaderGradientBegin = Color.FromArgb(128, 128, 128);
			_classicTheme.PanelHeaderGradientEnd = Color.FromArgb(128, 128, 128);
			
			_classicTheme.SectionHeaderForeColor = Color.FromArgb(0, 0, 0);
			_classicTheme.SectionHeaderGradientBegin = Color.FromArgb(246, 245, 244);
			_classicTheme.SectionHeaderGradientEnd = Color.FromArgb(214, 210, 203);
			_classicTheme.SeparatorLightColor = Color.FromArgb(212, 208, 200);
			_classicTheme.SeparatorNormalColor = Color.FromArgb(212, 208, 200);

			_classicTheme.GripGradientBegin = Color.FromArgb(212, 208, 200);
			_classicTheme.GripGradientEnd = Color.FromArgb(142, 141, 140);
			
			_classicTheme.ButtonNormalForeColor = Color.FromArgb(0, 0, 0);
			_classicTheme.ButtonNormalGradientBegin = Color.FromArgb(255, 255, 255);
			_classicTheme.ButtonNormalGradientEnd = Color.FromArgb(214, 210, 202);
			_classicTheme.ButtonHighlightedForeColor = Color.FromArgb(0, 0, 0);
			_classicTheme.ButtonHighlightedGradientBegin = Color.FromArgb(182, 189, 210);
			_classicTheme.ButtonHighlightedGradientEnd = Color.FromArgb(182, 189, 210);
			_classicTheme.ButtonPressedForeColor = Color.FromArgb(255, 255, 255);
			_classicTheme.ButtonPressedGradientBegin = Color.FromArgb(133, 146, 181);
			_classicTheme.ButtonPressedGradientEnd = Color.FromArgb(133, 146, 181);
			_classicTheme.ButtonCheckedForeColor = Color.FromArgb(0, 0, 0);
			_classicTheme.ButtonCheckedGradientBegin = Color.FromArgb(212, 213, 216);
			_classicTheme.ButtonCheckedGradientEnd = Color.FromArgb(212, 213, 216);

			_classicTheme.BorderColor = Color.FromArgb(128, 128, 128);
			#endregion

			#region blue theme

			// Highlighted, pressed and checked button colours are the same in Blue, OliveGreen and
			// Silver. Those themes differ only in headers, separators, grip, normal buttons and
			// border.
			_blueTheme = new C1NavBarTheme();
			_blueTheme.PanelHeaderForeColor = Color.FromArgb(255, 255, 255);
			_blueTheme.PanelHeaderGradientBegin = Color.FromArgb(89, 135, 214);
			_blueTheme.PanelHeaderGradientEnd = Color.FromArgb(4, 57, 148);

			_blueTheme.SectionHeaderForeColor = Color.FromArgb(0, 0, 0);
			_blueTheme.SectionHeaderGradientBegin = Color.FromArgb(196, 218, 250);
			_blueTheme.SectionHeaderGradientEnd = Color.FromArgb(160, 192, 245);
			_blueTheme.SeparatorLightColor = Color.FromArgb(158, 190, 245);
			_blueTheme.SeparatorNormalColor = Color.FromArgb(123, 164, 224);

			_blueTheme.GripGradientBegin = Color.FromArgb(89, 135, 214);
			_blueTheme.GripGradientEnd = Color.FromArgb(15, 67, 157);

			_blueTheme.ButtonNormalForeColor = Color.FromArgb(0, 0, 0);
			_blueTheme.ButtonNormalGradientBegin = Color.FromArgb(203, 225, 252);
			_blueTheme.ButtonNormalGradientEnd = Color.FromArgb(126, 166, 225);
			_blueTheme.ButtonHighlightedForeColor = Color.FromArgb(0, 0, 0);
			_blueTheme.ButtonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
			_blueTheme.ButtonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
			_blueTheme.ButtonPressedForeColor = Color.FromArgb(0, 0, 0);
			_blueTheme.ButtonPressedGradientBegin = Color.FromArgb(232, 127, 8);
			_blueTheme.ButtonPressedGradientEnd = Color.FromArgb(248, 219, 124);
			_blueTheme.ButtonCheckedForeColor = Color.FromArgb(0, 0, 0);
			_blueTheme.ButtonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
			_blueTheme.ButtonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

			_blueTheme.BorderColor = Color.FromArgb(0, 45, 150);

			#endregion

			#region olive green theme

			_olivegreenTheme = new C1NavBarTheme();
			_olivegreenTheme.PanelHeaderForeColor = Color.FromArgb(255, 255, 255);
			_olivegreenTheme.PanelHeaderGradientBegin = Color.FromArgb(175, 192, 130);
			_olivegreenTheme.PanelHeaderGradientEnd = Color.FromArgb(99, 122, 69);

			_olivegreenTheme.SectionHeaderForeColor = Color.FromArgb(0, 0, 0);
			_olivegreenTheme.SectionHeaderGradientBegin = Color.FromArgb(242, 241, 228);
			_olivegreenTheme.SectionHeaderGradientEnd = Color.FromArgb(219, 219, 171);
			_olivegreenTheme.SeparatorLightColor = Color.FromArgb(217, 217, 167);
			_olivegreenTheme.SeparatorNormalColor = Color.FromArgb(181, 196, 143);

			_olivegreenTheme.GripGradientBegin = Color.FromArgb(120, 142, 111);
			_olivegreenTheme.GripGradientEnd = Color.FromArgb(73, 91, 68);

			_olivegreenTheme.ButtonNormalForeColor = Color.FromArgb(0, 0, 0);
			_olivegreenTheme.ButtonNormalGradientBegin = Color.FromArgb(234, 240, 207);
			_olivegreenTheme.ButtonNormalGradientEnd = Color.FromArgb(178, 193, 140);
			_olivegreenTheme.ButtonHighlightedForeColor = Color.FromArgb(0, 0, 0);
			_olivegreenTheme.ButtonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
			_olivegreenTheme.ButtonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
			_olivegreenTheme.ButtonPressedForeColor = Color.FromArgb(0, 0, 0);
			_olivegreenTheme.ButtonPressedGradientBegin = Color.FromArgb(232, 127, 8);
			_olivegreenTheme.ButtonPressedGradientEnd = Color.FromArgb(248, 219, 124);
			_olivegreenTheme.ButtonCheckedForeColor = Color.FromArgb(0, 0, 0);
			_olivegreenTheme.ButtonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
			_olivegreenTheme.ButtonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

			_olivegreenTheme.BorderColor = Color.FromArgb(96, 128, 88);
			#endregion

			#region silver theme
			_silverTheme = new C1NavBarTheme();

			_silverTheme.PanelHeaderForeColor = Color.FromArgb(255, 255, 255);
			_silverTheme.PanelHeaderGradientBegin = Color.FromArgb(168, 167, 191);
			_silverTheme.PanelHeaderGradientEnd = Color.FromArgb(113, 112, 145);
			
			_silverTheme.SectionHeaderForeColor = Color.FromArgb(0, 0, 0);
			_silverTheme.SectionHeaderGradientBegin = Color.FromArgb(243, 243, 247);
			_silverTheme.SectionHeaderGradientEnd = Color.FromArgb(217, 217, 230);
			_silverTheme.SeparatorLightColor = Color.FromArgb(215, 215, 229);
			_silverTheme.SeparatorNormalColor = Color.FromArgb(147, 145, 176);

			_silverTheme.GripGradientBegin = Color.FromArgb(168, 167, 191);
			_silverTheme.GripGradientEnd = Color.FromArgb(120, 119, 151);

			_silverTheme.ButtonNormalForeColor = Color.FromArgb(0, 0, 0);
			_silverTheme.ButtonNormalGradientBegin = Color.FromArgb(225, 226, 236);
			_silverTheme.ButtonNormalGradientEnd = Color.FromArgb(150, 148, 178);
			_silverTheme.ButtonHighlightedForeColor = Color.FromArgb(0, 0, 0);
			_silverTheme.ButtonHighlightedGradientBegin = Color.FromArgb(255, 255, 220);
			_silverTheme.ButtonHighlightedGradientEnd = Color.FromArgb(247, 192, 91);
			_silverTheme.ButtonPressedForeColor = Color.FromArgb(0, 0, 0);
			_silverTheme.ButtonPressedGradientBegin = Color.FromArgb(232, 127, 8);
			_silverTheme.ButtonPressedGradientEnd = Color.FromArgb(248, 219, 124);
			_silverTheme.ButtonCheckedForeColor = Color.FromArgb(0, 0, 0);
			_silverTheme.ButtonCheckedGradientBegin = Color.FromArgb(251, 230, 148);
			_silverTheme.ButtonCheckedGradientEnd = Color.FromArgb(239, 150, 21);

			_silverTheme.BorderColor = Color.FromArgb(124, 124, 148);
			#endregion

			#region royale theme
			// In Royale, as in Classic, several begin/end pairs are equal, which gives a flat fill
			// instead of a gradient.
			_royaleTheme = new C1NavBarTheme();

			_royaleTheme.PanelHeaderForeColor = Color.FromArgb(255, 255, 255);
			_royaleTheme.PanelHeaderGradientBegin = Color.FromArgb(167, 166, 170);
			_royaleTheme.PanelHeaderGradientEnd = Color.FromArgb(167, 166, 170);
			
			_royaleTheme.SectionHeaderForeColor = Color.FromArgb(0, 0, 0);
			_royaleTheme.SectionHeaderGradientBegin = Color.FromArgb(251, 250, 251);
			_royaleTheme.SectionHeaderGradientEnd = Color.FromArgb(235, 234, 237);
			_royaleTheme.SeparatorLightColor = Color.FromArgb(235, 233, 237);
			_royaleTheme.SeparatorNormalColor = Color.FromArgb(235, 233, 237);

			_royaleTheme.GripGradientBegin = Color.FromArgb(235, 233, 237);
			_royaleTheme.GripGradientEnd = Color.FromArgb(178, 177, 181);

			_royaleTheme.ButtonNormalForeColor = Color.FromArgb(0, 0, 0);
			_royaleTheme.ButtonNormalGradientBegin = Color.FromArgb(255, 255, 255);
			_royaleTheme.ButtonNormalGradientEnd = Color.FromArgb(235, 233, 237);
			_royaleTheme.ButtonHighlightedForeColor = Color.FromArgb(0, 0, 0);
			_royaleTheme.ButtonHighlightedGradientBegin = Color.FromArgb(194, 207, 229);
			_royaleTheme.ButtonHighlightedGradientEnd = Color.FromArgb(194, 207, 229);
			_royaleTheme.ButtonPressedForeColor = Color.FromArgb(68, 68, 68);
			_royaleTheme.ButtonPressedGradientBegin = Color.FromArgb(153, 175, 212);
			_royaleTheme.ButtonPressedGradientEnd = Color.FromArgb(153, 175, 212);
			_royaleTheme.ButtonCheckedForeColor = Color.FromArgb(0, 0, 0);
			_royaleTheme.ButtonCheckedGradientBegin = Color.FromArgb(226, 229, 238);
			_royaleTheme.ButtonCheckedGradientEnd = Color.FromArgb(226, 229, 238);

			_royaleTheme.BorderColor = Color.FromArgb(167, 166, 170);
			#endregion
		}

		#endregion

		#region explicit ctor
		/// <summary>
		/// Used only to build the five static palettes. _owner and _baseTheme stay null, so setters
		/// do not repaint. The ShouldSerialize and Reset methods of these instances dereference a
		/// null _baseTheme and throw NullReferenceException.
		/// </summary>
		private C1NavBarTheme()
		{
		}

		/// <summary>
		/// For every style other than System, this writes the classic colours straight into the
		/// fields and sets _style to Classic. For System, it leaves everything as it is. It does
		/// not go through ApplyPredefinedTheme, so developer overrides are overwritten. _baseTheme
		/// is left unchanged, so ShouldSerialize and Reset still compare against and restore to the
		/// previously applied palette. No Invalidate is raised here.
		/// </summary>
		internal void ApplyVisualStyle(VisualStyle style)
		{
			if (style != VisualStyle.System)
			{
				_style = ThemeKind.Classic;

				// These values repeat the classic palette built in the static constructor.
				// Changing one set without the other makes this path and ThemeKind.Classic produce
				// different colours.
				_panelHeaderFore = Color.FromArgb(255, 255, 255);
				_panelHeaderGradientBegin = Color.FromArgb(128, 128, 128);
				_panelHeaderGradientEnd = Color.FromArgb(128, 128, 128);

				_sectionHeaderFore = Color.FromArgb(0, 0, 0);
				_sectionHeaderGradientBegin = Color.FromArgb(246, 245, 244);
				_sectionHeaderGradientEnd = Color.FromArgb(214, 210, 203);
				_separatorLight = Color.FromArgb(212, 208, 200);
				_separatorNormal = Color.FromArgb(212, 208, 200);

				_gripGradientBegin = Color.FromArgb(212, 208, 200);
				_gripGradientEnd = Color.FromArgb(142, 141, 140);

				_buttonNormalFore = Color.FromArgb(0, 0, 0);
				_buttonNormalGradientBegin = Color.FromArgb(255, 255, 255);
				_buttonNormalGradientEnd = Color.FromArgb(214, 210, 202);
				_buttonHighlightedFore = Color.FromArgb(0, 0, 0);
				_buttonHighlightedGradientBegin = Color.FromArgb(182, 189, 210);
				_buttonHighlightedGradientEnd = Color.FromArgb(182, 189, 210);
				_buttonPressedFore = Color.FromArgb(255, 255, 255);
				_buttonPressedGradientBegin = Color.FromArgb(133, 146, 181);
				_buttonPressedGradientEnd = Color.FromArgb(133, 146, 181);
				_buttonCheckedFore = Color.FromArgb(0, 0, 0);
				_buttonCheckedGradientBegin = Color.FromArgb(212, 213, 216);
				_buttonCheckedGradientEnd = Color.FromArgb(212, 213, 216);

				_borderColor = Color.FromArgb(128, 128, 128);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1NavBarTheme"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public C1NavBarTheme(C1NavBar owner)
		{
			_owner = owner;
			ApplyPredefinedTheme(ThemeKind.Classic);
		}
		#endregion

		#region static accessors

		/// <summary>
		/// Gets the predefined classic theme.
		/// </summary>
		public static C1NavBarTheme ClassicTheme
		{
			get { return _classicTheme; }
		}

		/// <summary>
		/// Gets the predefined blue theme.
		/// </summary>
		public static C1NavBarTheme BlueTheme
		{
			get { return _blueTheme; }
		}

		/// <summary>
		/// Gets the predefined OliveGreen theme.
		/// </summary>
		public static C1NavBarTheme OliveGreenTheme
		{
			get { return _olivegreenTheme; }
		}

		/// <summary>
		/// Gets the predefined Silver theme.
		/// </summary>
		public static C1NavBarTheme SilverTheme
		{
			get { return _silverTheme; }
		}

		/// <summary>
		/// Gets the predefined Royale theme.
		/// </summary>
		public static C1NavBarTheme RoyaleTheme
		{
			get { return _royaleTheme; }
		}

		#endregion

		private ThemeKind _style;
		/// <summary>
		/// Getting this property returns the last applied kind. It may also be Classic after
		/// ApplyVisualStyle even though no palette was applied through here.
		/// </summary>
		internal ThemeKind ThemeKind
		{
			get
			{
				return _style;
			}
			set
			{
				// A null _baseTheme forces the first application even when value equals the
				// current _style. Otherwise no palette would be recorded. Setting the same kind
				// again does nothing, so colours are not re-evaluated and the owner is not
				// repainted.
				if (_baseTheme == null || _style != value)
				{
					ApplyPredefinedTheme(value);
					// The palette fields are written directly inside ApplyPredefinedTheme,
					// bypassing the property setters. This single Invalidate is the only repaint
					// for a theme change.
					if (_owner != null)
						_owner.Invalidate();
				}
			}
		}

		/// <summary>
		/// This is null for the static palettes and for a theme built with a null owner. Every
		/// setter checks it before invalidating.
		/// </summary>
		private C1NavBar _owner = null;
		/// <summary>
		/// The palette last applied by ApplyPredefinedTheme. Null means no palette has been applied
		/// yet, which is always the case for the five static palettes.
		/// </summary>
		private C1NavBarTheme _baseTheme = null;

		#region custom theme implementation

		/// <summary>
		/// Gets or sets the panel header foreground color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.PanelHeaderForeColor", "Gets or sets the height of the button strip at the bottom of the navigation bar.")]
		public Color PanelHeaderForeColor
		{
			get { return _panelHeaderFore; }
			set
			{
				_panelHeaderFore = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the PanelHeaderForeColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializePanelHeaderForeColor()
		{
			return (this._panelHeaderFore != _baseTheme._panelHeaderFore);
		}
		/// <summary>
		/// Reset the PanelHeaderForeColor 
		/// to the default
		/// </summary>
		protected void ResetPanelHeaderForeColor()
		{
			this.PanelHeaderForeColor = _baseTheme._panelHeaderFore;
		}

		/// <summary>
		/// Gets or sets the panel header gradient begin color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.PanelHeaderGradientBegin", "Represents 1st background gradient color of panel header.")]
		public Color PanelHeaderGradientBegin
		{
			get { return _panelHeaderGradientBegin; }
			set
			{
				_panelHeaderGradientBegin = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the PanelHeaderGradientBegin should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializePanelHeaderGradientBegin()
		{
			return (this._panelHeaderGradientBegin != _baseTheme._panelHeaderGradientBegin);
		}
		/// <summary>
		/// Reset the PanelHeaderGradientBegin 
		/// to the default
		/// </summary>
		protected void ResetPanelHeaderGradientBegin()
		{
			this.PanelHeaderGradientBegin = _baseTheme._panelHeaderGradientBegin;
		}

		/// <summary>
		/// Gets or sets the panel header gradient end color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.PanelHeaderGradientEnd", "Represents 2nd background gradient color of panel header.")]
		public Color PanelHeaderGradientEnd
		{
			get { return _panelHeaderGradientEnd; }
			set
			{
				_panelHeaderGradientEnd = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the PanelHeaderGradientEnd should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializePanelHeaderGradientEnd()
		{
			return (this._panelHeaderGradientEnd != _baseTheme._panelHeaderGradientEnd);
		}
		/// <summary>
		/// Reset the PanelHeaderGradientEnd 
		/// to the default
		/// </summary>
		protected void ResetPanelHeaderGradientEnd()
		{
			this.PanelHeaderGradientEnd = _baseTheme._panelHeaderGradientEnd;
		}

		/// <summary>
		/// Gets or sets the section header foreground color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SectionHeaderForeColor", "Represents foreground color of section header.")]
		public Color SectionHeaderForeColor
		{
			get { return _sectionHeaderFore; }
			set
			{
				_sectionHeaderFore = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the SectionHeaderForeColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeSectionHeaderForeColor()
		{
			return (this._sectionHeaderFore != _baseTheme._sectionHeaderFore);
		}
		/// <summary>
		/// Reset the SectionHeaderForeColor 
		/// to the default
		/// </summary>
		protected void ResetSectionHeaderForeColor()
		{
			this.SectionHeaderForeColor = _baseTheme._sectionHeaderFore;
		}

		/// <summary>
		/// Gets or sets the section header gradient begin color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SectionHeaderGradientBegin", "Represents 1st background gradient color of section header.")]
		public Color SectionHeaderGradientBegin
		{
			get { return _sectionHeaderGradientBegin; }
			set
			{
				_sectionHeaderGradientBegin = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the SectionHeaderGradientBegin should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeSectionHeaderGradientBegin()
		{
			return (this._sectionHeaderGradientBegin != _baseTheme._sectionHeaderGradientBegin);
		}
		/// <summary>
		/// Reset the SectionHeaderGradientBegin 
		/// to the default
		/// </summary>
		protected void ResetSectionHeaderGradientBegin()
		{
			this.SectionHeaderGradientBegin = _baseTheme._sectionHeaderGradientBegin;
		}

		/// <summary>
		/// Gets or sets the section header gradient end color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SectionHeaderGradientEnd", "Represents 2nd background gradient color of section header.")]
		public Color SectionHeaderGradientEnd
		{
			get { return _sectionHeaderGradientEnd; }
			set
			{
				_sectionHeaderGradientEnd = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the SectionHeaderGradientEnd should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeSectionHeaderGradientEnd()
		{
			return (this._sectionHeaderGradientEnd != _baseTheme._sectionHeaderGradientEnd);
		}
		/// <summary>
		/// Reset the SectionHeaderGradientEnd 
		/// to the default
		/// </summary>
		protected void ResetSectionHeaderGradientEnd()
		{
			this.SectionHeaderGradientEnd = _baseTheme._sectionHeaderGradientEnd;
		}

		/// <summary>
		/// Gets or sets the light separator color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SeparatorLightColor", "Represents color of horizontal rule in C1NavBar section header.")]
		public Color SeparatorLightColor
		{
			get { return _separatorLight; }
			set
			{
				_separatorLight = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the SeparatorLightColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeSeparatorLightColor()
		{
			return (this._separatorLight != _baseTheme._separatorLight);
		}
		/// <summary>
		/// Reset the SeparatorLightColor 
		/// to the default
		/// </summary>
		protected void ResetSeparatorLightColor()
		{
			this.SeparatorLightColor = _baseTheme._separatorLight;
		}

		/// <summary>
		/// Gets or sets the normal separator color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.SeparatorNormalColor", "Represents color of horizontal rule between C1NavBar sections.")]
		public Color SeparatorNormalColor
		{
			get { return _separatorNormal; }
			set
			{
				_separatorNormal = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the SeparatorNormalColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeSeparatorNormalColor()
		{
			return (this._separatorNormal != _baseTheme._separatorNormal);
		}
		/// <summary>
		/// Reset the SeparatorNormalColor 
		/// to the default
		/// </summary>
		protected void ResetSeparatorNormalColor()
		{
			this.SeparatorNormalColor = _baseTheme._separatorNormal;
		}

		/// <summary>
		/// Gets or sets the grip start color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.GripGradientBegin", "Represents 1st gradient color of grip line.")]
		public Color GripGradientBegin
		{
			get { return _gripGradientBegin; }
			set
			{
				_gripGradientBegin = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the GripGradientBegin should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeGripGradientBegin()
		{
			return (this._gripGradientBegin != _baseTheme._gripGradientBegin);
		}
		/// <summary>
		/// Reset the GripGradientBegin 
		/// to the default
		/// </summary>
		protected void ResetGripGradientBegin()
		{
			this.GripGradientBegin = _baseTheme._gripGradientBegin;
		}

		/// <summary>
		/// Gets or sets the grip end color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.GripGradientEnd", "Represents 2nd gradient color of grip line.")]
		public Color GripGradientEnd
		{
			get { return _gripGradientEnd; }
			set
			{
				_gripGradientEnd = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the GripGradientEnd should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeGripGradientEnd()
		{
			return (this._gripGradientEnd != _baseTheme._gripGradientEnd);
		}
		/// <summary>
		/// Reset the GripGradientEnd 
		/// to the default
		/// </summary>
		protected void ResetGripGradientEnd()
		{
			this.GripGradientEnd = _baseTheme._gripGradientEnd;
		}

		/// <summary>
		/// Gets or sets the button normal foreground color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonNormalForeColor", "Represents foreground color of button in normal state.")]
		public Color ButtonNormalForeColor
		{
			get { return _buttonNormalFore; }
			set
			{
				_buttonNormalFore = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonNormalForeColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonNormalForeColor()
		{
			return (this._buttonNormalFore != _baseTheme._buttonNormalFore);
		}
		/// <summary>
		/// Reset the ButtonNormalForeColor 
		/// to the default
		/// </summary>
		protected void ResetButtonNormalForeColor()
		{
			this.ButtonNormalForeColor = _baseTheme._buttonNormalFore;
		}

		/// <summary>
		/// Gets or sets the button normal gradient begin color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonNormalGradientBegin", "Represents 1st gradient color of button background in normal state.")]
		public Color ButtonNormalGradientBegin
		{
			get { return _buttonNormalGradientBegin; }
			set
			{
				_buttonNormalGradientBegin = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonNormalGradientBegin should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonNormalGradientBegin()
		{
			return (this._buttonNormalGradientBegin != _baseTheme._buttonNormalGradientBegin);
		}
		/// <summary>
		/// Reset the ButtonNormalGradientBegin 
		/// to the default
		/// </summary>
		protected void ResetButtonNormalGradientBegin()
		{
			this.ButtonNormalGradientBegin = _baseTheme._buttonNormalGradientBegin;
		}

		/// <summary>
		/// Gets or sets the button normal gradient end color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonNormalGradientEnd", "Represents 2nd gradient color of button background in normal state.")]
		public Color ButtonNormalGradientEnd
		{
			get { return _buttonNormalGradientEnd; }
			set
			{
				_buttonNormalGradientEnd = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonNormalGradientEnd should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonNormalGradientEnd()
		{
			return (this._buttonNormalGradientEnd != _baseTheme._buttonNormalGradientEnd);
		}
		/// <summary>
		/// Reset the ButtonNormalGradientEnd 
		/// to the default
		/// </summary>
		protected void ResetButtonNormalGradientEnd()
		{
			this.ButtonNormalGradientEnd = _baseTheme._buttonNormalGradientEnd;
		}

		/// <summary>
		/// Gets or sets the button highlighted foreground color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonHighlightedForeColor", "Represents foreground color of button when it is highlighted.")]
		public Color ButtonHighlightedForeColor
		{
			get { return _buttonHighlightedFore; }
			set
			{
				_buttonHighlightedFore = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonHighlightedForeColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonHighlightedForeColor()
		{
			return (this._buttonHighlightedFore != _baseTheme._buttonHighlightedFore);
		}
		/// <summary>
		/// Reset the ButtonHighlightedForeColor 
		/// to the default
		/// </summary>
		protected void ResetButtonHighlightedForeColor()
		{
			this.ButtonHighlightedForeColor = _baseTheme._buttonHighlightedFore;
		}

		/// <summary>
		/// Gets or sets the button highlighted gradient begin color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonHighlightedGradientBegin", "Represents 1st gradient color of button background when it is highlighted.")]
		public Color ButtonHighlightedGradientBegin
		{
			get { return _buttonHighlightedGradientBegin; }
			set
			{
				_buttonHighlightedGradientBegin = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonHighlightedGradientBegin should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonHighlightedGradientBegin()
		{
			return (this._buttonHighlightedGradientBegin != _baseTheme._buttonHighlightedGradientBegin);
		}
		/// <summary>
		/// Reset the ButtonHighlightedGradientBegin 
		/// to the default
		/// </summary>
		protected void ResetButtonHighlightedGradientBegin()
		{
			this.ButtonHighlightedGradientBegin = _baseTheme._buttonHighlightedGradientBegin;
		}

		/// <summary>
		/// Gets or sets the button highlighted gradient end color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonHighlightedGradientEnd", "Represents 2nd gradient color of button background when it is highlighted.")]
		public Color ButtonHighlightedGradientEnd
		{
			get { return _buttonHighlightedGradientEnd; }
			set
			{
				_buttonHighlightedGradientEnd = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonHighlightedGradientEnd should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonHighlightedGradientEnd()
		{
			return (this._buttonHighlightedGradientEnd != _baseTheme._buttonHighlightedGradientEnd);
		}
		/// <summary>
		/// Reset the ButtonHighlightedGradientEnd 
		/// to the default
		/// </summary>
		protected void ResetButtonHighlightedGradientEnd()
		{
			this.ButtonHighlightedGradientEnd = _baseTheme._buttonHighlightedGradientEnd;
		}

		/// <summary>
		/// Gets or sets the button pressed foreground color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonPressedForeColor", "Represents foreground color of button when it is pressed.")]
		public Color ButtonPressedForeColor
		{
			get { return _buttonPressedFore; }
			set
			{
				_buttonPressedFore = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonPressedForeColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonPressedForeColor()
		{
			return (this._buttonPressedFore != _baseTheme._buttonPressedFore);
		}
		/// <summary>
		/// Reset the ButtonPressedForeColor 
		/// to the default
		/// </summary>
		protected void ResetButtonPressedForeColor()
		{
			this.ButtonPressedForeColor = _baseTheme._buttonPressedFore;
		}

		/// <summary>
		/// Gets or sets the button pressed gradient begin color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonPressedGradientBegin", "Represents 1st gradient color of button background when it is pressed.")]
		public Color ButtonPressedGradientBegin
		{
			get { return _buttonPressedGradientBegin; }
			set
			{
				_buttonPressedGradientBegin = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonPressedGradientBegin should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonPressedGradientBegin()
		{
			return (this._buttonPressedGradientBegin != _baseTheme._buttonPressedGradientBegin);
		}
		/// <summary>
		/// Reset the ButtonPressedGradientBegin 
		/// to the default
		/// </summary>
		protected void ResetButtonPressedGradientBegin()
		{
			this.ButtonPressedGradientBegin = _baseTheme._buttonPressedGradientBegin;
		}

		/// <summary>
		/// Gets or sets the button pressed gradient end color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonPressedGradientEnd", "Represents 2nd gradient color of button background when it is pressed.")]
		public Color ButtonPressedGradientEnd
		{
			get { return _buttonPressedGradientEnd; }
			set
			{
				_buttonPressedGradientEnd = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonPressedGradientEnd should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonPressedGradientEnd()
		{
			return (this._buttonPressedGradientEnd != _baseTheme._buttonPressedGradientEnd);
		}
		/// <summary>
		/// Reset the ButtonPressedGradientEnd 
		/// to the default
		/// </summary>
		protected void ResetButtonPressedGradientEnd()
		{
			this.ButtonPressedGradientEnd = _baseTheme._buttonPressedGradientEnd;
		}

		/// <summary>
		/// Gets or sets the button checked foreground color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonCheckedForeColor", "Represents foreground color of button when it is in checked state.")]
		public Color ButtonCheckedForeColor
		{
			get { return _buttonCheckedFore; }
			set
			{
				_buttonCheckedFore = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonCheckedForeColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonCheckedForeColor()
		{
			return (this._buttonCheckedFore != _baseTheme._buttonCheckedFore);
		}
		/// <summary>
		/// Reset the ButtonCheckedForeColor 
		/// to the default
		/// </summary>
		protected void ResetButtonCheckedForeColor()
		{
			this.ButtonCheckedForeColor = _baseTheme._buttonCheckedFore;
		}

		/// <summary>
		/// Gets or sets the button checked gradient begin color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonCheckedGradientBegin", "Represents 1st gradient color of button background when it is in checked state.")]
		public Color ButtonCheckedGradientBegin
		{
			get { return _buttonCheckedGradientBegin; }
			set
			{
				_buttonCheckedGradientBegin = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonCheckedGradientBegin should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonCheckedGradientBegin()
		{
			return (this._buttonCheckedGradientBegin != _baseTheme._buttonCheckedGradientBegin);
		}
		/// <summary>
		/// Reset the ButtonCheckedGradientBegin 
		/// to the default
		/// </summary>
		protected void ResetButtonCheckedGradientBegin()
		{
			this.ButtonCheckedGradientBegin = _baseTheme._buttonCheckedGradientBegin;
		}

		/// <summary>
		/// Gets or sets the button checked gradient end color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.ButtonCheckedGradientEnd", "Represents 2nd gradient color of button background when it is in checked state.")]
		public Color ButtonCheckedGradientEnd
		{
			get { return _buttonCheckedGradientEnd; }
			set
			{
				_buttonCheckedGradientEnd = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Determine whether the ButtonCheckedGradientEnd should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeButtonCheckedGradientEnd()
		{
			return (this._buttonCheckedGradientEnd != _baseTheme._buttonCheckedGradientEnd);
		}
		/// <summary>
		/// Reset the ButtonCheckedGradientEnd 
		/// to the default
		/// </summary>
		protected void ResetButtonCheckedGradientEnd()
		{
			this.ButtonCheckedGradientEnd = _baseTheme._buttonCheckedGradientEnd;
		}

		/// <summary>
		/// Gets or sets the border color of the C1NavBar control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1NavBarTheme.BorderColor", "Represents border color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				_borderColor = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}
		/// <summary>
		/// Restores every palette colour to the current base palette through the property setters.
		/// Each call repaints the owner separately, and the order does not matter because the
		/// resets are independent. The Extra, Shared and style members are not touched.
		/// </summary>
		internal void ResetAllColors()
		{
			ResetBorderColor();
			ResetButtonCheckedForeColor();
			ResetButtonCheckedGradientBegin();
			ResetButtonCheckedGradientEnd();
			ResetButtonHighlightedForeColor();
			ResetButtonHighlightedGradientBegin();
			ResetButtonHighlightedGradientEnd();
			ResetButtonNormalForeColor();
			ResetButtonNormalGradientBegin();
			ResetButtonNormalGradientEnd();
			ResetButtonPressedForeColor();
			ResetButtonPressedGradientBegin();
			ResetButtonPressedGradientEnd();
			ResetGripGradientBegin();
			ResetGripGradientEnd();
			ResetPanelHeaderForeColor();
			ResetPanelHeaderGradientBegin();
			ResetPanelHeaderGradientEnd();
			ResetSectionHeaderForeColor();
			ResetSectionHeaderGradientBegin();
			ResetSectionHeaderGradientEnd();
			ResetSeparatorLightColor();
			ResetSeparatorNormalColor();
		}
		/// <summary>
		/// Determine whether the BorderColor should be serialized,
		/// </summary>
		/// <returns>
		/// Boolean
		/// </returns>
		protected bool ShouldSerializeBorderColor()
		{
			return (this._borderColor != _baseTheme._borderColor);
		}
		/// <summary>
		/// Reset the BorderColor 
		/// to the default
		/// </summary>
		protected void ResetBorderColor()
		{
			this.BorderColor = _baseTheme._borderColor;
		}

		#endregion

		#region private members

		/// <summary>
		/// These fields are internal so ApplyPredefinedTheme can read another instance's values
		/// directly, and presumably so rendering code can too. Writing them directly skips both the
		/// repaint and any serialization check.
		/// </summary>
		internal Color _panelHeaderFore;
		internal Color _panelHeaderGradientBegin;
		internal Color _panelHeaderGradientEnd;
		internal Color _sectionHeaderFore;
		internal Color _sectionHeaderGradientBegin;
		internal Color _sectionHeaderGradientEnd;
		internal Color _separatorLight;
		internal Color _separatorNormal;
		internal Color _gripGradientBegin;
		internal Color _gripGradientEnd;
		internal Color _buttonNormalFore;
		internal Color _buttonNormalGradientBegin;
		internal Color _buttonNormalGradientEnd;
		internal Color _buttonHighlightedFore;
		internal Color _buttonHighlightedGradientBegin;
		internal Color _buttonHighlightedGradientEnd;
		internal Color _buttonPressedFore;
		internal Color _buttonPressedGradientBegin;
		internal Color _buttonPressedGradientEnd;
		internal Color _buttonCheckedFore;
		internal Color _buttonCheckedGradientBegin;
		internal Color _buttonCheckedGradientEnd;
		internal Color _borderColor;

		/// <summary>
		/// These colours are not part of any palette. ApplyPredefinedTheme, ApplyVisualStyle and
		/// ResetAllColors never change them, and there are no ShouldSerialize or Reset methods for
		/// them.
		/// </summary>
		private Color _extraColor1;
		private Color _extraColor4;
		private Color _extraColor3;
		private Color _extraColor2;
		private Color _extraColor5;

		/// <summary>
		/// Unlike the Shared members below, the Extra setters repaint the owner.
		/// </summary>
		internal Color ExtraColor1
		{
			get { return _extraColor1; }
			set
			{
				_extraColor1 = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color ExtraColor2
		{
			get { return _extraColor2; }
			set
			{
				_extraColor2 = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color ExtraColor3
		{
			get { return _extraColor3; }
			set
			{
				_extraColor3 = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color ExtraColor4
		{
			get { return _extraColor4; }
			set
			{
				_extraColor4 = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}

		internal Color ExtraColor5
		{
			get { return _extraColor5; }
			set
			{
				_extraColor5 = value;
				if (_owner != null)
					_owner.Invalidate();
			}
		}

		/// <summary>
		/// The Shared setters only store the value and do not invalidate the owner. Callers must
		/// repaint themselves if the change should show immediately.
		/// </summary>
		internal Color SharedColor1
		{
			get { return _full_theme_selection; }
			set { _full_theme_selection = value; }
		}
		internal Color SharedColor2
		{
			get { return _full_theme_shine; }
			set { _full_theme_shine = value; }
		}
		internal Color SharedColor3
		{
			get { return _full_theme_border; }
			set { _full_theme_border = value; }
		}
		internal Color SharedColor4
		{
			get { return _full_theme_frame_normal; }
			set { _full_theme_frame_normal = value; }
		}
		internal Color SharedColor5
		{
			get { return _full_theme_frame_hot; }
			set { _full_theme_frame_hot = value; }
		}
		internal Color SharedColor6
		{
			get { return _full_theme_frame_pressed; }
			set { _full_theme_frame_pressed = value; }
		}

		/// <summary>
		/// These styles are stored and returned by reference. Nothing here creates, copies or
		/// resets them, so they stay null until something assigns them.
		/// </summary>
		internal NavBarElementStyle SharedStyle1
		{
			get { return _full_theme_hi_normal; }
			set { _full_theme_hi_normal = value; }
		}
		internal NavBarElementStyle SharedStyle2
		{
			get { return _full_theme_hi_selected; }
			set { _full_theme_hi_selected = value; }
		}
		internal NavBarElementStyle SharedStyle3
		{
			get { return _full_theme_hi_checked; }
			set { _full_theme_hi_checked = value; }
		}
		internal NavBarElementStyle SharedStyle4
		{
			get { return _full_theme_lo_normal; }
			set { _full_theme_lo_normal = value; }
		}
		internal NavBarElementStyle SharedStyle5
		{
			get { return _full_theme_lo_selected; }
			set { _full_theme_lo_selected = value; }
		}
		internal NavBarElementStyle SharedStyle6
		{
			get { return _full_theme_lo_checked; }
			set { _full_theme_lo_checked = value; }
		}
		internal NavBarElementStyle SharedStyle7
		{
			get { return _full_theme_panel; }
			set { _full_theme_panel = value; }
		}
		#endregion

		#region private methods

		#region shared theme members

		private Color _full_theme_selection;
		private Color _full_theme_shine;
		private Color _full_theme_border;
		private Color _full_theme_frame_normal;
		private Color _full_theme_frame_hot;
		private Color _full_theme_frame_pressed;

		private NavBarElementStyle _full_theme_hi_normal;
		private NavBarElementStyle _full_theme_hi_selected;
		private NavBarElementStyle _full_theme_hi_checked;

		private NavBarElementStyle _full_theme_lo_normal;
		private NavBarElementStyle _full_theme_lo_selected;
		private NavBarElementStyle _full_theme_lo_checked;

		private NavBarElementStyle _full_theme_panel;
		#endregion

		#region theme implementation

		/// <summary>
		/// Copies a predefined palette into this instance. When a previous palette is recorded, a
		/// colour is replaced only if it still equals that palette's value. This way, colours the
		/// developer changed survive a theme switch. For example, switching from Classic to Blue
		/// moves an untouched BorderColor from (128,128,128) to (0,45,150), while a BorderColor set
		/// to red stays red. A colour the developer set to exactly the old palette's value counts
		/// as unchanged and is replaced.
		/// </summary>
		private void ApplyPredefinedTheme(ThemeKind value)
		{
			C1NavBarTheme source = null;

			// The value must be one of the five kinds below. Any other value leaves source null,
			// and the first dereference of source then throws NullReferenceException.
			switch (value)
			{
				case ThemeKind.Classic:
					source = _classicTheme;
					break;
				case ThemeKind.Blue:
					source = _blueTheme;
					break;
				case ThemeKind.OliveGreen:
					source = _olivegreenTheme;
					break;
				case ThemeKind.Silver:
					source = _silverTheme;
					break;
				case ThemeKind.Royale:
					source = _royaleTheme;				
					break;
			}

			// The fields are compared with Color equality, which also compares the colour's name
			// and kind, not just ARGB. A named colour such as Color.White therefore differs from
			// the FromArgb(255,255,255) stored in the palettes, and it survives the switch as an
			// override.
			if (_baseTheme != null)
			{
				#region baseTheme != null
				// Each field is handled on its own, so any subset of overrides is kept. A new
				// colour property must get its own pair of lines here and in the else branch, or
				// it will never follow a theme change.
				if (this._panelHeaderFore == this._baseTheme._panelHeaderFore)
					this._panelHeaderFore = source._panelHeaderFore;

				if (this._panelHeaderGradientBegin == this._baseTheme._panelHeaderGradientBegin)
					this._panelHeaderGradientBegin = source._panelHeaderGradientBegin;

				if (this._panelHeaderGradientEnd == this._baseTheme._panelHeaderGradientEnd)
					this._panelHeaderGradientEnd = source._panelHeaderGradientEnd;

				if (this._sectionHeaderFore == this._baseTheme._sectionHeaderFore)
					this._sectionHeaderFore = source._sectionHeaderFore;

				if (this._sectionHeaderGradientBegin == this._baseTheme._sectionHeaderGradientBegin)
					this._sectionHeaderGradientBegin = source._sectionHeaderGradientBegin;

				if (this._sectionHeaderGradientEnd == this._baseTheme._sectionHeaderGradientEnd)
					this._sectionHeaderGradientEnd = source._sectionHeaderGradientEnd;

				if (this._separatorLight == this._baseTheme._separatorLight)
					this._separatorLight = source._separatorLight;

				if (this._separatorNormal == this._baseTheme._separatorNormal)
					this._separatorNormal = source._separatorNormal;

				if (this._gripGradientBegin == this._baseTheme._gripGradientBegin)
					this._gripGradientBegin = source._gripGradientBegin;

				if (this._gripGradientEnd == this._baseTheme._gripGradientEnd)
					this._gripGradientEnd = source._gripGradientEnd;

				if (this._buttonNormalFore == this._baseTheme._buttonNormalFore)
					this._buttonNormalFore = source._buttonNormalFore;

				if (this._buttonNormalGradientBegin == this._baseTheme._buttonNormalGradientBegin)
					this._buttonNormalGradientBegin = source._buttonNormalGradientBegin;

				if (this._buttonNormalGradientEnd == this._baseTheme._buttonNormalGradientEnd)
					this._buttonNormalGradientEnd = source._buttonNormalGradientEnd;

				if (this._buttonHighlightedFore == this._baseTheme._buttonHighlightedFore)
					this._buttonHighlightedFore = source._buttonHighlightedFore;

				if (this._buttonHighlightedGradientBegin == this._baseTheme._buttonHighlightedGradientBegin)
					this._buttonHighlightedGradientBegin = source._buttonHighlightedGradientBegin;

				if (this._buttonHighlightedGradientEnd == this._baseTheme._buttonHighlightedGradientEnd)
					this._buttonHighlightedGradientEnd = source._buttonHighlightedGradientEnd;

				if (this._buttonPressedFore == this._baseTheme._buttonPressedFore)
					this._buttonPressedFore = source._buttonPressedFore;

				if (this._buttonPressedGradientBegin == this._baseTheme._buttonPressedGradientBegin)
					this._buttonPressedGradientBegin = source._buttonPressedGradientBegin;

				if (this._buttonPressedGradientEnd == this._baseTheme._buttonPressedGradientEnd)
					this._buttonPressedGradientEnd = source._buttonPressedGradientEnd;

				if (this._buttonCheckedFore == this._baseTheme._buttonCheckedFore)
					this._buttonCheckedFore = source._buttonCheckedFore;

				if (this._buttonCheckedGradientBegin == this._baseTheme._buttonCheckedGradientBegin)
					this._buttonCheckedGradientBegin = source._buttonCheckedGradientBegin;

				if (this._buttonCheckedGradientEnd == this._baseTheme._buttonCheckedGradientEnd)
					this._buttonCheckedGradientEnd = source._buttonCheckedGradientEnd;

				if (this._borderColor == this._baseTheme._borderColor)
					this._borderColor = source._borderColor;

				#endregion
		}
			else
			{
				#region baseTheme == null
				// This is the first application, from the public constructor or from the ThemeKind
				// setter before any base exists. There are no overrides to keep yet, so every
				// colour is taken from the palette.
				this._panelHeaderFore = source._panelHeaderFore;
				this._panelHeaderGradientBegin = source._panelHeaderGradientBegin;
				this._panelHeaderGradientEnd = source._panelHeaderGradientEnd;
				this._sectionHeaderFore = source._sectionHeaderFore;
				this._sectionHeaderGradientBegin = source._sectionHeaderGradientBegin;
				this._sectionHeaderGradientEnd = source._sectionHeaderGradientEnd;
				this._separatorLight = source._separatorLight;
				this._separatorNormal = source._separatorNormal;
				this._gripGradientBegin = source._gripGradientBegin;
				this._gripGradientEnd = source._gripGradientEnd;
				this._buttonNormalFore = source._buttonNormalFore;
				this._buttonNormalGradientBegin = source._buttonNormalGradientBegin;
				this._buttonNormalGradientEnd = source._buttonNormalGradientEnd;
				this._buttonHighlightedFore = source._buttonHighlightedFore;
				this._buttonHighlightedGradientBegin = source._buttonHighlightedGradientBegin;
				this._buttonHighlightedGradientEnd = source._buttonHighlightedGradientEnd;
				this._buttonPressedFore = source._buttonPressedFore;
				this._buttonPressedGradientBegin = source._buttonPressedGradientBegin;
				this._buttonPressedGradientEnd = source._buttonPressedGradientEnd;
				this._buttonCheckedFore = source._buttonCheckedFore;
				this._buttonCheckedGradientBegin = source._buttonCheckedGradientBegin;
				this._buttonCheckedGradientEnd = source._buttonCheckedGradientEnd;
				this._borderColor = source._borderColor;
				#endregion
			}

			// These two assignments must stay after the comparisons above, which read the old
			// _baseTheme. After this point, ShouldSerialize and Reset methods compare against and
			// restore to the new palette.
			this._style = value;
			// This holds a reference to the shared static palette, not a copy. Changing a colour
			// on that static instance changes the defaults seen by every theme built on it.
			this._baseTheme = source;
		}

		#endregion

		#endregion
	}
}

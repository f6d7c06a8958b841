/*
 * Groups the style objects of a C1NavBar. NavBarStyle holds grip, button, panel, section and
 * separator styles, and NavBarPanelStyle holds a header and a border style, all created in the
 * constructors for the same owner. Each child is exposed to designer serialization as Content
 * through ShouldSerializeX/ResetX pairs that forward to the child's ShouldSerialize and
 * ResetStyle. A container reports it should serialize when any child does. Its ResetStyle switches
 * FireEvents off on itself and every child, resets them, restores the previous flag and then calls
 * RaiseStyleChanged once.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.Win.CalviNix.Localization;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	public class NavBarStyle : NavBarBaseStyle, IDisposable
	{
		#region Fields

		private NavBarGripStyle _grip;
		private NavBarCommonButtonStyle _button;
		private NavBarPanelStyle _panel;
		private NavBarSectionStyle _section;
		private NavBarSeparatorStyle _separator;

		#endregion Fields

		#region Constructors and disposal

		/// <summary>
		/// Child styles are created here and exposed through getter-only properties, so callers
		/// keep seeing the same instances.
		/// </summary>
		internal NavBarStyle(C1NavBar owner) : base(owner)
		{
			_grip = new NavBarGripStyle(owner);
			_button = new NavBarCommonButtonStyle(owner);
			_panel = new NavBarPanelStyle(owner);
			_section = new NavBarSectionStyle(owner);
			_separator = new NavBarSeparatorStyle(owner);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Disposes the button and panel styles only on the explicit Dispose path; with disposing
		/// false nothing is released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (_button != null)
					_button.Dispose();
				if (_panel != null)
					_panel.Dispose();
			}
		}
		#endregion Constructors and disposal

		#region NavBarStyle members

		#region Style

		#region Grip
		[C1Category("Appearance")]
		[C1Description("NavBarStyle.Grip", "Represents style of grip.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarGripStyle Grip
		{
			get
			{
				return _grip;
			}
		}

		/// <summary>
		/// The ShouldSerializeX and ResetX names follow the .NET designer convention for property
		/// X, which finds these methods by reflection.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeGrip()
		{
			return Grip.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetGrip()
		{
			Grip.ResetStyle();
		}
		#endregion Grip

		#region Buttons
		[C1Category("Appearance")]
		[C1Description("NavBarStyle.Button", "Represents style of buttons.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarCommonButtonStyle Button
		{
			get
			{
				return _button;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeButton()
		{
			return Button.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetButton()
		{
			Button.ResetStyle();
		}
		#endregion Buttons

		#region Panel
		[C1Category("Appearance")]
		[C1Description("NavBarStyle.Panel", "Represents style of panels.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarPanelStyle Panel
		{
			get
			{
				return _panel;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializePanel()
		{
			return Panel.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetPanel()
		{
			// Only reset if something to reset
			Panel.ResetStyle();
		}

		#endregion Panel

		#region Sections

		[C1Category("Appearance")]
		[C1Description("NavBarStyle.Section", "Represents style of sections.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarSectionStyle Section
		{
			get
			{
				return _section;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSection()
		{
			return Section.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSection()
		{
			Section.ResetStyle();
		}
		#endregion Sections

		#region Separator
		[C1Category("Appearance")]
		[C1Description("NavBarStyle.Separator", "Represents style of separator.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarSeparatorStyle Separator
		{
			get
			{
				return _separator;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSeparator()
		{
			return Separator.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSeparator()
		{
			Separator.ResetStyle();
		}
		#endregion Separator

		/// <summary>
		/// Setting the flag pushes the same value to all five child styles, so a bulk change
		/// silences them together. Reading returns only the base flag.
		/// </summary>
		internal bool FireEvents
		{
			get
			{
				return base.FireEvents;
			}
			set
			{
				base.FireEvents = value;
				Grip.FireEvents = value;
				Panel.FireEvents = value;
				Button.FireEvents = value;
				Section.FireEvents = value;
				Separator.FireEvents = value;
			}
		}

        /// <summary>
        /// True when any child has non-default values; the || chain stops at the first child that
        /// does.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return ShouldSerializeButton() || ShouldSerializePanel() 
                || ShouldSerializeSection() || ShouldSerializeSeparator()
                || ShouldSerializeGrip();
        }

        /// <summary>
        /// When nothing needs resetting, the method returns without raising an event. Otherwise the
        /// children are reset silently, the previous FireEvents value is restored, and one change
        /// notification covers the whole reset.
        /// </summary>
        internal override void ResetStyle()
        {
			if (ShouldSerialize())
			{
				bool bFireEvents = FireEvents;
				FireEvents = false;

				// Reset
				ResetSection();
				ResetPanel();
                ResetGrip();
				ResetButton();
				ResetSeparator();

				FireEvents = bFireEvents;
				RaiseStyleChanged();
			}
        }

				#endregion Style
		#endregion NavBarStyle members

	}

	/// <summary>
	/// Panel style made of a header style and a border style; it follows the same serialize, reset
	/// and event pattern as NavBarStyle.
	/// </summary>
	public class NavBarPanelStyle : NavBarBaseStyle, IDisposable
	{
#region Fields
		private NavBarPanelHeaderStyle _header;
		private NavBarBorderStyle _border;
#endregion Fields

#region Constructors
		internal NavBarPanelStyle(C1NavBar owner) : base(owner)
		{
			_header = new NavBarPanelHeaderStyle(owner);
			_border = new NavBarBorderStyle(owner);
		}
#endregion Constructors
#region Dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Disposes the header style on the explicit Dispose path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (_header != null)
					_header.Dispose();
			}
		}
		#endregion Dispose

		#region NavBarPanelStyle members

		#region Style

		#region Header
		[C1Category("Appearance")]
		[C1Description("NavBarPanelStyle.Header", "Represents style of panel header.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarPanelHeaderStyle Header
		{
			get
			{
				return _header;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHeader()
		{
			return _header.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHeader()
		{
			Header.ResetStyle();
		}
		#endregion Header

		#region Border

		[C1Category("Appearance")]
		[C1Description("NavBarPanelStyle.Border", "Gets style for the panel border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NavBarBorderStyle Border
		{
			get
			{
				return _border;
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBorder()
		{
			return _border.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBorder()
		{
			Border.ResetStyle();
		}
		#endregion Border

		/// <summary>
		/// Setting the flag also sets it on Border and Header.
		/// </summary>
		internal bool FireEvents
		{
			get
			{
				return base.FireEvents;
			}
			set
			{
				base.FireEvents = value;
				Border.FireEvents = value;
				Header.FireEvents = value;
			}
		}

        /// <summary>
        /// Resets header then border with events off, and raises one change notification only when
        /// either of them had something to reset.
        /// </summary>
        internal override void ResetStyle()
        {
			if (ShouldSerialize())
			{
				bool bFireEvents = FireEvents;
				FireEvents = false;

				// Reset
				ResetHeader();
				ResetBorder();

				FireEvents = bFireEvents;
				RaiseStyleChanged();
			}
        }

		internal override bool ShouldSerialize()
		{
			return ShouldSerializeHeader() || ShouldSerializeBorder();
		}
				#endregion Style
		#endregion NavBarPanelStyle members

	}
}

/*
 * Groups the styles of a navigation bar section, which here consist only of the header style
 * created for the same owner in the constructor. Serialization checks, resets and the FireEvents
 * switch are all forwarded to that header, so the section counts as changed exactly when its
 * header does.
 */
namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents style for section.
	/// </summary>
	public class NavBarSectionStyle : NavBarBaseStyle
	{
		private NavBarSectionHeaderStyle _header;

		/// <summary>
		/// Initializes a new instance of the <see cref="NavBarSectionStyle"/> class.
		/// </summary>
		public NavBarSectionStyle(C1NavBar owner) 
			: base(owner)
		{
			_header = new NavBarSectionHeaderStyle(owner);
		}

		/// <summary>
		/// Gets object that specifies style for section header. 
		/// </summary>
		[C1.Win.CalviNix.Localization.C1Category("Appearance")]
		[C1.Win.CalviNix.Localization.C1Description("NavBarSectionStyle.Header", "Represents style of section header.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public NavBarSectionHeaderStyle Header
		{
			get
			{
				return _header;
			}
		}

		#region internal

		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal bool ShouldSerializeHeader()
		{
			return _header.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude=true), SmartAssembly.Attributes.DoNotObfuscate()]
		internal void ResetHeader()
		{
			Header.ResetStyle();
		}

		/// <summary>
		/// This hides the base property rather than overriding it, so the value reaches the header
		/// only when it is set through a NavBarSectionStyle reference; a set through the base type
		/// changes this object alone.
		/// </summary>
		internal new bool FireEvents
		{
			get
			{
				return base.FireEvents;
			}
			set
			{
				base.FireEvents = value;
				Header.FireEvents = value;
			}
		}

		internal override void ResetStyle()
		{
			ResetHeader();
		}

		internal override bool ShouldSerialize()
		{
			return ShouldSerializeHeader();
		}

		#endregion
	}
}

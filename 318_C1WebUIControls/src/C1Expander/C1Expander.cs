using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1HeaderContentControl;

using System.Reflection;
using C1.Util.Licensing;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1Expander
{
	/// <summary>The C1Expander control consists of two parts: the header and the content.
	///  Clicking the header displays or hides the content area.</summary>
	[ToolboxData( "<{0}:C1Expander Width=\"100px\" Height=\"200px\" HeaderSize=\"25px\" runat=\"server\">"
		+ "<Header>Header</Header>"
		+ "<Content>" + "Content" + "</Content>"
		+ "</{0}:C1Expander>" )]
	[ToolboxBitmap( typeof( C1Expander ), "C1Expander.png" )]
	[Designer( "C1.Web.UI.Design.C1ExpanderDesigner, C1.Web.UI.Design.3" )]
	[ParseChildren( true )]
	[PersistChildren( false )]
	[DefaultProperty( "ExpandDirection" )]
	[LicenseProviderAttribute()]
	[Localizable( true )]
	public class C1Expander : C1HeaderContentControl.C1HeaderContentControl, INamingContainer, Interfaces.IC1ThemeSupport
	{
		#region Header and content panel class names

		/// <summary>
		/// Both panel class names must be set here because the base control reads these fields when
		/// it builds the header and content panels.
		/// </summary>
		protected override void SetHeaderContentClassNames()
		{
			_headerPanelClassName = "C1eHeaderPanel";
			_contentPanelClassName = "C1eContentPanel";
		}

		#endregion Header and content panel class names

		#region construct, dispose, license validation

		/// <summary>Initializes a new instance of the <see cref="C1Expander">C1Expander</see> control.</summary>
		public C1Expander()
		{
		}
		/// <summary>Initializes a new instance of the <see cref="C1Expander">C1Expander</see> control.</summary>
		public C1Expander( string headerText )
			: base( headerText )
		{
		}

		internal override void VerifyLicense()
		{
			// A localhost request counts as licensed even when validation itself fails.
			LicenseInfo licInfo = ProviderInfo.Validate( typeof( C1Expander ), this );
			_productLicensed = licInfo.IsValid || licInfo.IsLocalHost;
		}
		internal override void InternalVerifyLicense( string key )
		{
			// Validates against the calling assembly and the given key, so a subclass can pass its
			// own key from its constructor.
			LicenseInfo licInfo = ProviderInfo.Validate( typeof( C1Expander ), this, Assembly.GetCallingAssembly(), key );
			_productLicensed = licInfo.IsValid || licInfo.IsLocalHost;
		}

		#endregion construct, dispose, license validation

		#region client-side postback settings

		/// <summary>
		/// Gets or sets a value indicating whether or not 
		/// the control posts back to the server 
		/// each time a user interacts with the control. 
		/// </summary>
		[Description( "Sets or retrieves a value that indicates whether or not the control posts back to the server each time a user interacts with the control. " )]
		[Category( "Behavior" ), DefaultValue( false ), Json( true, true, false )]
		[LayoutAttribute( LayoutType.None )]
		public bool AutoPostBack
		{
			get
			{
				// An unset value reads as false, so AutoPostBack defaults to off and only an
				// explicit true enables postback.
				return ( ViewState[ "AutoPostBack" ] != null && (bool)ViewState[ "AutoPostBack" ] );
			}
			set
			{
				ViewState[ "AutoPostBack" ] = value;
			}
		}

		/// <summary>
		/// Gets the JavaScript that causes postback to the server. 
		/// </summary>
		[Json(true, true, "")]
		[Browsable( false ), DefaultValue( "" )]
		public string AutoPostBackEventReference
		{
			get 
			{
				// Page is not available at design time, so the reference is built only at run
				// time.
				if ( !IsDesignMode )
				{
					if ( AutoPostBack )
						return Page.ClientScript.GetPostBackEventReference( this, "AutoPostBack" );
				}
				// The empty string tells the client script that no postback should be made.
				return "";
			}
		}

		#endregion client-side postback settings

		#region control methods, properties

		/// <summary>
		/// Gets or sets a value that determines whether the panel is in an expanded state. 
		/// </summary>
		[Description( "Gets or sets a value that determines whether the panel is in an expanded state." )]
		[NotifyParentProperty( true )]
		[DefaultValue( true )]
		[Json( true )]
		[RefreshProperties( RefreshProperties.All )]
		public virtual bool Expanded
		{
			get
			{
				// An unset value reads as true, so an expander starts open; subclasses may
				// override this default.
				return (bool?)ViewState[ "Expanded" ] ?? true;
			}

			set
			{
				ViewState[ "Expanded" ] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the direction the UI expands in.
		/// </summary>
		[DefaultValue( C1ExpandDirection.Bottom )]
		[Json( true, true, C1ExpandDirection.Bottom )]
		public virtual C1ExpandDirection ExpandDirection
		{
			get
			{
				// An unset value reads as Bottom, which also makes DetermineOrientation return
				// Vertical.
				return (C1ExpandDirection?)ViewState[ "ExpandDirection" ] ?? C1ExpandDirection.Bottom;
			}

			set
			{
				ViewState[ "ExpandDirection" ] = value;
			}
		}

		/// <summary>
		/// Gets or sets the animation used to expand the content.
		/// </summary>
		[Description( "Expand Animation effect." )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[DefaultValue( AnimationEffect.None )]
		[Json( true, true, AnimationEffect.None )]
		public virtual AnimationEffect ExpandAnimation
		{
			get
			{
				if ( ViewState[ "ExpandAnimation" ] != null )
				{
					return (AnimationEffect)ViewState[ "ExpandAnimation" ];
				}
				return AnimationEffect.None;
			}
			set
			{
				ViewState[ "ExpandAnimation" ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the animation used to collapse the content.
		/// </summary>
		[Description( "Collapse Animation effect." )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[DefaultValue( AnimationEffect.None )]
		[Json( true, true, AnimationEffect.None )]
		[LayoutAttribute( LayoutType.None )]
		public virtual AnimationEffect CollapseAnimation
		{
			get
			{
				if ( ViewState[ "CollapseAnimation" ] != null )
				{
					return (AnimationEffect)ViewState[ "CollapseAnimation" ];
				}
				return AnimationEffect.None;
			}
			set
			{
				ViewState[ "CollapseAnimation" ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the duration of the animation effect to collapse the content. 
		/// </summary>
		[Description( "Collapse Animation duration in milliseconds." )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[DefaultValue( 500 )]
		[Json( true, true, 500 )]
		[LayoutAttribute( LayoutType.None )]
		public virtual int CollapseDuration
		{
			get
			{
				if ( ViewState[ "CollapseDuration" ] != null )
				{
					return (int)ViewState[ "CollapseDuration" ];
				}
				return 500;
			}
			set
			{
				// Values below 1 are ignored and the previous duration stays, so the getter never
				// returns zero or a negative number.
				if ( value < 1 )
					return;
				ViewState[ "CollapseDuration" ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the duration of the animation effect to expand the content. 
		/// </summary>
		[Description( "Expand Animation duration in milliseconds." )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[DefaultValue( 500 )]
		[Json( true, true, 500 )]
		[LayoutAttribute( LayoutType.None )]
		public virtual int ExpandDuration
		{
			get
			{
				if ( ViewState[ "ExpandDuration" ] != null )
				{
					return (int)ViewState[ "ExpandDuration" ];
				}
				return 500;
			}
			set
			{
				// Same rule as CollapseDuration: a value of 0 or less is dropped silently and the
				// old value is kept.
				if ( value < 1 )
					return;
				ViewState[ "ExpandDuration" ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the Easing method for the expand animation.
		/// </summary>
		[Description( "Specifies the transition for expand animation." )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[DefaultValue( Easing.Swing )]
		[Json( true, true, Easing.Swing )]
		[LayoutAttribute( LayoutType.None )]
		public virtual Easing ExpandEasing
		{
			get
			{
				if ( ViewState[ "ExpandEasing" ] != null )
				{
					return (Easing)ViewState[ "ExpandEasing" ];
				}
				return Easing.Swing;
			}
			set
			{
				ViewState[ "ExpandEasing" ] = value;
			}
		}
		/// <summary>
		/// Gets or sets the Easing function to use for the collapse animation.
		/// </summary>
		[Description( "Specifies the transition for collapse animation." )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[DefaultValue( Easing.Swing )]
		[LayoutAttribute( LayoutType.None )]
		[Json( true, true, Easing.Swing )]
		public virtual Easing CollapseEasing
		{
			get
			{
				if ( ViewState[ "CollapseEasing" ] != null )
				{
					return (Easing)ViewState[ "CollapseEasing" ];
				}
				return Easing.Swing;
			}
			set
			{
				ViewState[ "CollapseEasing" ] = value;
			}
		}
		#region client script

		/// <summary>
		/// Overrides <see cref="Control.GetScriptDescriptors">Control.GetScriptDescriptors</see>.
		/// </summary>
		/// <returns>A slightly adjusted collection.
		/// </returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			// Only this control's own descriptor is returned and the base list is not merged, so
			// the client type is always C1Expander.
			List<ScriptDescriptor> descriptors = new List<ScriptDescriptor>();

			ScriptControlDescriptor scriptControlDescriptor = new ScriptControlDescriptor( "C1.Web.UI.Controls.C1Expander.C1Expander", ClientID );

			descriptors.Add( scriptControlDescriptor );
			return descriptors;
		}

		/// <summary>
		/// Overrides <see cref="Control.GetScriptReferences">Control.GetScriptReferences</see>.
		/// </summary>
		/// <returns>A slightly adjusted collection.
		/// </returns>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> refrences = base.GetScriptReferences();
			refrences.Add( ___GetExpanderScriptReference() );

			return refrences;
		}

		internal static ScriptReference ___GetExpanderScriptReference()
		{
			// The script is embedded in the controls assembly; NotifyScriptLoaded lets the script
			// manager wait for it before creating the client control.
			return new ScriptReference( "C1.Web.UI.Controls.C1Expander.Resources.C1ExpanderClient.js", "C1.Web.UI.Controls.3" ) { NotifyScriptLoaded = true, };
		}

		#endregion client script

		#endregion control methods, properties

		#region theme support

		/// <summary>
		/// See also <see cref="C1.Web.UI.Interfaces.IC1ThemeSupport.EmbeddedVisualStyles">IC1ThemeSupport.EmbeddedVisualStyles</see>.
		/// </summary>
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				// These names must match the embedded theme resources; VisualStyle values outside
				// this list do not have an embedded style.
				return new string[] { "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista" };
			}
		}

		/// <summary>
		/// See also <see cref="C1.Web.UI.Interfaces.IC1ThemeSupport.RenderDesignTimeStyleSheets">IC1ThemeSupport.RenderDesignTimeStyleSheets</see>.
		/// </summary>
		public override void RenderDesignTimeStyleSheets( HtmlTextWriter writer, bool beforeVisualStyle )
		{
			// Design-time stylesheets are written inline only in the designer; at run time
			// RegisterRunTimeStyleSheets is used.
			if ( !IsDesignMode )
				return;

			// The common stylesheet goes before the visual-style sheet, so theme rules can
			// override it.
			if ( beforeVisualStyle )
			{
				string url = "C1.Web.UI.Controls.C1Expander.Resources.C1Expander.css";
				ThemeHelper.RenderDesignTimeStyleSheet( writer, url, true );
			}
		}

		/// <summary>
		/// See also <see cref="C1.Web.UI.Interfaces.IC1ThemeSupport.RegisterRunTimeStyleSheets">IC1ThemeSupport.RegisterRunTimeStyleSheets</see>.
		/// </summary>
		public override void RegisterRunTimeStyleSheets( bool beforeVisualStyle )
		{
			if ( beforeVisualStyle )
			{
				string url = this.Page.ClientScript.GetWebResourceUrl( this.GetType(), "C1.Web.UI.Controls.C1Expander.Resources.C1Expander.css" );
				// For example, "...?d=x&t=123" becomes "...?d=x&amp;t=123" so that the emitted
				// markup is valid XHTML.
				url = url.Replace( "&t", "&amp;t" ); // allow XHTML strict compliance
				// The fixed key keeps this stylesheet from being registered twice when several
				// expanders share one page.
				ThemeHelper.RegisterRunTimeStyleSheet( url, "C1Expander_common_css" );
			}
		}

		#endregion theme support

		#region event handling and internal methods

		/// <summary>
		/// Overrides InternalLoadPostData.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		protected override bool InternalLoadPostData( Hashtable data )
		{
			// Base state is loaded first, so the client-posted Expanded value wins over anything
			// the base restored.
			bool result = base.InternalLoadPostData( data );

			// A missing key leaves Expanded at its view-state value, so a partial post does not
			// collapse the panel.
			if ( data != null && data[ "Expanded" ] != null )
			{
				Expanded = ParseBool( data[ "Expanded" ] );
			}
			return result;
		}

		/// <summary>
		/// Overrides InternalRaisePostbackServerEvents
		/// </summary>
		protected override void InternalRaisePostbackServerEvents()
		{
			base.InternalRaisePostbackServerEvents();
		}
		/// <summary>
		/// Overridden. Determines whether the content pane is displayed.
		/// </summary>
		/// <returns>true -- Expanded; otherwise, false.</returns>
		protected override bool DetermineIsExpanded()
		{
			return Expanded;
		}
		/// <summary>
		/// Overridden. Determines which side the content is displayed on.
		/// </summary>
		protected override C1ExpandDirection DetermineContentSide()
		{
			return ExpandDirection;
		}

		protected override Orientation DetermineOrientation()
		{
			// Bottom and Top stack the header and content vertically; Left and Right (any other
			// value) lay them out horizontally.
			switch ( ExpandDirection )
			{
				case C1ExpandDirection.Bottom : 
				case C1ExpandDirection.Top :
					return Orientation.Vertical;
			}

			return Orientation.Horizontal;
		}

		/// <summary>
		/// Overridden. Gets the CSS class name that is applied to the top selector element.
		/// </summary>
		/// <returns>A string.</returns>
		protected override string GetTopSelectorCssClassName()
		{
			return "C1Expander";
		}

		/// <summary>
		/// Overridden. Gets the CSS class name for the set of visual style classes. 
		/// </summary>
		/// <returns></returns>
		protected override string GetVisualStyleCssClassName()
		{
			string vst = VisualStyle;
			// With no visual style, no style class is emitted instead of a bare "C1Expander_"
			// prefix.
			if ( vst == string.Empty )
			{
				return "";
			}
			return string.Format( "C1Expander_{0}", vst );
		}
		protected override ContentPanel CreateContentPanel()
		{
			// Only the content scrolls; the header panel below uses ScrollBars.None so its text
			// never shows scrollbars.
			return new ContentPanel( ScrollBars.Auto, "C1eOuter", "C1eInner", "C1eContent" );
		}

		protected override ContentPanel CreateHeaderPanel()
		{
			return new ContentPanel( ScrollBars.None, "C1eOuter", "C1eInner", "C1eContent" );
		}

		#endregion event handling and internal methods

	
	}
}

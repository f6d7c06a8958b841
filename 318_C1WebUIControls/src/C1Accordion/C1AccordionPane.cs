/*
 * Adapts the expander control to serve as one pane of a C1Accordion and defines the panel type
 * that draws the pane's header and content. A pane learns its owner through SetParent, which also
 * copies the owner's Outlook UI flag. Those two fields then decide which children are added and
 * rendered, which side the content goes on, and how large the panels are. Bound header and content
 * strings are kept in fields and handed to the panels, whether the panels already exist or are
 * created later. Animation and visual style settings are hidden here, and showing or hiding a pane
 * goes through Removed and DisplayVisible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1Expander;
using C1.Util.Licensing;

namespace C1.Web.UI.Controls.C1Accordion
{
	[ToolboxItem( false )]
	public class C1AccordionPane : C1Expander.C1Expander, INamingContainer
	{
		/// <summary>
		/// Set by the constructor overload or by SetParent; when null, the content side and the
		/// panel sizes fall back to the expander's own rules.
		/// </summary>
		internal C1Accordion _accordion;
		/// <summary>
		/// Copy of the owner's OutlookUI taken in SetParent; when true, only the header is added
		/// and rendered, and design-time sizes use HeaderSize even for an expanded pane.
		/// </summary>
		private bool _outlookUIUsed;
		/// <summary>
		/// The panels last built by CreateHeaderPanel and CreateContentPanel, kept so that bound
		/// content set after creation can be passed straight to them.
		/// </summary>
		private C1AccordionPaneContentPanel _accordionPaneHeaderPanel;
		private C1AccordionPaneContentPanel _accordionPaneContentPanel;
		// Added for correct functioning pane content when CollapseEasing and ExpandEasing is set.
		private string _headerDataboundContent;
		/// <summary>
		/// Bound content is kept here until CreateContentPanel runs; a null or empty string means
		/// nothing extra is written.
		/// </summary>
		private string _contentDataboundContent;


		#region header and content panel class names

		/// <summary>
		/// These pane class names replace the expander's C1eHeaderPanel and C1eContentPanel, so
		/// styles written for plain expanders do not match accordion panes.
		/// </summary>
		protected override void SetHeaderContentClassNames()
		{
			_headerPanelClassName = "C1HeaderPanel";
			_contentPanelClassName = "C1ContentPanel";
		}

		#endregion header and content panel class names

		#region construction, dispose, license validation

		/// <summary>Initializes a new instance of the <see cref="C1AccordionPane">C1AccordionPane</see> control.</summary>
		public C1AccordionPane()
		{
			// Runs the expander's license check, which sets _productLicensed when validation
			// passes or the request is local; every constructor does this.
			InternalVerifyLicense( "LICENSE_KEY_PLACEHOLDER" );
		}

		/// <summary>Initializes a new instance of the <see cref="C1AccordionPane">C1AccordionPane</see> control.</summary>
		public C1AccordionPane( C1Accordion accordion )
		{
			// parent
			_accordion = accordion;

			InternalVerifyLicense( "LICENSE_KEY_PLACEHOLDER" );
		}
		/// <summary>Initializes a new instance of the <see cref="C1AccordionPane">C1AccordionPane</see> control.</summary>
		public C1AccordionPane( string headerText )
			: base( headerText )
		{
			InternalVerifyLicense( "LICENSE_KEY_PLACEHOLDER" );
		}

		#endregion construction, dispose, license validation

		#region control methods, properties

		/// <summary>
		/// Gets or sets the path to an image that is displayed in
		/// the navigation pane (button) when using the Outlook-style user interface. 
		/// </summary>
		[Description( "Url path for the button's image in the navigation pane when using the Outlook-style user interface." )]
		[LayoutAttribute( LayoutType.Appearance )]
		[RefreshProperties( System.ComponentModel.RefreshProperties.All )]
		[Category( "Appearance" )]
		[NotifyParentProperty( true )]
		[DefaultValue( "res:outlook_ui_default_pane_icon.gif" )]
		[Json( true, true, "" )]
		[Editor( typeof( System.Web.UI.Design.ImageUrlEditor ), typeof( UITypeEditor ) )]
		public string ButtonImageUrl
		{
			get
			{
				// Falls back to the same value as DefaultValue, so an unset url reads as the
				// default and the designer does not persist it.
				return (string)( ViewState[ "ButtonImageUrl" ] ?? "res:outlook_ui_default_pane_icon.gif" );
			}
			set
			{
				ViewState[ "ButtonImageUrl" ] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the navigation pane (button)
		/// when using the Outlook-style user interface.
		/// </summary>
		[Description( "Navigation pane button name when using the Outlook-style user interface." )]
		[DefaultValue( "" )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[Browsable( true )]
		[Json( true, true, "" )]
		[LayoutAttribute( LayoutType.None )]
		[RefreshProperties( System.ComponentModel.RefreshProperties.All )]
		public string ButtonName
		{
			get
			{
				return (string)( ViewState[ "ButtonName" ] ?? "" );
			}
			set
			{
				ViewState[ "ButtonName" ] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value whether the accordion pane will be removed from Accordion.
		/// </summary>
		[Description( "Gets or sets a value whether the accordion pane will be removed from Accordion." )]
		[Category( "Behavior" )]
		[NotifyParentProperty( true )]
		[Browsable( true )]
		[Json( true, true, false )]
		[DefaultValue( false )]
		[LayoutAttribute( LayoutType.None )]
		[RefreshProperties( System.ComponentModel.RefreshProperties.All )]
		public bool Removed
		{
			get
			{
				// An unset view state entry reads as false.
				return (bool?)ViewState[ "Removed" ] ?? false;
			}
			set
			{
				ViewState[ "Removed" ] = value;
				// Removing a pane also hides it, but clearing Removed leaves DisplayVisible as it
				// is, which is why the Visible setter restores it.
				if (value)
				{
					DisplayVisible = false;
				}
			}
		}

		#region override properties from C1 Expander

		[Bindable( false ), Browsable( false ), DefaultValue( true )]
		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			// The setter never writes base.Visible: hiding is recorded as Removed, which clears
			// DisplayVisible, and showing sets Removed back to false. Example: hiding an expanded
			// pane leaves Removed true, DisplayVisible false and Expanded false.
			set
			{
				bool wasRemoved = Removed;
				Removed = !value;
				// Showing a hidden pane again undoes the DisplayVisible that hiding it cleared.
				if ( value && wasRemoved )
				{
					DisplayVisible = true;
				}
				if ( value == false && Expanded )
				{
					Expanded = false;
				}
				// The owner's _visiblePanesVersion is zeroed on every show or hide, even when the
				// value is unchanged; 0 differs from the pane collection's Version, which starts
				// at 1 and is incremented on each change.
				if ( _accordion != null )
				{
					_accordion._visiblePanesVersion = 0;
				}
			}
		}

		#region AnimationStyle properties are hide for C1Accordion Pane
#pragma warning disable 612, 618

		/// <summary>
		/// Animation settings are hidden from the property grid and the code editor, but they still
		/// pass through to the expander's view state.
		/// </summary>
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override AnimationEffect ExpandAnimation
		{
			get
			{
				return base.ExpandAnimation;
			}
			set
			{
				base.ExpandAnimation = value;
			}
		}

		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override int ExpandDuration
		{
			get
			{
				return base.ExpandDuration;
			}
			set
			{
				base.ExpandDuration = value;
			}
		}

		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Easing ExpandEasing
		{
			get
			{
				return base.ExpandEasing;
			}
			set
			{
				base.ExpandEasing = value;
			}
		}

		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override AnimationEffect CollapseAnimation
		{
			get
			{
				return base.CollapseAnimation;
			}
			set
			{
				base.CollapseAnimation = value;
			}
		}
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override int CollapseDuration
		{
			get
			{
				return base.CollapseDuration;
			}
			set
			{
				base.CollapseDuration = value;
			}
		}
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Easing CollapseEasing
		{
			get
			{
				return base.CollapseEasing;
			}
			set
			{
				base.CollapseEasing = value;
			}
		}
#pragma warning restore 612, 618
		/// <summary>
		/// The getter always returns an empty string, so the expander's GetVisualStyleCssClassName
		/// yields no style class for a pane; the setter still stores the value in the base.
		/// </summary>
		[DefaultValue( "" ), Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override string VisualStyle
		{
			get
			{
				// visual style is set for a whole Accordion
				return "";
			}
			set
			{
				// visual style is set for a whole Accordion
				base.VisualStyle = value;
			}
		}

		/// <summary>
		/// As with VisualStyle, reading always gives an empty path, while writing goes to the base.
		/// </summary>
		[DefaultValue( "" ), Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override string VisualStylePath
		{
			get
			{
				return "";
			}
			set
			{
				base.VisualStylePath = value;
			}
		}
		#endregion AnimationStyle properties are hide for C1Accordion Pane

		/// <summary>
		/// Gets the server control identifier generated by ASP.NET. 
		/// </summary>
		[LayoutAttribute( LayoutType.Sizes )]
		public override string ID
		{
			get
			{
				// Reading ID first calls EnsureID, so ASP.NET can assign an automatic ID to a pane
				// that has none.
				EnsureID();
				return base.ID;
			}
			set
			{
				base.ID = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether the panel is in an expanded state. 
		/// </summary>
		[Description( "Gets or sets a value that determines whether the panel is in an expanded state." )]
		[DefaultValue( false )]
		public override bool Expanded
		{
			// The expander's Expanded defaults to true, but a pane starts collapsed when view
			// state holds no value.
			get
			{
				return (bool?)ViewState[ "Expanded" ] ?? false;
			}
			set
			{
				ViewState[ "Expanded" ] = value;
			}
		}

		#endregion

		/// <summary>
		/// Width is computed only at design time; at run time Unit.Empty is returned. A collapsed
		/// or Outlook-style pane with horizontal orientation is drawn as wide as HeaderSize (for
		/// example 25px); otherwise the pane's Width is used.
		/// </summary>
		protected override System.Web.UI.WebControls.Unit DetermineControlWidth()
		{
			if ( IsDesignMode )
			{
				if ( !DetermineIsExpanded() || _outlookUIUsed )
				{
					if ( DetermineOrientation() == Orientation.Horizontal )
						return this.HeaderSize;
				}
				return this.Width;
			}
			return Unit.Empty;
		}

		/// <summary>
		/// Mirrors DetermineControlWidth for height: at design time, a collapsed or Outlook-style
		/// vertical pane is as tall as HeaderSize.
		/// </summary>
		protected override Unit DetermineControlHeight()
		{
			if ( IsDesignMode )
			{
				if ( !DetermineIsExpanded() || _outlookUIUsed )
				{
					if ( DetermineOrientation() == Orientation.Vertical )
						return this.HeaderSize;
				}
				return this.Height;
			}
			return Unit.Empty;
		}

		protected override string GetTopSelectorCssClassName()
		{
			return "C1AccordionPane";
		}

		protected override void AddCreatedChildControlsToPage( bool addHeader, bool addContent, bool addContentBefore )
		{
			// The arguments are ignored: the header is always added, the content only without the
			// Outlook UI, and the content goes before the header when it is shown on the left or
			// top.
			base.AddCreatedChildControlsToPage( true, !_outlookUIUsed, DetermineContentSide() == C1ExpandDirection.Left || DetermineContentSide() == C1ExpandDirection.Top );
		}

		protected override ContentPanel CreateHeaderPanel()
		{
			// The stored bound string is copied in, so text set by SetHeaderPanelContent before
			// this panel existed is not lost.
			_accordionPaneHeaderPanel = new C1AccordionPaneContentPanel( true, this );
			_accordionPaneHeaderPanel._literalContent = this._headerDataboundContent;
			return _accordionPaneHeaderPanel;
		}

		protected override ContentPanel CreateContentPanel()
		{
			_accordionPaneContentPanel = new C1AccordionPaneContentPanel( false, this );
			_accordionPaneContentPanel._literalContent = this._contentDataboundContent;
			return _accordionPaneContentPanel;
		}

		protected override void RenderChildren( HtmlTextWriter writer )
		{
			// In Outlook style only the header panel is rendered, which matches
			// AddCreatedChildControlsToPage not adding the content panel.
			if ( !_outlookUIUsed )
			{
				base.RenderChildren( writer );
			}
			else
			{
				HeaderPanel.RenderControl( writer );
			}
		}

		#region client script

		/// <summary>
		/// Overrides GetScriptDescriptors
		/// </summary>
		/// <returns></returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			// The base descriptors are not included, so the page gets a single descriptor of the
			// accordion pane client type for this ClientID.
			List<ScriptDescriptor> descriptors = new List<ScriptDescriptor>();
			ScriptControlDescriptor scriptControlDescriptor = new ScriptControlDescriptor( "C1.Web.UI.Controls.C1Accordion.C1AccordionPane", ClientID );
			descriptors.Add( scriptControlDescriptor );
			return descriptors;
		}

		protected override List<ScriptReference> GetScriptReferences()
		{
			// The base list already holds the expander script, and the accordion client script is
			// added after it.
			List<ScriptReference> refrences = base.GetScriptReferences();
			ScriptReference script = new ScriptReference( "C1.Web.UI.Controls.C1Accordion.Resources.C1AccordionClient.js", "C1.Web.UI.Controls.3" );
			script.NotifyScriptLoaded = true;
			refrences.Add( script );
			return refrences;
		}

		#endregion client script

		#endregion control methods, properties

		#region event handling and internal methods

		/// <summary>
		/// Called by C1AccordionPaneCollection.Insert for each added pane. The Outlook flag is
		/// copied at that moment, so a later change on the owner reaches the pane only through
		/// SetOutlookUIUsed.
		/// </summary>
		internal void SetParent( C1Accordion Owner )
		{
			_accordion = Owner;

			// as only one UI style
			_outlookUIUsed = Owner.OutlookUI;
		}

		internal void SetOutlookUIUsed( bool outlookUIUsed )
		{
			_outlookUIUsed = outlookUIUsed;
		}

		internal void SetHeaderPanelContent( string headerContent )
		{
			// Controls is read only for its side effect on the child controls, before the panel
			// field is checked. An existing header panel gets the string at once, and
			// CreateHeaderPanel copies it into any panel made later.
			_ = this.Controls;
			_headerDataboundContent = headerContent;
			if ( _accordionPaneHeaderPanel != null )
			{
				_accordionPaneHeaderPanel._literalContent = _headerDataboundContent;
			}
		}

		internal void SetContentPanelContent( string contentContent )
		{
			// Same steps as SetHeaderPanelContent, applied to the content panel.
			_ = this.Controls;
			_contentDataboundContent = contentContent;
			if ( _accordionPaneContentPanel != null )
			{
				_accordionPaneContentPanel._literalContent = _contentDataboundContent;
			}
		}

		/// <summary>
		/// Overridden. Determines which side the content is displayed on.
		/// </summary>
		protected override C1ExpandDirection DetermineContentSide()
		{
			// A pane with an owner takes the accordion's ExpandDirection, so all panes of one
			// accordion put their content on the same side.
			if ( _accordion != null )
				return _accordion.ExpandDirection;

			return base.DetermineContentSide();
		}

		private string GenerateValueForIDProperty()
		{
			return "Pane" + DateTime.Now.Ticks;
		}

		#endregion event handling and internal methods
	}

	/// <summary>
	/// Serves as both the header and the content panel of a pane; the flag chooses between the
	/// header form with no scrollbars and the content form with automatic scrollbars.
	/// </summary>
	[ToolboxItem( false )]
	class C1AccordionPaneContentPanel : ContentPanel
	{
		private bool _isHeader;
		private C1AccordionPane _owner;
		/// <summary>
		/// Set by the owning pane from its bound strings and written out in RenderContents.
		/// </summary>
		internal string _literalContent;

		public C1AccordionPaneContentPanel( bool isHeader, C1AccordionPane owner )
			: base( ( isHeader ? ScrollBars.None : ScrollBars.Auto ), "C1Outer", "C1Inner", "C1Content" )
		{
			_isHeader = isHeader;
			_owner = owner;
		}

		protected override void AddAttributesToRender( HtmlTextWriter writer )
		{
			// Only the content panel is hidden for a collapsed pane; the header always renders
			// visible.
			if ( !_isHeader )
			{
				if ( !_owner.Expanded )
					writer.AddStyleAttribute( HtmlTextWriterStyle.Display, "none" );
			}
			
			if ( _owner._accordion != null )
			{
				// Set the width/height attributes for pane contents explicitly
				// to take up the maximum available space in an Accordion.
				{
					C1Accordion acc = _owner._accordion;
					// The sizes come from the accordion, not the pane: in a vertical accordion
					// every panel takes the accordion's Width, in a horizontal one its Height, and
					// an empty Unit adds no style.
					if ( acc.DetermineOrientation() == Orientation.Vertical )
					{
						if ( !acc.Width.IsEmpty )
						{
							writer.AddStyleAttribute( HtmlTextWriterStyle.Width, acc.Width.ToString() );
						}
					}
					else
					{
						if ( !acc.Height.IsEmpty )
						{
							writer.AddStyleAttribute( HtmlTextWriterStyle.Height, acc.Height.ToString() );
						}
					}
				}
				
			}
			
			base.AddAttributesToRender( writer );
		}

		protected override void RenderContents( HtmlTextWriter writer )
		{
			base.RenderContents( writer );
			// A null or empty string adds nothing; otherwise the string is written as is, after
			// the child controls.
			if ( !string.IsNullOrEmpty( _literalContent ) )
			{
				writer.Write( _literalContent );
			}
		}
	}
}

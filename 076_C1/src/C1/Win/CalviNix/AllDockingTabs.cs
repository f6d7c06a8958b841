using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using App.Util;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Stores <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> 
	/// controls and their settings, serialized to XML. This information can be restored 
	/// using the method <see cref="Restore">Restore</see>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AllDockingTabs
	{
		/// <summary>
		/// Set only by the internal constructor; an instance built by the XML deserializer leaves
		/// it null and gets its form through Restore.
		/// </summary>
		private Form form = null;

		private CalviNixDockReflector[] cmdReflectors = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.AllDockingTabs">AllDockingTabs</see>.
		/// </summary>
		public AllDockingTabs()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.AllDockingTabs">AllDockingTabs</see>.
		/// </summary>
		/// <param name="form">The form that contains <see cref="CalviNixDock"/> with <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> 
		/// controls to be serialized.</param>
		internal AllDockingTabs( Form form )
		{
			// store the form
			this.form = form;

			// add command dock reflectors
			C1Stack cmdDocks = CalviNixDock.JU(this.form, typeof(CalviNixDock) );
			// With no command docks the array stays null, and the attribute set on CommandDocks
			// affects how that null is written.
			if( cmdDocks.Count > 0 )
			{
				this.cmdReflectors = new CalviNixDockReflector[cmdDocks.Count];
				int i = 0;
				foreach( CalviNixDock cmdDock in cmdDocks )
				{
					this.cmdReflectors[i++] = new CalviNixDockReflector( cmdDock );
				}
			}
		}

		/// <summary>
		/// Array of all <see cref="CommandDocks">CommandDocks</see> of the  form. 
		/// This is a CalviNixDock attribute.
		/// </summary>		
		[System.Xml.Serialization.XmlArrayAttribute( IsNullable=false )]		
		public CalviNixDockReflector[] CommandDocks
		{
			get
			{
				return( this.cmdReflectors );
			}
			set
			{
				this.cmdReflectors = value;
			}
		}

		/// <summary>
		/// Restores all <see cref="CalviNixDockReflector">CalviNixDockReflector</see> 
		/// (and their <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> controls) 
		/// in the specified form.
		/// </summary>
		public void Restore( Form form )
		{
			// suspend layout while restoring the controls
			form.SuspendLayout();

			C1Stack cmdDocks = CalviNixDock.JU(form, typeof(CalviNixDock));
			// Only the first command dock found is used to look up each saved dock by Id; a saved
			// dock with no match is skipped.
			if( cmdDocks.Count > 0 && this.CommandDocks != null )
			{
				if( cmdDocks.Count != 0 )
				{
					foreach( CalviNixDockReflector cmdReflector in this.CommandDocks )
					{
						// Depends on K6 returning null for an unknown Id, so a layout saved from a
						// different form layout restores only what still exists.
						CalviNixDock cmd = ((CalviNixDock)cmdDocks[0]).K6(cmdReflector.Id);
						if( cmd != null )
						{
							cmdReflector.Restore( cmd );
						}
					}
				}
			}
			// Layout stays suspended until every dock has been restored, so the form does one
			// layout pass instead of one per change.
			form.ResumeLayout();
		}

		/// <summary>
		/// <see cref="System.Windows.Forms.Control">Control</see> (<see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see>) 
		/// that has the specified name and type.
		/// </summary>		
		/// <param name="parent"><see cref="System.Windows.Forms.Control">Control</see> that contains 
		/// a <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see>.</param>
		/// <param name="text">Name of the <see cref="System.Windows.Forms.Control">Control</see> 
		/// to find.</param>
		/// <param name="type">Type to check against.</param> 
		/// <returns><see cref="System.Windows.Forms.Control">Control</see> that has the 
		/// specified name and type.</returns>
		public static Control FindNamedControl( Control parent, string text, Type type )
		{
			// A null or blank name matches nothing, so unnamed controls are never returned.
			if( ControlUtils.IsNullOrBlank( text ) )
			{
				return( null );
			}

			Control retval = null;

			// Depth-first search: a direct child match wins, then anything found in its subtree,
			// then pages reachable from a docking tab's RootTab.
			foreach( Control control in parent.Controls )
			{
				if( type.IsAssignableFrom(control.GetType()) && control.Name == text )
				{
					return( control );
				}

				// MDI client children are not searched.
				if( !(control is MdiClient ) && control.Controls.Count > 0 )
				{
					retval = FindNamedControl( control, text, type );
				}

				if( retval == null && control is C1DockingTab )
				{
					// check for tabs associated with this tab
					retval = ((C1DockingTab)control).RootTab.FindPageByName(text);
				}

				if( retval != null )
				{
					return( retval );
				}
			}

			// Controls in floating tab forms are not children of the main form; they are reached
			// through OwnedForms, looking only one level below the form's single control.
			if( parent is Form )
			{
				foreach( Form f in ((Form)parent).OwnedForms )
				{
					// Only floating forms that hold exactly one control are searched.
					if( f is FloatingTabForm && f.Controls.Count == 1 )
					{
						Control control = (Control)f.Controls[0];
						if( type.IsAssignableFrom(control.GetType()) && control.Name == text )
						{
							return( control );
						}
						foreach( Control childControl in control.Controls )
						{
							if( type.IsAssignableFrom(childControl.GetType()) && childControl.Name == text )
							{
								return( childControl );
							}
						}
					}
				}
			}

			return( null );
		}
	}

	/// <summary>
	/// Stores <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> 
	/// controls and their settings, serialized to XML. This information can be restored
	/// using the method <see cref="Restore">Restore</see>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CalviNixDockReflector
	{
		/// <summary>
		/// Non-null only when capturing from a live dock; the property getters then read live
		/// values, and the backing fields hold what was deserialized.
		/// </summary>
		private CalviNixDock cmd = null;

		// data...
		private int id = 0;
		private Size s = Size.Empty;

		private C1DockingTabReflector[] docks = null;
		private C1DockingTabReflector[] drags = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.CalviNixDockReflector">CalviNixDockReflector</see>.
		/// </summary>
		public CalviNixDockReflector()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.CalviNixDockReflector">CalviNixDockReflector</see>.
		/// </summary>
		/// <param name="dock">The <see cref="CalviNixDock"/> with 
		/// <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> controls to be serialized.</param>
		internal CalviNixDockReflector( CalviNixDock dock )
		{
			// store the dock
			this.cmd = dock;

			// Tabs without a name get RuntimeDockingTab_ plus their position so they can be found
			// by name on restore; the names depend on enumeration order, so the same order is
			// needed on restore.
			C1Stack dockingTabsInDock = CalviNixDock.JU(cmd, typeof(C1DockingTab));
			int i;
			if( dockingTabsInDock.Count > 0 )
			{
				// create new array with dimension count of normal docking tabs
				this.docks = new C1DockingTabReflector[dockingTabsInDock.Count];
				i = 0;
				// get for each normal docking tab an reflector
				foreach( C1DockingTab tab in dockingTabsInDock )
				{
					// set name if it's empty
					if( tab.Name == "" )
					{
						tab.Name = "RuntimeDockingTab_" + i.ToString();
					}
					// store the reflector
					this.docks[i++] = new C1DockingTabReflector(tab);
				}
			}

			// add the drag docks
			if( cmd.ful.Count > 0 )
			{
				// create new array with dimension count of drag docking tabs
				this.drags = new C1DockingTabReflector[cmd.ful.Count];
				// drags is sized to the full floating-form count but only filled for forms holding
				// a docking tab, so trailing slots can stay null; Restore skips null entries.
				i = 0;
				foreach( object o in cmd.ful )
				{
					// A non-FloatingTabForm entry in ful would give null here and throw when
					// Controls is read.
					FloatingTabForm form = o as FloatingTabForm;

					if( form.Controls.Count > 0 && form.Controls[0] is C1DockingTab )
					{
						// get the reflector only if it contains a tab
						this.drags[i++] = new C1DockingTabReflector(form.Controls[0] as C1DockingTab);
					}
				}
			}
		}

		/// <summary>
		/// The Id of the <see cref="C1.Win.CalviNix.CalviNixDockReflector">CalviNixDockReflector</see>.
		/// </summary>
		public int Id
		{
			get
			{
				// Serialization reads the live dock's Id and Size; after deserialization the
				// stored values are returned.
				return( this.cmd != null ? this.cmd.Id : this.id );
			}
			set
			{
				this.id = value;
			}
		}

		/// <summary>
		/// The Size of the <see cref="C1.Win.CalviNix.CalviNixDockReflector">CalviNixDockReflector</see>.
		/// </summary>
		public Size Size
		{
			get
			{
				return( this.cmd != null ? this.cmd.Size : this.s );
			}
			set
			{
				this.s = value;
			}
		}

		/// <summary>
		/// Array of all <see cref="DockingTabs">DockingTabs</see>. 
		/// </summary>		
		[System.Xml.Serialization.XmlArrayAttribute( IsNullable=false )]		
		public C1DockingTabReflector[] DockingTabs
		{
			get
			{
				return( this.docks );
			}
			set
			{
				this.docks = value;
			}
		}

		/// <summary>
		/// List of all <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> controls, 
		/// inside floating tab forms. 
		/// </summary>		
		[System.Xml.Serialization.XmlArrayAttribute( IsNullable=false )]		
		public C1DockingTabReflector[] DragDockingTabs
		{
			get
			{
				return( this.drags );
			}
			set
			{
				this.drags = value;
			}
		}

		/// <summary>
		/// Restores all <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> 
		/// controls in the specified command dock.
		/// </summary>
		/// <param name="dock">The command dock that contains <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> controls to
		/// be restored.</param>
		public void Restore( CalviNixDock dock )
		{
			// if no tabs and no drags, we're done...
			if( this.docks == null && this.drags == null )
			{
				return;
			}

			// suspend layout while restoring the docks
			dock.SuspendLayout();

			if( this.docks != null )
			{
				// restore docking tabs
				foreach( C1DockingTabReflector tabReflector in this.DockingTabs )
				{
					if( tabReflector != null )
					{
						tabReflector.Restore( dock );
					}
				}
			}

			// resize...
			if( this.s.Height > 0 && this.s.Width > 0 )
			{
				// The dock is resized after its docked tabs are placed but before floating tabs
				// are restored.
				dock.Size = this.s;
			}

			if( this.drags != null )
			{
				// restore drag docking tabs
				foreach( C1DockingTabReflector tabReflector in this.DragDockingTabs )
				{
					if( tabReflector != null )
					{
						tabReflector.Restore( dock );
					}
				}
			}

			// restore the docking tabs once more
			// to make sure everything else is valid
			if( this.docks != null )
			{
				// restore docking tabs
				foreach( C1DockingTabReflector tabReflector in this.DockingTabs )
				{
					if( tabReflector != null )
					{
						tabReflector.Restore( dock );
					}
				}
			}

			// resume layout
			dock.ResumeLayout();
		}
	}

	/// <summary>
	/// Stores a <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control and the
	/// most important settings, serialized to XML. This information can be restored
	/// using the method <see cref="Restore">Restore</see>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DockingTabReflector
	{
		private C1DockingTab dockingTab = null;

		// data...
		private Size m_size = Size.Empty;
		private Point m_location = Point.Empty;
		private Rectangle m_oldBounds = Rectangle.Empty;
		private string name = string.Empty;
		private C1DockingTabPageReflector[] dockingTabPages = null;
		private int selIndex = -1;
		private bool autoHiding = false;
		private bool floating = false;
		private Point parentLocation = Point.Empty;
		private string creatorDockingTab = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.C1DockingTabReflector">C1DockingTabReflector</see>.
		/// </summary>
		public C1DockingTabReflector()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.C1DockingTabReflector">C1DockingTabReflector</see>.
		/// </summary>
		/// <param name="owner">The <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> to 
		/// serialize.</param>
		internal C1DockingTabReflector( C1DockingTab owner )
		{
			// Keeps the live tab so properties are read at serialization time, not when the
			// reflector is created.
			this.dockingTab = owner;
			// store the tab pages if any
			if( this.dockingTab.TabPages.Count > 0 )
			{
				// create new array with dimension count of tab pages
				this.dockingTabPages = new C1DockingTabPageReflector[this.dockingTab.TabPages.Count];
				int i = 0;
				// get for each tab page an reflector
				foreach( C1DockingTabPage page in this.dockingTab.TabPages )
				{
					// set name if it's empty
					if( page.Name == "" )
					{
						// Unnamed pages get RuntimeTabPage_ plus their position, which makes them
						// findable by name later; this renames the live page.
						page.Name = "RuntimeTabPage_" + i.ToString();
					}
					// store the reflector
					this.dockingTabPages[i++] = new C1DockingTabPageReflector(page);
				}
			}
		}


		/// <summary>
		/// Restores the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control 
		/// in the specified form.
		/// </summary>
		/// <param name="dock">Command dock that contains the 
		/// <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> to be restored.</param>
		public void Restore( CalviNixDock dock )
		{
			// Searching from the top-level control lets the search reach tabs in other docks and
			// in floating forms owned by the form.
			Control parent = ControlUtils.FindTopLevelControl( dock ); 

			bool replicated = false;
			C1DockingTab dockingTab = null;
			C1DockingTab creator = null;
			Control existing = AllDockingTabs.FindNamedControl( parent, this.Name, typeof( C1DockingTab ) );
			// A saved tab with no pages stands for a tab that should not show: if it exists it is
			// resized and hidden, and nothing is created.
			if( this.dockingTabPages == null )
			{
				if( existing != null )
				{
					dockingTab = existing as C1DockingTab;

					// Detached copies are not resized or hidden here.
					if( !dockingTab.IsDetachedCopy )
					{
						// set bounds of the dock window...
						if( this.AutoHiding )
						{
							// use actual size if we are going to autohide the control
							dockingTab.Size = this.OldBounds.Size;
						}
						else if( this.Size.Height > 0 )
						{
							if( this.Size.Width > 0 )
							{
								dockingTab.Size = this.Size;
							}
						}
						// hide existing control, which is a tab page
						dockingTab.Visible = false;
					}
				}
				return;
			}
			else if( existing == null )
			{
				if( ControlUtils.IsNullOrBlank(this.CreatorDockingTab) )
				{
					return;
				}
				Control creatorDockingTab = AllDockingTabs.FindNamedControl( parent, this.CreatorDockingTab, typeof( C1DockingTab ) );
				if( creatorDockingTab == null )
				{
					return;
				}

				replicated = true;
				dockingTab = new C1DockingTab();
				dockingTab.Name = this.Name;
				dockingTab.IsDetachedCopy = true;
				creator = creatorDockingTab as C1DockingTab;

				dockingTab.SetCreatorTab( creator );
				// CanCloseTabs is copied before the rest of the settings, which are copied after
				// the parent is set.
				dockingTab.CanCloseTabs = creator.CanCloseTabs;
			}
			else
			{
				dockingTab = existing as C1DockingTab;
			}

			// BeginUpdate here is paired with EndUpdate at the end; no path returns in between.
			dockingTab.BeginUpdate();

			// set bounds of the dock window...
			if( this.AutoHiding )
			{
				// use actual size if we are going to autohide the control
				dockingTab.Size = this.OldBounds.Size;
			}
			else if( this.Size.Height > 0 )
			{
				if( this.Size.Width > 0 )
				{
					dockingTab.Size = this.Size;
				}
			}

			// first set the parent for the dock window...
			if( this.Floating )
			{
				// make sure that the tab is inside a floating form
				if( dockingTab.Parent is FloatingTabForm )
				{
					// A floating tab already inside a floating form moves that form and sizes its
					// client area to the saved tab size.
					dockingTab.Parent.ClientSize = this.Size;
					dockingTab.Parent.Location = this.ParentLocation;
				}
				else
				{
					// create the floating form
					FloatingTabForm newOne = new FloatingTabForm( dockingTab, this.ParentLocation, dock );
					// A new floating form is shown without taking focus from the active window.
					newOne.ShowNoActivate();
				}
			}
			else
			{
				// first set dock to Dock.None 
				dockingTab.Dock = DockStyle.None;
				// then set parent...
				dockingTab.Parent = dock;
			}

			// ...now set the location
			dockingTab.Location = this.Location;

			// set property values
			if( replicated )
			{
				// A recreated tab copies the creator's look and behaviour so it matches the tab it
				// split from.
				dockingTab.BackgroundImage = creator.BackgroundImage;
				dockingTab.Alignment = creator.Alignment;
				dockingTab.AlignTabs = creator.AlignTabs;
				dockingTab.Animate = creator.Animate;
				dockingTab.BackColor = creator.BackColor;
				dockingTab.ForeColor = creator.ForeColor;
				dockingTab.Font = creator.Font;
				dockingTab.TabAreaBackColor = creator.TabAreaBackColor;
				dockingTab.BorderStyle = creator.BorderStyle;
				dockingTab.ShowCaption = creator.ShowCaption;
				dockingTab.CanMoveTabs = creator.CanMoveTabs;
				dockingTab.CanCloseTabs = creator.CanCloseTabs;
				dockingTab.ShowTabList = creator.ShowTabList;
				dockingTab.CanAutoHide = creator.CanAutoHide;
				dockingTab.HotTrack = creator.HotTrack;
				dockingTab.ItemSize = creator.ItemSize;
				dockingTab.Indent = creator.Indent;
				dockingTab.MultiLine = creator.MultiLine;
				dockingTab.Padding = creator.Padding;
				dockingTab.TabSizeMode = creator.TabSizeMode;
				dockingTab.SplitterWidth = creator.SplitterWidth;
				dockingTab.ShowSingleTab = creator.ShowSingleTab;
				dockingTab.ShowToolTips = creator.ShowToolTips;
				dockingTab.TabLook = creator.TabLook;
				dockingTab.TabLayout = creator.TabLayout;
				dockingTab.TabStyle = creator.TabStyle;
				dockingTab.TabsCanFocus = creator.TabsCanFocus;
				dockingTab.SelectedTabBold = creator.SelectedTabBold;
				dockingTab.TabAreaBorder = creator.TabAreaBorder;
				dockingTab.TabAreaSpacing = creator.TabAreaSpacing;
				dockingTab.TabsSpacing = creator.TabsSpacing;
				dockingTab.TextDirection = creator.TextDirection;
				dockingTab.ImageList = creator.ImageList;
			}

			// make sure the tab is visible
			if( !dockingTab.Visible )
			{
				dockingTab.Visible = true;
			}

			// move controls...
			Control control;
			// A page is moved here only if it is found by name anywhere in the form; saved pages
			// that no longer exist are ignored.
			foreach( C1DockingTabPageReflector pageReflector in this.DockingTabPages )
			{
				control = AllDockingTabs.FindNamedControl( parent, pageReflector.Name, typeof( C1DockingTabPage ) );
				if( control != null )
				{
					if( control.Parent != dockingTab )
					{
						dockingTab.Controls.Add( control );
					}
					// The child index sets the page order; pages are handled in saved order, so
					// indexes set earlier can move when later pages are inserted.
					dockingTab.Controls.SetChildIndex( control, pageReflector.ChildIndex );
					((C1DockingTabPage)control).TabVisible = pageReflector.TabVisible ;
				}
			}

			// set the selected index
			dockingTab.SelectedIndex = this.SelectedIndex;
			// Selection and auto-hide are set after all pages are in place so the saved index
			// points at the right page.
			dockingTab.AutoHiding = this.AutoHiding;
			dockingTab.LayoutRestoreMark = true;

			// resume layout
			dockingTab.EndUpdate();
		}

		/// <summary>
		/// Array of all <see cref="TabPages">TabPages</see> that belong to a 
		/// <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control. 
		/// </summary>		
		[System.Xml.Serialization.XmlArrayAttribute( IsNullable=false )]		
		public C1DockingTabPageReflector[] DockingTabPages
		{
			get
			{
				return( this.dockingTabPages );
			}
			set
			{
				this.dockingTabPages = value;
			}
		}

		/// <summary>
		/// Name of the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control.
		/// </summary>
		public string Name
		{
			get
			{
				return( this.dockingTab != null ? this.dockingTab.Name : this.name );
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Name of the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control that created
		/// this <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see>.
		/// </summary>
		public string CreatorDockingTab
		{
			get
			{
				// Uses the creator's name when the live tab has a creator; otherwise the stored
				// value, which is empty by default.
				return( this.dockingTab != null && this.dockingTab.CreatorDockingTab != null ? 
					this.dockingTab.CreatorDockingTab.Name : this.creatorDockingTab );
			}
			set
			{
				this.creatorDockingTab = value;
			}
		}

		/// <summary>
		/// Size of the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control.
		/// </summary>
		public Size Size
		{
			get
			{
				return( this.dockingTab != null ? this.dockingTab.Size : this.m_size );
			}
			set
			{
				this.m_size = value;
			}
		}

		/// <summary>
		/// Size of the control for autohiding.
		/// </summary>
		public Rectangle OldBounds
		{
			get
			{
				return( this.dockingTab != null ? this.dockingTab.DockedBounds : this.m_oldBounds );
			}
			set
			{
				this.m_oldBounds = value;
			}
		}

		/// <summary>
		/// Location of the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control.
		/// </summary>
		public Point Location
		{
			get
			{
				return( this.dockingTab != null ? this.dockingTab.Location : this.m_location );
			}
			set
			{
				this.m_location = value;
			}
		}

		/// <summary>
		/// Location of the parent control, if any.
		/// </summary>
		public Point ParentLocation
		{
			get
			{
				// For a floating tab this is the floating form's location, which Restore uses to
				// place that form again.
				return( this.dockingTab != null && this.dockingTab.Parent != null ? this.dockingTab.Parent.Location : 
					this.parentLocation );
			}
			set
			{
				this.parentLocation = value;
			}
		}


		/// <summary>
		/// Autohide state of the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control.
		/// </summary>
		public bool AutoHiding
		{
			get
			{
				return( this.dockingTab != null ? this.dockingTab.AutoHiding : this.autoHiding );
			}
			set
			{
				this.autoHiding = value;
			}
		}

		/// <summary>
		/// Floating state of the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> control.
		/// </summary>
		public bool Floating
		{
			get
			{
				return( this.dockingTab != null ? this.dockingTab.Floating : this.floating );
			}
			set
			{
				this.floating = value;
			}
		}

		/// <summary>
		/// Selected index of the <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see> contol.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return( this.dockingTab != null ? this.dockingTab.SelectedIndex : this.selIndex );
			}
			set
			{
				this.selIndex = value;
			}
		}
	}

	/// <summary>
	/// Stores a <see cref="C1.Win.CalviNix.C1DockingTabPage">C1DockingTabPage</see> 
	/// and it's name, serialized to XML.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1DockingTabPageReflector
	{
		private string name = string.Empty;
		private C1DockingTabPage dockingTabPage = null;
		private bool tabVisible = true;
		private int childIndex = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.C1DockingTabPageReflector">C1DockingTabPageReflector</see>.
		/// </summary>
		public C1DockingTabPageReflector()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.CalviNix.C1DockingTabPageReflector">C1DockingTabPageReflector</see>.
		/// </summary>
		/// <param name="owner">The <see cref="C1.Win.CalviNix.C1DockingTabPage">C1DockingTabPage</see> to serialize.</param>
		internal C1DockingTabPageReflector( C1DockingTabPage owner )
		{
			this.dockingTabPage = owner;
		}

		/// <summary>
		/// Name of the <see cref="C1.Win.CalviNix.C1DockingTabPage">C1DockingTabPage</see>.
		/// </summary>
		public string Name
		{
			get
			{
				return( this.dockingTabPage != null ? this.dockingTabPage.Name : this.name );
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Value indicating whether the <see cref="C1.Win.CalviNix.C1DockingTabPage">C1DockingTabPage</see> 
		/// should be shown or not.
		/// </summary>
		public bool TabVisible
		{
			get
			{
				return( this.dockingTabPage != null ? this.dockingTabPage.TabVisible : this.tabVisible);
			}
			set
			{
				this.tabVisible = value;
			}
		}

		/// <summary>
		/// Index of the <see cref="C1.Win.CalviNix.C1DockingTabPage">C1DockingTabPage</see> within 
		/// the controls of the parent <see cref="C1.Win.CalviNix.C1DockingTab">C1DockingTab</see>. 
		/// </summary>
		public int ChildIndex
		{
			get
			{
				// The live value is the page's position among its parent's controls and needs the
				// page to have a parent when it is read.
				return( this.dockingTabPage != null ? this.dockingTabPage.Parent.Controls.GetChildIndex(this.dockingTabPage) :
					this.childIndex );
			}
			set
			{
				this.childIndex = value;
			}
		}
	}
}

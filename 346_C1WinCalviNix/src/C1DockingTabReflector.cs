using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Reflector class needed to serialize the floating docking tab window
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1DockingTabReflector
	{
		#region Private Members
		private C1DockingTab					_owner;
		private C1DockingTabPageReflector []	_pageRef;
		private bool		_autoHiding;
		private bool		_floating;
		private Size		_size = Size.Empty;
		/// <summary>
		/// 200 is used when the XML holds no slide size.
		/// </summary>
		private int			_slideSize = 200;
		private Point		_location = Point.Empty;
		private Rectangle	_oldBounds = Rectangle.Empty;
		private string		_name = string.Empty;
		/// <summary>
		/// -1 remains when no selection was stored.
		/// </summary>
		private int			_selectedIndex = -1;
		private Point		_parentLocation = Point.Empty;
		private string		_parentName = string.Empty;
		private string		_creator = string.Empty;
		private bool		_isBand1;
		private string		_dockToRestoreTo = "";
		#endregion

		#region Constructor
		/// <summary>
		/// Empty constructor used for XML serialization
		/// </summary>
		public C1DockingTabReflector(){}
		/// <summary>
		/// This constructor will take an existing C1DockingTab and
		/// and create a set of instructions on how to recreate the
		/// floating (or hidden window) with tab pages (but not
		/// tab page controls).
		/// </summary>
		/// <param name="owner">The C1DockingTab that contains the 
		/// floating (or hidden window) and tab pages.</param>
		/// <param name="pageProperties">An array of the property names
		/// of controls that you wish to preserve in the layout for
		/// tab page controls.</param>
		internal C1DockingTabReflector(C1DockingTab owner, System.String[] pageProperties)
		{
			this._owner = owner;
			// A tab with no pages leaves _pageRef null, and Restore then only resizes and hides an
			// existing tab.
			if(_owner.TabPages.Count > 0)
			{
				_pageRef = new C1DockingTabPageReflector[_owner.TabPages.Count];
				int iCount = 0;
				foreach(C1DockingTabPage tmp in _owner.TabPages)
				{
					// Unnamed pages get a generated name because Restore matches pages by name.
					// For example, the first page becomes RuntimeTabPage_0.
					if(tmp.Name == "")
						tmp.Name = "RuntimeTabPage_" + iCount.ToString();
					_pageRef[iCount++] = new C1DockingTabPageReflector(tmp, pageProperties);
				}
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Restore the layout to the specific Windows Form
		/// Control object
		/// </summary>
		/// <param name="dock"></param>
		public void Restore(CalviNixDock dock)
		{
			Restore((Control)dock);
		}
		/// <summary>
		/// Restore the layout to the specific Windows Form
		/// Control object
		/// </summary>
		/// <param name="control"></param>
		internal void Restore(Control control)
		{
			// tab stays null when nothing is found or created. The finally block checks it before
			// hiding an auto-hiding tab.
			C1DockingTab tab = null;
			control.SuspendLayout();
			try
			{
				// All lookups search by name below the top-level parent of the target, not only
				// inside the target.
				Control theMaster = MiscHelper.MasterParent(control);
				bool IsDummy = false;
				C1DockingTab dummyCreator = null;
				Control existingTab = AllDockingTabs.FindNamedControl(theMaster, this.Name, typeof(C1DockingTab));

				// When no pages were recorded, an existing non-dummy tab only gets its size and
				// slide size and is hidden, and nothing is created. The early return still runs
				// the finally block.
				if(this._pageRef == null)
				{
					if(existingTab != null)
					{
						tab = existingTab as C1DockingTab;
						if(!tab.Dummy)
						{
							if(this.AutoHiding)
									tab.Size = this.OldBounds.Size;
							else
								if(this.Size.Height > 0)
								if(this.Size.Width > 0)
									tab.Size = this.Size;
							tab.SlideSize = this.SlideSize;
							tab.Visible = false;
						}
					}
					return;
				}
				else
				{
					// A missing tab is recreated only as a dummy of its named creator. Without a
					// creator name or a matching creator, nothing is restored.
					if(existingTab == null)
					{
						if (MiscHelper.IsEmptyString(this.CreatorDockingTab))
							return;
						Control creator = AllDockingTabs.FindNamedControl(theMaster, this.CreatorDockingTab, typeof(C1DockingTab));
						if(creator == null)
							return;
                        IsDummy = true;
						tab = new C1DockingTab(true);
						tab.Name = this.Name;
						tab.Dummy = true;
						dummyCreator = creator as C1DockingTab;

						tab.SetCreator(dummyCreator);
                        tab.CanCloseTabs = dummyCreator.CanCloseTabs;
					}
					else
						tab = existingTab as C1DockingTab;
				}

				tab.BeginUpdate();
				// Floating is restored only when the target is a CalviNixDock. An existing
				// dragger is reused and moved. Otherwise a new one is created, floated at the
				// saved parent location and reported through OnFloatingWindowCreated.
				if(this.Floating && control is CalviNixDock)
				{
					CalviNixDock floatDock = (CalviNixDock)control;
					tab.MasterDock = floatDock;
					if(tab.Parent is DockingTabDragger)
					{
						tab.Parent.ClientSize = this.Size;
						tab.Parent.Location = this.ParentLocation;
					}
					else
					{
						DockingTabDragger draggers = new DockingTabDragger(tab, this.ParentLocation, floatDock, true, this.Size, dummyCreator);

						draggers.Float(this.ParentLocation);
						DockingManagers.For(tab).OnFloatingWindowCreated(
							new FloatingWindowCreatedEventArgs(draggers));
					}
				}
				else
				{
					if(tab.Parent != control)
					{
						// The saved parent is looked up by name. When it no longer exists, the
						// target control becomes the parent.
						Control existingParent = AllDockingTabs.FindNamedControl(theMaster, this.ParentName, typeof(Control));
						tab.Parent = (existingParent != null) ? existingParent : control;
					}
				}
				// An auto-hiding tab takes the size of its docked bounds rather than Size. A
				// non-positive dimension leaves the current size.
				if(this.AutoHiding)
						tab.Size = this.OldBounds.Size;
				else
					if(this.Size.Height > 0)
					if(this.Size.Width > 0)
						tab.Size = this.Size;
				tab.Location = this.Location;
				// A newly created dummy copies its appearance and behavior from the creator.
				if(IsDummy)
				{
					tab.BackgroundImage = dummyCreator.BackgroundImage;
					tab.Alignment = dummyCreator.Alignment;
					tab.AlignTabs = dummyCreator.AlignTabs;
					tab.Animate = dummyCreator.Animate;
					tab.BackColor = dummyCreator.BackColor;
					tab.ForeColor = dummyCreator.ForeColor;
					tab.Font = dummyCreator.Font;
					tab.TabAreaBackColor = dummyCreator.TabAreaBackColor;
					tab.BorderStyle = dummyCreator.BorderStyle;
					tab.ShowCaption = dummyCreator.ShowCaption;
					tab.CanMoveTabs = dummyCreator.CanMoveTabs;
					tab.CanCloseTabs = dummyCreator.CanCloseTabs;
					tab.ShowTabList = dummyCreator.ShowTabList;
					tab.CanAutoHide = dummyCreator.CanAutoHide;
					tab.HotTrack = dummyCreator.HotTrack;
					tab.ItemSize = dummyCreator.ItemSize;
					tab.Indent = dummyCreator.Indent;
					tab.MultiLine = dummyCreator.MultiLine;
					tab.Padding = dummyCreator.Padding;
					tab.RightToLeft = dummyCreator.RightToLeft;
					tab.RightToLeftLayout = dummyCreator.RightToLeftLayout;
					tab.TabSizeMode = dummyCreator.TabSizeMode;
					tab.SplitterWidth = dummyCreator.SplitterWidth;
					tab.ShowSingleTab = dummyCreator.ShowSingleTab;
					tab.ShowToolTips = dummyCreator.ShowToolTips;
					tab.TabLook = dummyCreator.TabLook;
					tab.TabLayout = dummyCreator.TabLayout;
					tab.TabStyle = dummyCreator.TabStyle;
					tab.TabsCanFocus = dummyCreator.TabsCanFocus;
					tab.SelectedTabBold = dummyCreator.SelectedTabBold;
					tab.TabAreaBorder = dummyCreator.TabAreaBorder;
					tab.TabAreaSpacing = dummyCreator.TabAreaSpacing;
					tab.TabsSpacing = dummyCreator.TabsSpacing;
					tab.TextDirection = dummyCreator.TextDirection;
                    tab.ImageList = dummyCreator.ImageList;
					if(dummyCreator.VisualStyle == VisualStyle.Custom)
						tab.VisualStyleBase = dummyCreator.VisualStyleBase;
					tab.VisualStyle = dummyCreator.VisualStyle;
					tab.CopyThemeFrom(dummyCreator);
				}
				// DockingTabPages cannot be null here because a null array returned earlier. Pages
				// not found by name are skipped, and found ones are moved into this tab at their
				// saved ChildIndex.
				foreach(C1DockingTabPageReflector page in this.DockingTabPages)
				{
					Control existingPage = AllDockingTabs.FindNamedControl(theMaster, page.Name, typeof(C1DockingTabPage));
					if(existingPage != null)
					{
						if(existingPage.Parent != tab)
							tab.Controls.Add(existingPage);
						tab.Controls.SetChildIndex(existingPage, page.ChildIndex);
						((C1DockingTabPage)existingPage).RestoredXML = true;
						((C1DockingTabPage)existingPage).TabVisible = page.TabVisible;
						page.RestoreProperties(existingPage);
					}
				}
				// Visibility is decided after TabVisible is applied to the pages. A hidden tab is
				// shown only if it has a visible tab, and a visible tab is never hidden here.
				if(!tab.Visible && tab.HasVisibleTabs)
					tab.Visible = true;

				// Applied after the pages are in their saved order, so the index refers to that
				// order.
				tab.SelectedIndex = this.SelectedIndex;
				tab.SlideSize = this.SlideSize;
				tab.AutoHiding = this.AutoHiding;
				tab.RestoredXml = true;
				tab.IsBand1 = this.IsBand1;
				// The dock to restore to is resolved by name through the master dock. Without a
				// master dock it is left unchanged.
				if(tab.MasterDock != null)
					tab.DockToRestoreTo = tab.MasterDock.FindDock(DockToRestoreTo);
				tab.EndUpdate();
			}
			finally
			{
				// ResumeLayout balances SuspendLayout on every path, including early returns and
				// exceptions.
				control.ResumeLayout();
				if(this.AutoHiding && tab != null)
				{
					// An auto-hiding tab is shown once at page 0 and then hidden, after layout has
					// resumed.
					tab.ShowPage(0);
					tab.HidePage();
				}
			}
		}

		/// <summary>
		/// The collection of pages contained in this DockingTab.
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1DockingTabPageReflector [] DockingTabPages
		{
			get{return _pageRef;}
			set{_pageRef = value;}
		}
		/// <summary>
		/// Sets/gets the name of the floating docking tab.
		/// </summary>
		public string Name
		{
			// Every property follows this rule. While capturing, the live owner is read. After XML
			// deserialization _owner is null and the stored field is returned.
			get
			{
				if(_owner == null)
					return _name;
				return _owner.Name;
			}
			set
			{
				_name = value;
			}
		}
		/// <summary>
		/// The creator docking tab that is used to create dummy docking tabs
		/// </summary>
		public string CreatorDockingTab
		{
			get
			{
				// The stored value, empty by default, is returned when the tab has no creator.
				if(_owner == null || _owner.CreatorDockingTab == null)
					return _creator;
				return _owner.CreatorDockingTab.Name;
			}
			set
			{
				_creator = value;
			}
		}
		/// <summary>
		/// The size of the floating window that contains the docking tab.
		/// </summary>
		public Size Size
		{
			get
			{
				if(_owner == null)
					return _size;
				return _owner.Size;
			}
			set
			{
				_size = value;
			}
		}
		/// <summary>
		/// The slide size of docking tab.
		/// </summary>
		public int SlideSize
		{
			get
			{
				if(_owner == null)
					return _slideSize;
				return _owner.SlideSize;
			}
			set
			{
				_slideSize = value;
			}
		}
		/// <summary>
		/// The bounds of the docked window.
		/// </summary>
		public Rectangle OldBounds
		{
			get
			{
				if(_owner == null)
					return _oldBounds;
				return _owner.OldBounds;
			}
			set
			{
				_oldBounds = value;
			}
		}
		/// <summary>
		/// The location of the floating docking tab on the screen.
		/// </summary>
		public Point Location
		{
			get
			{
				if(_owner == null)
					return _location;
				return _owner.Location;
			}
			set
			{
				_location = value;
			}
		}
		/// <summary>
		/// The name of the parent control upon which the dock is located
		/// </summary>
		public string ParentName
		{
			get
			{
				// The live parent is preferred, and the stored value is used when there is no
				// owner or parent.
				if(_owner != null && _owner.Parent != null)
					return _owner.Parent.Name;
				return _parentName;
			}
			set
			{
				_parentName = value;
			}
		}
		/// <summary>
		/// The location of the parent floating docking tab on the screen.
		/// </summary>
		public Point ParentLocation
		{
			get
			{
				if(_owner != null && _owner.Parent != null)
					return _owner.Parent.Location;
				return _parentLocation;
			}
			set
			{
				_parentLocation = value;
			}
		}
		/// <summary>
		/// True if the floating window shows upon mouse hover
		/// </summary>
		public bool AutoHiding
		{
			get
			{
				if(_owner == null)
					return _autoHiding;
				return _owner.AutoHiding;
			}
			set
			{
				_autoHiding = value;
			}
		}
		/// <summary>
		/// Whether the tab was floating. Restore honors it only when the target is a CalviNixDock.
		/// </summary>
		public bool Floating
		{
			get
			{
				if(_owner == null)
					return _floating;
				return _owner.Floating;
			}
			set
			{
				_floating = value;
			}
		}
		/// <summary>
		/// Index to the selected tab within the docking tab window.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				if(_owner == null)
					return _selectedIndex;
				return _owner.SelectedIndex;
			}
			set
			{
				_selectedIndex = value;
			}
		}

		/// <summary>
		/// DefaultValue lets XmlSerializer omit the element when the value is false.
		/// </summary>
		[DefaultValue(false)]
		public bool IsBand1
		{
			get
			{
				if(_owner == null)
					return _isBand1;
				return _owner.IsBand1;
			}
			set
			{
				_isBand1 = value;
			}
		}

		/// <summary>
		/// DefaultValue lets XmlSerializer omit the element when no dock name is stored.
		/// </summary>
		[DefaultValue("")]
        public string DockToRestoreTo
        {
            get
            {
                if(_owner == null || _owner.DockToRestoreTo == null)
                    return _dockToRestoreTo;
                return _owner.DockToRestoreTo.Name;
            }
            set
            {
                _dockToRestoreTo = value;
            }
        }
#endregion
	}
}

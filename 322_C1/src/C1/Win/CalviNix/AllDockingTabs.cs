using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Encapulates all of the <b>DockingTab</b> controls on a form and
	/// provides methods for serializing and restoring the layout of the
	/// <b>DockingTab</b> and <b>CalviNixDock</b> controls.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class and the <see cref="C1DockingTabReflector"/>, <see cref="CalviNixDockReflector"/>, and 
	/// <see cref="C1DockingTabPageReflector"/> classes are used in restoring a form so that it
	/// closely resembles how it would have looked when it was saved.  Specifically,
	/// the serialized position, pinned state, and contents, as well as the positions
	/// of the <b>CalviNixDock</b> controls and their children are restore by the AllDockingTabs class.
	/// To save the layout of the form, create an AllDockingTabs class, passing it the form
	/// in the constructor, then serialize it.  To restore the form, deserialized the form
	/// and call the Restore() method.
	/// </para>
	/// Below is an example of how to save a form.
	/// The class contains only public members, so can be serialized by the XmlSerializer.
	/// <para>
	/// Note that you should not save the <see cref="C1DockingTab"/> controls separately,
	/// as the relative positioning of the DockingTab controls is saved with the AllDockingTabs
	/// class.
	/// </para>
	/// Here's an example of serializing a form:
	/// <code>
	/// public void Save(string fileName, Form form)
	/// {
	///		AllDockingTabs tabs = new AllDockingTabs(form, null);
	///		XmlSerializer serializer = new XmlSerializer(typeof(AllDockingTabs));
	///		FileStream fs = null;
	///		try
	///		{
	///			fs = new FileStream(fileName, FileMode.Create);
	///			serializer.Serialize(fs, tabs);
	///		}
	///		finally
	///		{
	///			if (fs != null)
	///			{
	///				fs.Close();
	///			}
	///		}
	/// }
	/// </code>
	/// Here is an example of restoring:
	/// <code>
	/// public void Restore(string fileName, Form form)
	/// {
	///		XmlSerializer serializer = new XmlSerializer(typeof(AllDockingTabs));
	///		FileStream fs = null;
	///		AllDockingTabs tabs = null;
	///
	///		try
	///		{
	///			fs = new FileStream(fileName, FileMode.Open);
	///			tabs = serializer.Deserialize(fs) as AllDockingTabs;
	///		}
	///		finally
	///		{
	///			if (fs != null)
	///			{
	///				fs.Close();
	///			}
	///		}
	///		tabs.Restore(form);
	/// }
	/// </code>
	/// </remarks>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	/// <exclude/>
	public class AllDockingTabs
	{
		private Form _form;
		private CalviNixDockReflector[] _dock;
		private C1DockingTabReflector[] _tabs;
		/// <summary>
		/// Constructor.
		/// </summary>
		public AllDockingTabs()
		{
			//
			// no-op
			//
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="form">Form containing the CalviNixDock and C1DockingTab controls.</param>
		/// <param name="propertyNames">Array of strings specifing names of C1DockingTab properties to serialize.</param>
		internal AllDockingTabs(Form form, string[] propertyNames)
		{
			_form = form;

			// collect tab controls
			C1Stack containers = CalviNixDock.CollectDocks(_form, typeof(C1DockingTab), typeof(CalviNixDock));

			// remove unsupported C1DockingTabs
			for (int i = 0; i < containers.Count; )
			{
				// The index advances only when nothing is removed, because RemoveAt shifts the
				// next item into slot i.
				if (!C1DockingTab.IsLayoutAllowed((Control)containers[i]))
				{
					containers.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			if (containers.Count > 0)
			{
				_tabs = new C1DockingTabReflector[containers.Count];

				// get all C1TabControls in the form
				int j = 0;
				foreach (C1DockingTab container in containers)
				{
					// Unnamed tabs get a generated name, because restore finds every tab by Name.
					// The index j counts only the tabs kept after filtering, so names are
					// RuntimeDockingTab_0, _1, and so on in collection order. This permanently
					// renames the live control.
					if (container.Name == "")
					{
						container.Name = "RuntimeDockingTab_" + j.ToString();
					}

					_tabs[j++] = new C1DockingTabReflector(container, propertyNames);
				}
			}

			// collect dock controls
			containers = CalviNixDock.CollectDocks(_form, typeof(CalviNixDock), null);

			// remove unsupported C1DockingTabs
			for (int i = 0; i < containers.Count; )
			{
				if (!C1DockingTab.IsLayoutAllowed((Control)containers[i]))
				{
					containers.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			if (containers.Count > 0)
			{
				_dock = new CalviNixDockReflector[containers.Count];

				// get all CalviNixDock in the form
				int j = 0;
				foreach (CalviNixDock container in containers)
				{
					_dock[j++] = new CalviNixDockReflector(container, propertyNames);
				}
			}
		}

		/// <summary>
		/// Array of <see cref="CalviNixDockReflector"/> objects.
		/// </summary>
		[XmlArrayAttribute(IsNullable=false)]
		public CalviNixDockReflector[] CommandDocks
		{
			get { return _dock; }
			set { _dock = value; }
		}

		/// <summary>
		/// Array of <see cref="C1DockingTabReflector"/> objects.
		/// </summary>
		[XmlArrayAttribute(IsNullable=false)]
		public C1DockingTabReflector[] DockingTabs
		{
			get { return _tabs; }
			set { _tabs = value; }
		}

		/// <summary>
		/// Restores a form.
		/// </summary>
		/// <param name="form">The form to restore the <b>CalviNixDock</b> and <b>C1DockingTab</b> controls to.</param>
		public void Restore(Form form)
		{
			form.SuspendLayout();

			// collect tab controls
			C1Stack containers = CalviNixDock.CollectDocks(form, typeof(C1DockingTab), typeof(CalviNixDock));

			// create and restore tabs
			if (containers.Count > 0 && _tabs != null)
			{
				foreach (C1DockingTabReflector tabReflector in DockingTabs)
				{
					if (tabReflector != null)
					{
						tabReflector.RestoreInto(form);
					}
				}
			}

			// collect dock controls
			containers = CalviNixDock.CollectDocks(form, typeof(CalviNixDock), null);

			// create and restore docks
			if (containers.Count > 0 && _dock != null)
			{
				// check if all controls belong to same parent
				Control sameParent = null;
				// The reordering below runs only when every resolvable dock shares one parent.
				// Child indexes are only meaningful within a single Controls collection.
				bool allSameParent = true;
				for (int i = 0; i < this.CommandDocks.Length; i++)
				{
					// Each dock is looked up by Id and Name first, then by Name alone. A dock that
					// neither lookup finds is skipped, not created.
					CalviNixDock dock = ((CalviNixDock)containers[0]).FindDockByIdAndName(this.CommandDocks[i].Id, this.CommandDocks[i].Name);
					if (dock == null)
					{
						// This Name-only lookup still finds a dock whose Id differs from the saved
						// one.
						dock = ((CalviNixDock)containers[0]).FindDockByName(this.CommandDocks[i].Name);
						if (dock == null)
						{
							continue;
						}
					}

					if (i == 0)
					{
						sameParent = dock.Parent;
					}
					else
					{
						if (sameParent != dock.Parent)
						{
							allSameParent = false;
							break;
						}
					}
				}

				// if all controls replace them in inverse order to avoid refresh problems
				if (allSameParent)
				{
					// Stays -1 until the first dock in CommandDocks is found. Every later dock is
					// then moved to the index after the previous one, so the docks end up adjacent
					// in saved order. Example: if the first dock sits at index 3, the next two go
					// to 4 and 5.
					int lastIndex = -1;
					for (int i = 0; i < this.CommandDocks.Length; i++)
					{
						CalviNixDock dock = ((CalviNixDock)containers[0]).FindDockByIdAndName(this.CommandDocks[i].Id, this.CommandDocks[i].Name);
						if (dock == null)
						{
							dock = ((CalviNixDock)containers[0]).FindDockByName(this.CommandDocks[i].Name);
							if (dock == null)
							{
								continue;
							}
						}
						Control parent = dock.Parent;
						// The first found dock is used as the anchor. Only later docks are moved
						// with SetChildIndex.
						if (i == 0)
						{
							lastIndex = parent.Controls.GetChildIndex(dock);
						}
						else
						{
							parent.Controls.SetChildIndex(dock, lastIndex);
						}
						lastIndex++;
					}
				}

				// restore docks
				foreach (CalviNixDockReflector dockReflector in CommandDocks)
				{
					CalviNixDock dock = ((CalviNixDock)containers[0]).FindDockByIdAndName(dockReflector.Id, dockReflector.Name);
					if (dock == null)
					{
						dock = ((CalviNixDock)containers[0]).FindDockByName(dockReflector.Name);
						if (dock == null)
						{
							continue;
						}
					}

					dockReflector.Restore(dock);
				}
			}

			// send menus and related controls to back (see #87833)
			this.SendMenuControlsToBack(form);

			form.ResumeLayout();
		}

		/// <summary>
		/// Only direct children of the control are examined, not nested ones. Docking menus are put
		/// first in the list and other menu-like controls are appended, so the docking menus get
		/// SendToBack first.
		/// </summary>
		private void SendMenuControlsToBack(Control control)
		{
			// find all menu controls in first level
			System.Collections.Generic.List<Control> menuControls = new System.Collections.Generic.List<Control>();
			foreach (Control c in control.Controls)
			{
				bool isDockingMenu = ((c is CalviNixDock) && ((CalviNixDock)c).HasToolBarChild);
				// Matching is by type name, so any control type whose name contains "Menu" or
				// "Ribbon" counts. A StatusStrip counts only when docked Top or Bottom.
				if (c.GetType().Name.Contains("Menu") || c.GetType().Name.Contains("Ribbon") || (c is StatusStrip && (c.Dock == DockStyle.Top || c.Dock == DockStyle.Bottom)) || isDockingMenu)
				{
					if (isDockingMenu)
					{
						menuControls.Insert(0, c);
					}
					else
					{
						menuControls.Add(c);
					}
				}
			}

			// execute sendToBack with all controls found
			foreach (Control c in menuControls)
			{
				// Each SendToBack moves the control to the end of the z-order. The last control in
				// the list ends up furthest back, which decides which control claims its docked
				// edge first.
				c.SendToBack();
			}
		}

		internal static bool ContainsControl(Control parent, Control child)
		{
			if (parent == null || child == null)
			{
				return false;
			}
			return parent.Contains(child);
		}

		/// <summary>
		/// Finds a named control.
		/// </summary>
		/// <param name="parent">Parent window.</param>
		/// <param name="text">Name of the parent.</param>
		/// <param name="type">Type of the control.</param>
		/// <returns>Named control.</returns>
		public static Control FindNamedControl(Control parent, string text, Type type)
		{
			// An empty name never matches and returns null. This keeps unnamed controls from being
			// matched against each other.
			if (MiscHelper.IsEmptyString(text))
			{
				return null;
			}

			Control control = null;

			foreach (Control child in parent.Controls)
			{
				// add control only of same type
				if (type.IsAssignableFrom(child.GetType()))
				{
					if (child.Name == text)
					{
						return child;
					}
				}

				// The search does not descend into MdiClient children. For anything else it
				// recurses depth-first, and the first name match wins.
				if (!(child is MdiClient) && child.Controls.Count > 0)
				{
					control = FindNamedControl(child, text, type);
				}

				// support FloatingForm
				if (control == null && child is C1DockingTab)
				{
					// Pages closed from a docking tab are no longer in the control tree, so they
					// are looked up through the root tab's closed-page store.
					control = ((C1DockingTab)child).RootTab.FindClosedPage(text);
				}

				if (control != null)
				{
					return control;
				}
			}

			// since forms can float, they can reside outside the form
			if (parent is Form)
			{
				// Floating dock forms are owned forms rather than children, so they are searched
				// separately. Only forms holding exactly one control are searched, two levels
				// deep: the hosted control and its direct children.
				foreach (Form f in ((Form)parent).OwnedForms)
				{
					if ((f is FloatingDockForm) && f.Controls.Count == 1)
					{
						Control current = f.Controls[0];
						if (type.IsAssignableFrom(current.GetType()))
						{
							if (current.Name == text)
							{
								return current;
							}
						}

						foreach (Control containedControl in current.Controls)
						{
							if (type.IsAssignableFrom(containedControl.GetType()))
							{
								if (containedControl.Name == text)
								{
									return containedControl;
								}
							}
						}
					}
				}
			}

			return null;
		}
	}

	/// <summary>
	/// Simple encapsulation of the layout and the contents of a <b>CalviNixDock</b> control.
	/// </summary>
	/// <remarks>
	/// To create this object, you must pass it a <see cref="CalviNixDock"/> control to
	/// accurately assign all of its sub-properties.
	/// <para>
	/// Serialize this object with an XmlSerializer to save the layout and contents of the
	/// <b>CalviNixDock</b> control.  Deserialize this object and call the Restore() method
	/// of this object to restore the layout and contents to a CalviNixDock control.
	/// </para>
	/// </remarks>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class CalviNixDockReflector
	{
		private CalviNixDock _dock;

		private int _id;

		private string _name;

		private Size _size = Size.Empty;
		private int _backColor;

		private C1DockingTabReflector[] _tabs;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CalviNixDockReflector()
		{
			//
			// no-op
			//
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dock"><b>CalviNixDock</b> control to represent.</param>
		internal CalviNixDockReflector(CalviNixDock dock, string[] propertyNames)
		{
			_dock = dock;

			// get tab controls
			C1Stack containers = CalviNixDock.CollectDocks(_dock, typeof(C1DockingTab), typeof(CalviNixDock));

			// remove unsupported C1DockingTabs
			for (int i = 0; i < containers.Count; )
			{
				if (!C1DockingTab.IsLayoutAllowed((Control)containers[i]))
				{
					containers.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			// serialize
			if (containers.Count > 0)
			{
				_tabs = new C1DockingTabReflector[containers.Count];

				// get all C1TabControls in the form
				int j = 0;
				foreach (C1DockingTab container in containers)
				{
					if (container.Name == "")
					{
						container.Name = "RuntimeDockingTab_" + j.ToString();
					}

					_tabs[j++] = new C1DockingTabReflector(container, propertyNames);
				}
			}

			// tabs currently floating from this dock
			if (_dock.FloatingWindows.Count > 0)
			{
				// The array is sized to the number of floating forms, but only forms whose first
				// control is a C1DockingTab fill a slot. Trailing slots can stay null, and Restore
				// skips null entries.
				this.DragDockingTabs = new C1DockingTabReflector[_dock.FloatingWindows.Count];

				int k = 0;
				foreach (FloatingDockForm floatForm in _dock.FloatingWindows)
				{
					if (floatForm.Controls.Count > 0 && floatForm.Controls[0] is C1DockingTab)
					{
						this.DragDockingTabs[k++] = new C1DockingTabReflector(floatForm.Controls[0] as C1DockingTab, propertyNames);
					}
				}
			}
		}

		/// <summary>
		/// ID of the <b>CalviNixDock</b> control.
		/// </summary>
		public int Id
		{
			// While wrapping a live dock, each property reads from the control, so serialization
			// captures current state. After deserialization the stored field is used instead.
			get { return (_dock != null) ? _dock.Id : _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Name of the <b>CalviNixDock</b> control.
		/// </summary>
		public string Name
		{
			get { return (_dock != null) ? _dock.Name : _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Size of the CalviNixDock.
		/// </summary>
		public Size Size
		{
			// On save, the size is converted with ScaleSizeToCurrentDpi. On restore, Restore
			// converts it back with ScaleSizeToBaseDpi, so the two calls must stay an inverse
			// pair.
			get { return (_dock != null) ? DpiScaling.ScaleSizeToCurrentDpi(_dock, _dock.Size) : _size; }
			set { _size = value; }
		}

		/// <summary>
		/// Color of the CalviNixDock.
		/// </summary>
		public int BackColor
		{
			get { return (_dock != null) ? _dock.BackColor.ToArgb() : _backColor; }
			set { _backColor = value; }
		}

		/// <summary>
		/// Array of <see cref="C1DockingTabReflector"/> objects.
		/// </summary>
		[XmlArrayAttribute(IsNullable=false)]
		public C1DockingTabReflector[] DockingTabs
		{
			get { return _tabs; }
			set { _tabs = value; }
		}

		/// <summary>
		/// Array of <see cref="C1DockingTabReflector"/> objects currently being dragged over the <see cref="CalviNixDock" />.
		/// </summary>
		[XmlArrayAttribute(IsNullable = false)]
		public C1DockingTabReflector[] DragDockingTabs
		{
			get;
			set;
		}

		/// <summary>
		/// Restores a <see cref="CalviNixDock"/> control.
		/// </summary>
		/// <param name="dock">Dock to restore.</param>
		public void Restore(CalviNixDock dock)
		{
			// BackColor is stored as an ARGB int, because Color itself does not serialize to XML
			// as a value. It is applied even when there are no tabs to restore.
			dock.BackColor = Color.FromArgb(_backColor);

			if (_tabs == null && this.DragDockingTabs == null)
			{
				return;
			}

			dock.SuspendLayout();

			// create and restore tabs
			if (_tabs != null)
			{
				foreach (C1DockingTabReflector tabReflector in DockingTabs)
				{
					if (tabReflector != null)
					{
						tabReflector.Restore(dock);
					}
				}
			}

			// set super old properties
			if (_size.Height > 0 && _size.Width > 0)
			{
				dock.Size = DpiScaling.ScaleSizeToBaseDpi(dock, _size);
			}

			// restore floating tabs
			if (this.DragDockingTabs != null)
			{
				foreach (C1DockingTabReflector tabReflector in DragDockingTabs)
				{
					if (tabReflector != null)
					{
						tabReflector.Restore(dock);
					}
				}
			}

			if (_tabs != null)
			{
				foreach (C1DockingTabReflector tabReflector in DockingTabs)
				{
					if (tabReflector != null)
					{
						tabReflector.Restore(dock);
					}
				}
			}

			((IDesignableContainer)dock).DragControl = null;

			dock.ResumeLayout();
		}
	}

	/// <summary>
	/// Simple encapsulation of the layout and the contents of a <b>DockingTab</b> control.
	/// </summary>
	/// <remarks>
	/// To create this object, you must pass it a <b>DockingTab</b> control to
	/// accurately assign all of its sub-properties.
	/// <para>
	/// Serialize this object with an XmlSerializer to save the layout and contents of the
	/// <b>DockingTab</b> control.  Deserialize this object and call the Restore() method
	/// of this object to restore the layout and contents to a DockingTab control.
	/// </para>
	/// </remarks>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class C1DockingTabReflector
	{
		private C1DockingTab _tab;

		private Size _size = Size.Empty;
		private int _slideSize = 200;
		private Point _location = Point.Empty;
		private Rectangle _oldBounds = Rectangle.Empty;
		private string _tabName = string.Empty;
		private int _selectedIndex = -1;
		private Point _parentLocation = Point.Empty;
		private string _parentName = string.Empty;
		private string _creator = string.Empty;

		private bool _hiding;
		private bool _floating;

		private C1DockingTabPageReflector[] _pages;

		private bool _band1 = false;
		private String _dockToRestoreTo = "";

		/// <summary>
		/// Constructor.
		/// </summary>
		public C1DockingTabReflector()
		{
			//
			// no-op
			//
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="tab"><b>DockingTab</b> control to represent.</param>
		internal C1DockingTabReflector(C1DockingTab tab, string[] propertyNames)
		{
			_tab = tab;

			// save all available tab pages
			if (_tab.TabPages.Count > 0)
			{
				_pages = new C1DockingTabPageReflector[_tab.TabPages.Count];

				int i = 0;
				foreach (C1DockingTabPage page in _tab.TabPages)
				{
					if (page.Name == "")
					{
						// Pages are likewise given generated names such as RuntimeTabPage_0 so
						// restore can find them by Name. The counter i is per tab, so two tabs can
						// both produce RuntimeTabPage_0.
						page.Name = "RuntimeTabPage_" + i.ToString();
					}

					_pages[i++] = new C1DockingTabPageReflector(page, propertyNames);
				}
			}
		}

		/// <summary>
		/// Restores a <see cref="C1DockingTab"/> to a <see cref="CalviNixDock"/> control.
		/// </summary>
		/// <param name="dock"><b>CalviNixDock</b> to restore this tab to.</param>
		public void Restore(CalviNixDock dock)
		{
			this.RestoreInto(dock);
		}

		internal void RestoreInto(Control parent)
		{
			C1DockingTab tabControl = null;
			parent.SuspendLayout();

			try
			{
				// find requested parent
				Control masterParent = MiscHelper.MasterParent(parent);

				// flag is set when no C1DockingTab is available
				bool isFloatingForm = false;
				C1DockingTab ownerTab = null;

				// check if C1DockingTab control already exists
				Control control = AllDockingTabs.FindNamedControl(masterParent, this.Name, typeof(C1DockingTab));

				// get the pages of this control
				if (this._pages == null)
				{
					// DockingTab without pages -> restore only the visible property
					if (control != null)
					{
						tabControl = control as C1DockingTab;
						if (!tabControl.DummyFlag)
						{
							// An auto-hidden tab's Size is its collapsed size, so the expanded
							// size comes from OldBounds.
							if (this.AutoHiding)
							{
								tabControl.Size = DpiScaling.ScaleSizeToBaseDpi(tabControl, this.OldBounds.Size);
							}
							else if (this.Size.Height > 0)
							{
								if (this.Size.Width > 0)
								{
									tabControl.Size = DpiScaling.ScaleSizeToBaseDpi(tabControl, this.Size);
								}
							}

							tabControl.SlideSize = DpiScaling.ScaleIntToCurrentDpi(tabControl, this.SlideSize);

							// A tab with no saved pages is kept but hidden, not removed.
							tabControl.Visible = false;
						}
					}

					return;
				}

				// did not find a needed C1DockingTab, because a FloatingForm was closed
				// so recreate a missing C1DockingTab from another similar C1DockingTab
				if (control == null)
				{
					// A tab that cannot be found can be recreated only from a named creator tab.
					// Without one, or if the creator is missing too, the entry is skipped.
					if (MiscHelper.IsEmptyString(this.CreatorDockingTab))
					{
						return;
					}

					Control other = AllDockingTabs.FindNamedControl(masterParent, this.CreatorDockingTab, typeof(C1DockingTab));
					if (other == null)
					{
						return;
					}

					isFloatingForm = true;

					// create new C1DockingTab
					tabControl = new C1DockingTab(true);
					tabControl.Name = this.Name;
					tabControl.DummyFlag = true;

					// assign important properties for a FloatingForm
					ownerTab = other as C1DockingTab;
					tabControl.SetCreatorTab(ownerTab);
					tabControl.CanCloseTabs = ownerTab.CanCloseTabs;
				}
				else
				{
					tabControl = control as C1DockingTab;
				}

				// update
				tabControl.BeginUpdate();

				// Restore Location of control in a FloatingForm! (Fix #88274)
				if (this.Floating && parent is CalviNixDock)
				{
					CalviNixDock dock = (CalviNixDock)parent;
					tabControl.MasterDock = dock;

					// check if there is an existing FloatingDockForm
					if (tabControl.Parent is FloatingDockForm)
					{
						// restore location of FloatingDockForm
						tabControl.Parent.ClientSize = DpiScaling.ScaleSizeToBaseDpi(tabControl.Parent, this.Size);
						tabControl.Parent.Location = DpiScaling.ScalePointToBaseDpi(tabControl.Parent, this.ParentLocation);
					}
					else
					{
						// create new FloatingDockForm
						FloatingDockForm floatForm = new FloatingDockForm(
							tabControl,
							DpiScaling.ScalePointToBaseDpi(tabControl, this.ParentLocation),
							dock,
							true,
							DpiScaling.ScaleSizeToBaseDpi(tabControl, this.Size),
							ownerTab);

						// make sure FloatingDockForm is positioned correctly
						floatForm.FloatAt(DpiScaling.ScalePointToBaseDpi(tabControl, this.ParentLocation));

						// raise event
						DockingManagerRegistry.GetManagersForControl(tabControl).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(floatForm));
					}
				}
				else if (tabControl.Parent != parent)
				{
					// search for parent
					Control newParent = AllDockingTabs.FindNamedControl(masterParent, this.ParentName, typeof(Control));
					tabControl.Parent = (newParent != null ? newParent : parent);
				}

				// set super old properties
				if (this.AutoHiding)
				{
					tabControl.Size = DpiScaling.ScaleSizeToBaseDpi(tabControl, this.OldBounds.Size);
				}
				else if (this.Size.Height > 0)
				{
					if (this.Size.Width > 0)
					{
						tabControl.Size = DpiScaling.ScaleSizeToBaseDpi(tabControl, this.Size);
					}
				}
				// Location is applied after Size and after reparenting, so it is relative to the
				// final parent.
				tabControl.Location = DpiScaling.ScalePointToBaseDpi(tabControl, this.Location);

				// after a restore the C1TabControl has lost all properties -> fixed
				if (isFloatingForm)
				{
					tabControl.BackgroundImage = ownerTab.BackgroundImage;
					tabControl.Alignment = ownerTab.Alignment;
					tabControl.AlignTabs = ownerTab.AlignTabs;
					tabControl.Animate = ownerTab.Animate;
					tabControl.BackColor = ownerTab.BackColor;
					tabControl.ForeColor = ownerTab.ForeColor;
					tabControl.Font = ownerTab.Font;
					tabControl.TabAreaBackColor = ownerTab.TabAreaBackColor;
					tabControl.BorderStyle = ownerTab.BorderStyle;
					tabControl.ShowCaption = ownerTab.ShowCaption;
					tabControl.CanMoveTabs = ownerTab.CanMoveTabs;
					tabControl.CanCloseTabs = ownerTab.CanCloseTabs;
					tabControl.ShowTabList = ownerTab.ShowTabList;
					tabControl.CanAutoHide = ownerTab.CanAutoHide;
					tabControl.HotTrack = ownerTab.HotTrack;
					tabControl.ItemSize = ownerTab.ItemSize;
					tabControl.Indent = ownerTab.Indent;
					tabControl.MultiLine = ownerTab.MultiLine;
					tabControl.Padding = ownerTab.Padding;
					tabControl.RightToLeft = ownerTab.RightToLeft;
					tabControl.RightToLeftLayout = ownerTab.RightToLeftLayout;
					tabControl.TabSizeMode = ownerTab.TabSizeMode;
					tabControl.SplitterWidth = ownerTab.SplitterWidth;
					tabControl.ShowSingleTab = ownerTab.ShowSingleTab;
					tabControl.ShowToolTips = ownerTab.ShowToolTips;
					tabControl.TabLook = ownerTab.TabLook;
					tabControl.TabLayout = ownerTab.TabLayout;
					tabControl.TabsCanFocus = ownerTab.TabsCanFocus;
					tabControl.SelectedTabBold = ownerTab.SelectedTabBold;
					tabControl.TabAreaBorder = ownerTab.TabAreaBorder;
					tabControl.TabAreaSpacing = ownerTab.TabAreaSpacing;
					tabControl.TabsSpacing = ownerTab.TabsSpacing;
					tabControl.TextDirection = ownerTab.TextDirection;
					tabControl.ImageList = ownerTab.ImageList;
					tabControl.TabStyle = ownerTab.TabStyle;
					if (ownerTab.VisualStyle == VisualStyle.Custom)
					{
						tabControl.VisualStyleBase = ownerTab.VisualStyleBase;
					}
					tabControl.VisualStyle = ownerTab.VisualStyle;
					tabControl.CopyThemeFrom(ownerTab);
				}

				// add tab pages to tabcontrol
				foreach (C1DockingTabPageReflector pageReflector in this.DockingTabPages)
				{
					Control page = AllDockingTabs.FindNamedControl(masterParent, pageReflector.Name, typeof(C1DockingTabPage));
					if (page != null)
					{
						if (page.Parent != tabControl)
						{
							tabControl.Controls.Add(page);
						}

						// The saved ChildIndex is applied after the page has been added, so saved
						// page order is rebuilt one page at a time in DockingTabPages order.
						tabControl.Controls.SetChildIndex(page, pageReflector.ChildIndex);
						((C1DockingTabPage)page).IsLayoutPendingFlag = true;
						((C1DockingTabPage)page).TabVisible = pageReflector.TabVisible;

						pageReflector.ApplyProperties(page);
					}
				}

				// A hidden tab is shown again only if at least one restored page has a visible
				// tab.
				if (!tabControl.Visible && tabControl.HasVisibleTabPages)
				{
					tabControl.Visible = true;
				}
				// SelectedIndex is set after pages are added and reordered, so the saved index
				// refers to the restored order.
				tabControl.SelectedIndex = this.SelectedIndex;

				// sliding size
				tabControl.SlideSize = DpiScaling.ScaleIntToCurrentDpi(tabControl, this.SlideSize);

				// auto hide
				tabControl.AutoHiding = this.AutoHiding;
				// The flag is set together with AutoHiding, and the owner dock is resolved by name
				// only when a master dock is set.
				tabControl.IsRestoredFromXml = true;

				// restore band
				tabControl.IsInMasterDock = this.IsBand1;

				if (tabControl.MasterDock != null)
					tabControl.OwnerDock = tabControl.MasterDock.FindDockByName(this.DockToRestoreTo);

				// update
				tabControl.EndUpdate();
			}
			finally
			{
				// Layout resumes in finally, so an exception does not leave the parent suspended.
				parent.ResumeLayout();

				// fix issue (#88470)
				if (this.AutoHiding && tabControl != null)
				{
					tabControl.SelectTabIndex(0);
					tabControl.CollapseSlideIfUnlocked();
				}
			}
		}

		/// <summary>
		/// Array of <see cref="C1DockingTabPageReflector"/> objects.
		/// </summary>
		[XmlArrayAttribute(IsNullable=false)]
		public C1DockingTabPageReflector[] DockingTabPages
		{
			get { return _pages; }
			set { _pages = value; }
		}

		/// <summary>
		/// Name of the <b>DockingTab</b> control.
		/// </summary>
		public string Name
		{
			get { return (_tab != null) ? _tab.Name : _tabName; }
			set { _tabName = value; }
		}

		/// <summary>
		/// Creator of the (floating) <b>DockingTab</b> control.
		/// </summary>
		public string CreatorDockingTab
		{
			get 
			{ 
				if (_tab != null && _tab.CreatorDockingTab != null)
				{ 
					return _tab.CreatorDockingTab.Name;
				}
				return _creator; 
			}
			set { _creator = value; }
		}

		/// <summary>
		/// Size of the <b>C1DockingTab</b> control.
		/// </summary>
		public Size Size
		{
			get { return (_tab != null) ? DpiScaling.ScaleSizeToCurrentDpi(_tab, _tab.Size) : _size; }
			set { _size = value; }
		}

		/// <summary>
		/// Current sliding size.
		/// </summary>
		public int SlideSize
		{
			// SlideSize is saved at base DPI and restored with ScaleIntToCurrentDpi. This is the
			// opposite direction from Size and Location, so the two conversions must be changed
			// together.
			get { return (_tab != null) ? DpiScaling.ScaleIntToBaseDpi(_tab, _tab.SlideSize) : _slideSize; }
			set { _slideSize = value; }
		}

		/// <summary>
		/// OldBounds of the <b>C1DockingTab</b> control.
		/// </summary>
		public Rectangle OldBounds
		{
			get { return (_tab != null) ? DpiScaling.ScaleRectangleToCurrentDpi(_tab, _tab.SavedBounds) : _oldBounds; }
			set { _oldBounds = value; }
		}

		/// <summary>
		/// Location of the <b>C1DockingTab</b> control.
		/// </summary>
		public Point Location
		{
			get { return (_tab != null) ? DpiScaling.ScalePointToCurrentDpi(_tab, _tab.Location) : _location; }
			set { _location = value; }
		}

		/// <summary>
		/// Parent name of the <b>C1DockingTab</b> control.
		/// </summary>
		public string ParentName
		{
			get { return (_tab != null && _tab.Parent != null) ? _tab.Parent.Name : _parentName; }
			set { _parentName = value; }
		}

		/// <summary>
		/// Parent location of the <b>C1DockingTab</b> control.
		/// </summary>
		public Point ParentLocation
		{
			get 
			{ 
				if (_tab != null && _tab.Parent != null)
				{
					Control c = _tab.Parent;
					// When the parent implements IOpacityControl, the parent is used as the DPI
					// reference for its location. Otherwise the tab is used.
					if (c is IOpacityControl)
					{
						return DpiScaling.ScalePointToCurrentDpi(c, c.Location);
					}
					return DpiScaling.ScalePointToCurrentDpi(_tab, c.Location);
				}
				return _parentLocation; 
			}
			set { _parentLocation = value; }
		}

		/// <summary>
		/// <b>AutoHiding</b> property of the <b>C1DockingTab</b> control.
		/// </summary>
		public bool AutoHiding
		{
			get { return (_tab != null) ? _tab.AutoHiding : _hiding; }
			set { _hiding = value; }
		}

		/// <summary>
		/// Gets or sets whether this <b>C1DockingTab</b> is floating.
		/// </summary>
		public bool Floating
		{
			get { return (_tab != null) ? _tab.Floating : _floating; }
			set { _floating = value; }
		}

		/// <summary>
		/// Current SelectedIndex of the <b>C1DockingTab</b>
		/// </summary>
		public int SelectedIndex
		{
			get { return (_tab != null) ? _tab.SelectedIndex : _selectedIndex; }
			set { _selectedIndex = value; }
		}

		/// <summary>
		/// Indicates that a <b>C1DockingTab</b> is current positioned in band1.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool IsBand1
		{
			get { return (_tab != null) ? _tab.IsInMasterDock : _band1; }
			set { _band1 = value; }
		}

		/// <summary>
		/// Name of the DockToRestoreTo property of the <b>C1DockingTab</b> control.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public String DockToRestoreTo
		{
			// Only the owner dock's Name is stored, and on restore RestoreControlToDock resolves
			// it by that name.
			get{ return (_tab != null && _tab.OwnerDock != null) ? _tab.OwnerDock.Name : _dockToRestoreTo; }
			set { _dockToRestoreTo = value; }
		}
	}

	/// <summary>
	/// Serializable class for a <see cref="C1DockingTabPage"/>.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class C1DockingTabPageReflector
	{
		private C1DockingTabPage _page;

		private string _name = string.Empty;

		private int _myChildIndex;

		private bool _tabVisible = true;

		/// <summary>
		/// Constructor.
		/// </summary>
		public C1DockingTabPageReflector()
		{
			//
			// no-op
			//
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="page"><b>C1DockingTabPage</b> control to represent.</param>
		internal C1DockingTabPageReflector(C1DockingTabPage page, string[] propertyNames)
		{
			_page = page;
			this.CaptureProperties(propertyNames);
		}

		/// <summary>
		/// Name of the <b>C1DockingTabPage</b> control.
		/// </summary>
		public string Name
		{
			get { return (_page != null) ? _page.Name : _name; }
			set { _name = value; }
		}

		/// <summary>
		/// TabVisible property of the <b>C1DockingTabPage</b> control.
		/// </summary>
		public bool TabVisible
		{
			get { return (_page != null) ? _page.TabVisible : _tabVisible; }
			set { _tabVisible = value; }
		}

		/// <summary>
		/// Child index for a <b>C1DockingTabPage</b> control.
		/// </summary>
		public int ChildIndex
		{
			// While a live page is attached, this reads the page's current position among its
			// parent's controls, so _page must already have a parent. After deserialization it
			// returns the stored value instead.
			get { return (_page != null) ? _page.Parent.Controls.GetChildIndex(_page) : _myChildIndex; }
			set { _myChildIndex = value; }
		}

		/// <summary>
		/// List of additional properties that should be serialized
		/// </summary>
		public SerializableProperty[] Properties { get; set; }

		#region Internal

		internal void CaptureProperties(string[] additionalProperties)
		{
			// A null list stores no extra properties, and Properties then stays null.
			if (additionalProperties == null)
			{
				return;
			}

			// get page type
			Type deviceType = _page.GetType();

			// build list
			System.Collections.Generic.List<SerializableProperty> propertyInfoList = new System.Collections.Generic.List<SerializableProperty>();

			// add additional properties
			foreach (string propertyName in additionalProperties)
			{
				// get property
				System.Reflection.PropertyInfo propertyInfo = deviceType.GetProperty(propertyName);
				if (propertyInfo != null)
				{
					object value = propertyInfo.GetValue(_page, null);

					// only string/int/bool/enum - types are supported
					if (value != null && (IsHandledType(propertyInfo.PropertyType) || (value is string)))
					{
						propertyInfoList.Add(new SerializableProperty(propertyName, value.ToString()));
					}
				}
			}

			// create list
			if (propertyInfoList.Count > 0)
			{
				// Properties is left null rather than set to an empty array when nothing
				// qualifies.
				this.Properties = propertyInfoList.ToArray();
			}
		}

		internal void ApplyProperties(Control control)
		{
			// Values that fail to parse are skipped quietly, so a malformed entry leaves that
			// property at its current value.
			if (control == null || this.Properties == null)
			{
				return;
			}

			// Get the type of the device
			Type deviceType = control.GetType();

			// set additional properties
			foreach (SerializableProperty item in this.Properties)
			{
				if (item.Name == null)
				{
					continue;
				}

				System.Reflection.PropertyInfo propertyInfo = deviceType.GetProperty(item.Name);
				if (propertyInfo != null)
				{
					// string
					if (propertyInfo.PropertyType == typeof(string))
					{
						propertyInfo.SetValue(control, item.Value, null);
					}
					// integer
					else if (propertyInfo.PropertyType == typeof(int))
					{
						int value;
						if (int.TryParse(item.Value, out value))
						{
							propertyInfo.SetValue(control, value, null);
						}
					}
					// bool
					else if (propertyInfo.PropertyType == typeof(bool))
					{
						bool value;
						if (bool.TryParse(item.Value, out value))
						{
							propertyInfo.SetValue(control, value, null);
						}
					}
					// Color
					else if (propertyInfo.PropertyType == typeof(Color))
					{
						// A Color is read first as an ARGB int, then as a known color name.
						// Anything else leaves the property unchanged.
						int value;
						if (int.TryParse(item.Value, out value))
						{
							propertyInfo.SetValue(control, Color.FromArgb(value), null);
						}
						else if (!Color.FromName(item.Value).IsEmpty)
						{
							propertyInfo.SetValue(control, Color.FromName(item.Value), null);
						}
					}
					// is enum
					else if (propertyInfo.PropertyType.IsEnum && Enum.IsDefined(propertyInfo.PropertyType, item.Value))
					{
						propertyInfo.SetValue(control, Enum.Parse(propertyInfo.PropertyType, item.Value), null);
					}
					// float
					else if (propertyInfo.PropertyType == typeof(float))
					{
						float value;
						if (float.TryParse(item.Value, out value))
						{
							propertyInfo.SetValue(control, value, null);
						}
					}
					// double
					else if (propertyInfo.PropertyType == typeof(double))
					{
						double value;
						if (double.TryParse(item.Value, out value))
						{
							propertyInfo.SetValue(control, value, null);
						}
					}
					// decimal
					else if (propertyInfo.PropertyType == typeof(decimal))
					{
						decimal value;
						if (decimal.TryParse(item.Value, out value))
						{
							propertyInfo.SetValue(control, value, null);
						}
					}
					// try anyway
					else
					{
						// Types with no dedicated branch still get the raw string assigned. Any
						// failure is swallowed, so restore continues with the remaining
						// properties.
						try
						{
							propertyInfo.SetValue(control, item.Value, null);
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// These are the types that CaptureProperties records and that ApplyProperties has a parse
		/// branch for.
		/// </summary>
		private bool IsHandledType(Type type)
		{
			return type.IsEnum || type == typeof(string) || type == typeof(int) || type == typeof(bool) ||
				type== typeof(Color) || type == typeof(float) || type == typeof(double) || type == typeof(decimal);
		}

		#endregion

		/// <summary>
		/// Descripes a property that should be serialized
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public struct SerializableProperty
		{
			/// <summary>
			/// Name of the property
			/// </summary>
			public string Name;

			/// <summary>
			/// Value of the property
			/// </summary>
			public string Value;

			/// <summary>
			/// Initializes a new instance of the <see cref="SerializableProperty"/> structure.
			/// </summary>
			public SerializableProperty(string name, string value)
			{
				Name = name;
				Value = value;
			}
		}
	}
}

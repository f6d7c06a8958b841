/*
 * Manages the docking tab's child-control hooks, resize rules against its master dock,
 * visual-style and theme selection, hover-delayed tab selection, floating of pages, and XML save
 * and restore of a form's docking layout. Every control added or removed passes through a nested
 * collection that notifies TabPages before and after the base operation. A style change flows from
 * VisualStyle into VisualStyleBase, which may pick a matching tab style, and then into a rebuilt
 * style descriptor. A theme stores a proxy and a renderer and forces VisualStyle to Custom, and
 * ResetTheme undoes both. Restoring a layout clears a per-tab restored flag across the form and
 * its owned drag forms, deserializes and restores the layout, then hides or disposes the tabs it
 * did not mention.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;

using System.IO;
using System.Xml.Serialization;
using C1.Win.Command.Localization;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Style;
using C1.Win.Command.Xml;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
    public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IC1ThemeControl, IC1ThemeControlEx
	{
		/// <summary>
		/// Replaces the default control collection so that each Add or Remove also notifies the
		/// owner's TabPages before and after the base operation, passing the owner's
		/// slide-parenting flag.
		/// </summary>
		private class C1DockingTabControlCollection : ControlCollection
		{
			private readonly C1DockingTab _owner;

			public C1DockingTabControlCollection(C1DockingTab owner)
				: base(owner)
			{
				this._owner = owner;
			}


			public override void Add(Control value)
			{
				try
				{
					// An exception from either notification or from the base add lands in the
					// catch below, so a rejected control is never left half-registered without a
					// report.
					_owner.TabPages.ControlsPageAdding(value, _owner._slideParenting);
					base.Add(value);
					_owner.TabPages.ControlsPageAdded(value, _owner._slideParenting);
				}
				catch
				{
					// In design mode a failed add shows a localized message instead of
					// propagating, which keeps the designer usable; at run time the exception is
					// rethrown.
					if (_owner.IsDesignMode)
						MessageBox.Show(Strings.DockingTabInvalidTabPageType);
					else
						throw;
				}
			}

			public override void Remove(Control value)
			{
				// The index is read before removal because the control is gone from the collection
				// afterwards; both notifications get this same original position, which is -1 for
				// a control that was not in the collection.
				int index = base.IndexOf(value);
				_owner.TabPages.ControlsPageRemoving(value, index, _owner._slideParenting);
				base.Remove(value);
				_owner.TabPages.ControlsPageRemoved(value, index, _owner._slideParenting);
			}
		}

		// static methods
		internal static CanResize EdgesCoincide(Control masterDock, Control dockingTab, bool docking, int staticBandsWidth, AnchorStyles d)
		{
			// Decides how one side of a docking tab may be resized relative to its master dock;
			// the 2-pixel tolerance applies only to the right and bottom edges, which are computed
			// as Left+Width or Top+Height. When not docking, and for any side other than the four
			// handled, the result is CanResize.
			int tolerance = 2;
			CanResize res = CanResize.CanResize;

			if (!docking)
				return res;

			int bandWidth = staticBandsWidth;
			DockStyle masterDockStyle = masterDock.Dock;

			switch(d)
			{
				case AnchorStyles.Left:
					// A tab touching the dock's left edge can move the whole side only when the
					// master docks Left. Otherwise, a master docked Right or Fill blocks the edge
					// when it sits exactly one band width in: with band width 4, Left 4 gives
					// CannotResize and Left 10 gives CanResize.
					if ( dockingTab.Left == 0 )
						if ( masterDockStyle == DockStyle.Left )
							res = CanResize.CanResizeWholeSide;
						else
							res = CanResize.CannotResize;
					else
						if ( masterDockStyle == DockStyle.Right ||
						masterDockStyle == DockStyle.Fill )
					{
						if ( dockingTab.Left == bandWidth  )
							res = CanResize.CannotResize;
					}
					break;
				case AnchorStyles.Top:
					if ( dockingTab.Top == 0 )
						if ( masterDockStyle == DockStyle.Top )
							res = CanResize.CanResizeWholeSide;
						else
							res = CanResize.CannotResize;
					else
						if ( masterDockStyle == DockStyle.Bottom ||
						masterDockStyle == DockStyle.Fill )
					{
						if ( dockingTab.Top == bandWidth )
							res = CanResize.CannotResize;
					}
					break;
				case AnchorStyles.Right:
					// The tab's right edge counts as touching the dock edge when within 2 pixels
					// of the client right: client right 300, Left 100 and Width 199 give a
					// difference of 1.
					if (  Math.Abs(dockingTab.Left + dockingTab.Width - masterDock.ClientRectangle.Right) <= tolerance )
						if ( masterDockStyle == DockStyle.Right)
							res = CanResize.CanResizeWholeSide;
						else
							res = CanResize.CannotResize;
					else
						if ( masterDockStyle == DockStyle.Left ||
						masterDockStyle == DockStyle.Fill )
					{
						// For a master docked Left or Fill, the edge is blocked one band width
						// short of the client right (right 300, band 4, tab edge 296 gives 0), or
						// whenever the client width is zero.
						if (Math.Abs(dockingTab.Left + dockingTab.Width - masterDock.ClientRectangle.Right + bandWidth) <= tolerance
							|| masterDock.ClientRectangle.Width == 0)
							res = CanResize.CannotResize;
					}
					break;
				case AnchorStyles.Bottom:
					// Mirrors the Right case using Top, Height and the client bottom.
					if (  Math.Abs(dockingTab.Top + dockingTab.Height - masterDock.ClientRectangle.Bottom) <= tolerance )
						if ( masterDockStyle == DockStyle.Bottom)
							res = CanResize.CanResizeWholeSide;
						else
							res = CanResize.CannotResize;
					else
						if ( masterDockStyle == DockStyle.Top ||
						masterDockStyle == DockStyle.Fill )
					{
						if (Math.Abs(dockingTab.Top + dockingTab.Height - masterDock.ClientRectangle.Bottom + bandWidth) <= tolerance
							|| masterDock.ClientRectangle.Height == 0)
							res = CanResize.CannotResize;
					}
					break;
				default:
					break;
			}
			return res;
		}
		/// <summary>
		/// With no master dock every side is freely resizable; otherwise the master's band width is
		/// read through ILayoutable.
		/// </summary>
		internal CanResize EdgesCoincide(AnchorStyles side)
		{
			if (_masterDock == null)
				return CanResize.CanResize;

			return EdgesCoincide(_masterDock, this, Docking, ((ILayoutable)_masterDock).BandWidth, side);
		}

		private void StartResizing()
		{
			// Only CanResizeWholeSide on the current direction hands the splitter to the master
			// dock, so the whole docked side moves. Any other result, including CannotResize, sets
			// Resizing and shows the splitter on this control alone.
			bool resizeAll = false;
			switch (_direction)
			{
				case AnchorStyles.Left:
					resizeAll = (EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide);
					break;
				case AnchorStyles.Right:
					resizeAll = (EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide);
					break;
				case AnchorStyles.Top:
					resizeAll = (EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide);
					break;
				case AnchorStyles.Bottom:
					resizeAll = (EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide);
					break;
				default:
					break;
			}

			if (resizeAll)
				TabSplitter.ShowSplitter(_masterDock, _splitterWidth, _direction, true);
			else
			{
				Resizing = true;
				TabSplitter.ShowSplitter(this, _splitterWidth, _direction, true);
			}
		}

		/// <summary>
		/// Recursively collects other docking tabs whose RootCreator is this control, without
		/// descending into MdiClient. For a Form parent it also checks owned DockingTabDragger
		/// forms, but only those holding exactly one child, and only that child.
		/// </summary>
		private void FindAllDockingTabs(Control parent, IList list)
		{
			foreach (Control child in parent.Controls)
			{
				if (child is C1DockingTab && child != this && ((C1DockingTab)child).RootCreator == this)
					list.Add(child);
				if (!(child is MdiClient) && child.Controls.Count > 0)
					FindAllDockingTabs(child, list);
			}
			if (parent is Form)
			{
				foreach (Form form in ((Form)parent).OwnedForms)
				{
					if (form is DockingTabDragger && ((Control)form).Controls.Count == 1)
					{
						Control child = ((Control)form).Controls[0];
						if (child is C1DockingTab && child != this && ((C1DockingTab)child).RootCreator == this)
							list.Add(child);
					}
				}
			}
		}
		/// <summary>
		/// Holds a Start and End value for one row of tabs, fixed at construction; the constructor
		/// takes Start first.
		/// </summary>
		private class TabRow
		{
			public readonly int End;
			public readonly int Start;

			public TabRow(int i1, int i2)
			{
				Start = i1;
				End = i2;
			}
		}

		private partial class ToolTipHelper
		{
			/// <summary>
			/// Finds a public instance method by name and exact parameter types on the component's
			/// runtime type, so a tooltip component can be driven by reflection without a
			/// compile-time type; returns null when there is no match.
			/// </summary>
			private static MethodInfo GetMethod(Component component, string methodName, Type[] types)
			{
				return component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, types, null);
			}

			/// <summary>
			/// The result is cast to string, so a method returning another type throws here.
			/// </summary>
			private static string InvokeGetToolTip(Component toolTipComponent, MethodInfo method, Control control)
			{
				return (string)method.Invoke(toolTipComponent, new object[] { control });
			}

			private static void InvokeSetToolTip(Component toolTipComponent, MethodInfo method, Control control, string text)
			{
				method.Invoke(toolTipComponent, new object[] { control, text });
			}
		}

		/// <summary>
		/// The cached tab is updated before the event is raised, so a handler or a re-entrant call
		/// sees the new tab and no duplicate event fires for the same selection.
		/// </summary>
		private void RaiseSelectedTabChanged()
		{
            if (this.SelectedTab != this._lastSelectedTab)
            {
                this._lastSelectedTab = this.SelectedTab;
                this.OnSelectedTabChanged(new EventArgs());
            }
		}

		internal void InvalidateTabs()
		{
			// Repaints only the tab strip rectangle, not the page content.
			Invalidate(_tabsArea);
		}
		#region IC1StyledControl Members
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			// The old descriptor is disposed before a new one is built from the current style
			// state; invalidating with children set to true repaints the pages as well.
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();

			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();
			Invalidate(true);
		}

		/// <summary>
		/// Returns true when the current tab style does not belong to the active visual style
		/// family, meaning the VisualStyleBase setter should replace it. Classic accepts Classic,
		/// Sloping or Rounded; each other listed family accepts one tab style. Example: base
		/// OfficeXP with tab style Office2010 returns true, and the setter switches to VS2003. An
		/// unlisted style returns false and leaves the tab style alone.
		/// </summary>
		private bool ShouldChangeTabStyle()
		{
			if (VisualStyleBase == VisualStyle.Classic)
			{
                return TabStyle != TabStyleEnum.Classic
                    && TabStyle != TabStyleEnum.Sloping
                    && TabStyle != TabStyleEnum.Rounded;
			}

			if (VisualStyleBase == VisualStyle.OfficeXP)
			{
				return TabStyle != TabStyleEnum.VS2003;
			}

			if (VisualStyleBase == VisualStyle.WindowsXP)
			{
				return TabStyle != TabStyleEnum.WindowsXP;
			}

			if (VisualStyleBase == VisualStyle.Office2003Blue
				|| VisualStyle == VisualStyle.Office2003Olive
				|| VisualStyle == VisualStyle.Office2003Silver)
			{
				return TabStyle != TabStyleEnum.Office2003;
			}

			if (VisualStyleBase == VisualStyle.Office2007Blue
				|| VisualStyle == VisualStyle.Office2007Black
				|| VisualStyle == VisualStyle.Office2007Silver)
			{
				return TabStyle != TabStyleEnum.Office2007;
			}

			if (VisualStyleBase == VisualStyle.System
				|| VisualStyleBase == VisualStyle.Office2010Blue
				|| VisualStyle == VisualStyle.Office2010Black
				|| VisualStyle == VisualStyle.Office2010Silver)
			{
				return TabStyle != TabStyleEnum.Office2010;
			}
			return false;
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get { return _visualStyleBase; }
			set
			{
				// The field _tabStyle is written directly, and only when ShouldChangeTabStyle
				// reports a mismatch; System and any unlisted style map to the Office2010 tab
				// style.
				_visualStyleBase = value;
				if (ShouldChangeTabStyle())
				{
					switch (_visualStyleBase)
					{
						case VisualStyle.Classic:
							_tabStyle = TabStyleEnum.Classic;
							break;
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
							_tabStyle = TabStyleEnum.Office2007;
							break;
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							_tabStyle = TabStyleEnum.Office2010;
							break;
						case VisualStyle.OfficeXP:
							_tabStyle = TabStyleEnum.VS2003;
							break;
						case VisualStyle.Office2003Blue:
						case VisualStyle.Office2003Olive:
						case VisualStyle.Office2003Silver:
							_tabStyle = TabStyleEnum.Office2003;
							break;
						default:
						case VisualStyle.System:
							_tabStyle = TabStyleEnum.Office2010;
							break;
						case VisualStyle.WindowsXP:
							_tabStyle = TabStyleEnum.WindowsXP;
							break;
					}
				}

				if (_tabPageList != null)
					_tabPageList.SetVisualStyle(_visualStyleBase);

				// A Custom _visualStyle is kept so a themed control stays Custom while its base
				// style changes underneath.
				if (_visualStyle != VisualStyle.Custom && _visualStyle != value)
					_visualStyle = value;
			}
		}

		protected bool ShouldSerializeVisualStyleBase()
		{
			// Under a theme the base style comes from the theme, so it is not serialized;
			// otherwise only a value other than System is.
			if (_useThemes)
				return false;

			return VisualStyleBase != VisualStyle.System;
		}


		bool IC1StyledControl.VisualStyleOwn
		{
			// Reuses the serialization rule, so a themed or ambient style does not count as owned
			// by the control.
			get { return ShouldSerializeVisualStyle(); }
		}
		Font IC1StyledControl.Font
		{
			get { return Font; }
		}
		Color IC1StyledControl.ForeColor
		{
			get { return ForeColor; }
		}
		Color IC1StyledControl.BackColor
		{
			get { return this.BackColor; }
		}

		Color IC1StyledControl.ForeHiColor
		{
			// No separate highlight colors exist; both hi colors return the normal ones.
			get { return ForeColor; }
		}

		Color IC1StyledControl.BackHiColor
		{
			get { return BackColor; }
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return _styleDescriptor; }
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			// A descriptor change can alter metrics, so layout is recomputed before repainting.
			InternalLayout();
			Invalidate();
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateRootSource();
		}

		Control IC1StyledControl.Control
		{
			get { return this; }
		}
		#endregion

		#region Visual Styles
		/// <summary>
		/// Gets or sets the visual style of the C1DockingTab control.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1DockingTab.VisualStyle", "Gets or sets the visual style of the control."),
		RefreshProperties(RefreshProperties.All),
		EditorBrowsable(EditorBrowsableState.Always)
		]
		public VisualStyle VisualStyle
		{
			get
			{
				// Reports Custom whenever a theme is active, regardless of the stored field.
				if (_useThemes)
					return VisualStyle.Custom;
				return _visualStyle;
			}
			set
			{
				// Any non-Custom value drops the theme and clears user colors and the background
				// image before VisualStyleBase chooses the tab style, while Custom keeps the
				// theme. The descriptor is rebuilt on every set, but VisualStyleChanged fires only
				// when the stored value changed.
				bool newvisualstyle = (_visualStyle != value);
				_visualStyle = value;
				if (value != VisualStyle.Custom)
				{
					ResetTheme();
					ResetStyleProperties();
					VisualStyleBase = value;
				}

				((IC1StyledControl)this).RecreateStyleDescriptor();

				if (newvisualstyle)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}

	    internal IDockingTabStyle Style
        {
            get { return _style; }
        }

		private void UpdateStyle()
		{
			// Each page refreshes its own style from the control's current style.
			foreach (C1DockingTabPage page in TabPages)
				page.UpdateStyle();
		}

		IDockingTabStyle IDockingTab.Style
		{
			get { return Style; }
		}

		IDockingTabPage IDockingTab.HotPage
		{
			get { return _hotPage; }
		}

		bool IDockingTab.ElementPressed
		{
			get { return _elementPressed; }
		}

	    protected bool ShouldSerializeVisualStyle()
		{
			// A themed or ambiently inherited style is never serialized; otherwise only a value
			// other than System is.
			if (_useThemes)
				return false;

			if (_ambientVisualStyleMonitor.IsValueAmbient)
				return false;

			return VisualStyle != VisualStyle.System;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			// The theme is always dropped; an ambient style is then left in place. Otherwise style
			// properties are cleared, System is applied and the value goes back to the ambient
			// monitor.
			ResetTheme();
            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return;

            ResetStyleProperties();
            VisualStyle = VisualStyle.System;
            _ambientVisualStyleMonitor.ResetValue();
        }

		private void ResetStyleProperties()
		{
			ResetBackColor();
			ResetForeColor();
		    // The area color is cleared through its field, so no setter logic runs for it here.
		    _tabAreaBackColor = Color.Empty;
            BackgroundImage = null;
		}

		#endregion

		void IControlsChanged.ControlsChanged()
		{
			// A change among child controls may change the selected tab, so the guarded raise
			// decides whether to fire.
			RaiseSelectedTabChanged();
		}

		bool IDockingTab.HasBackgroundImage
		{
			get { return BackgroundImage != null; }
		}

		bool IDockingTab.RightToLeft
		{
			get { return RightToLeft == RightToLeft.Yes; }
		}

		ITabScrollButtons IDockingTab.ScrollButtons
		{
			get { return this; }
		}

		/// <summary>
		/// Scroll button enabled states come straight from PrevActive and NextActive.
		/// </summary>
		bool ITabScrollButtons.PrevEnabled
		{
			get { return PrevActive(); }
		}

		bool ITabScrollButtons.NextEnabled
		{
			get { return NextActive(); }
		}

		/// <summary>
		/// One static timer serves every docking tab, holding one pending hover target at a time.
		/// The same tab and index only restart a stopped timer, so repeated hover calls don't push
		/// the deadline back; any other target stops the timer and starts a fresh wait.
		/// </summary>
		private static void StartTimer(C1DockingTab td, int idx)
		{
			if (s_timerIndex == idx && s_timerOwner == td)
			{
				if (!s_timer.Enabled)
					s_timer.Start();
			}
			else
			{
				s_timer.Stop();
				s_timerOwner = td;
				s_timerIndex = idx;
				s_timer.Start();
			}
		}

		private static void s_timer_Tick(object sender, EventArgs e)
		{
			// Shared state is cleared first so each request fires once. The page is selected only
			// if the cursor still sits over the same index: hovering index 2 and then moving to
			// index 3 before the tick makes PageIndexAtPoint return 3, and nothing happens.
			s_timer.Stop();
			C1DockingTab owner = s_timerOwner;
			int index = s_timerIndex;
			s_timerOwner = null;
			s_timerIndex = -1;
			if (owner != null && !owner.IsDisposing)
			{
				Point pt = owner.PointToClient(Cursor.Position);
				if (owner.PageIndexAtPoint(pt.X, pt.Y) == index)
					owner._setSelectedIndex(index, false, true, true, true);
			}
		}

		public static void SaveLayout(Form form, Stream stream, params string[] pageProperties)
		{
			// Serializes an AllDockingTabs snapshot of the form as XML; pageProperties names the
			// extra page properties included in it.
			XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(AllDockingTabs) })[0];
			TextWriter writer = new StreamWriter(stream);
			AllDockingTabs tabs = new AllDockingTabs(form, pageProperties);
			serializer.Serialize(writer, tabs);
		}

		public static void SaveLayout(Form form, string filename, params string[] pageProperties)
		{
			// Creates or truncates the file and lets other readers open it during the write.
			FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read);
			SaveLayout(form, fs, pageProperties);
			fs.Close();
		}

		public static void RestoreLayout(Form form, Stream stream)
		{
			// The flags must be cleared before Restore marks the tabs it finds, so
			// DeleteNonRestored can tell which tabs the saved layout did not mention.
			ClearRestoredFlag(form);
			AllDockingTabs tabs = (AllDockingTabs)XmlSerializer.FromTypes(new Type[] { typeof(AllDockingTabs) })[0].Deserialize(stream);
			tabs.Restore(form);
			DeleteNonRestored(form);
		}

		public static void RestoreLayout(Form form, string filename)
		{
			FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
			RestoreLayout(form, fs);
			fs.Close();
		}

		/// <summary>
		/// Stops at each docking tab without descending into it and skips MdiClient; owned drag
		/// forms with a single child have that child's flag cleared.
		/// </summary>
		private static void ClearRestoredFlag(Control form)
		{
			foreach (Control child in form.Controls)
			{
				if (child is C1DockingTab)
					((C1DockingTab)child).RestoredXml = false;
				else if (!(child is MdiClient) && child.Controls.Count > 0)
					ClearRestoredFlag(child);
			}
			if (form is Form)
			{
				foreach (Form owned in ((Form)form).OwnedForms)
				{
					if (owned is DockingTabDragger && owned.Controls.Count == 1)
						((C1DockingTab)owned.Controls[0]).RestoredXml = false;
				}
			}
		}

		private static void DeleteNonRestored(Control form)
		{
			// Runs backwards so disposing a control does not shift indices still to be visited.
			// Only tabs directly inside a CalviNixDock are handled: a non-restored tab passing
			// CheckLayoutExclude is disposed if it is a dummy, otherwise hidden, and every other
			// such tab just closes its non-restored pages.
			for (int i = form.Controls.Count - 1; i >= 0; i--)
			{
				Control child = form.Controls[i];
				C1DockingTab tab = child as C1DockingTab;
				if (tab != null && tab.Parent is CalviNixDock)
				{
					if (!tab.RestoredXml && CheckLayoutExclude(tab))
					{
						if (tab.Dummy)
							tab.Dispose();
						else
						{
							tab.Visible = false;
							tab.CloseNonRestoredPages();
						}
					}
					else
						tab.CloseNonRestoredPages();
				}
				else if (!(child is MdiClient) && child.Controls.Count > 0 && CheckLayoutExclude(child))
					DeleteNonRestored(child);
			}
			if (form is Form)
			{
				Form parentForm = (Form)form;
				// Owned forms are also visited from the end; empty drag forms are disposed, and a
				// non-restored dummy tab is disposed along with its drag form.
				for (int i = parentForm.OwnedForms.Length - 1; i >= 0; i--)
				{
					Form owned = parentForm.OwnedForms[i];
					if (owned is DockingTabDragger)
					{
						if (owned.Controls.Count == 0)
							owned.Dispose();
						else
						{
							C1DockingTab tab = owned.Controls[0] as C1DockingTab;
							if (tab == null)
								throw new InvalidOperationException();
							if (!tab.RestoredXml && tab.Dummy && CheckLayoutExclude(tab))
							{
								tab.Dispose();
								owned.Dispose();
							}
						}
					}
				}
			}
		}

		internal static bool NavigatePage(char c)
		{
			// When a floating or drag window is active, its owner is searched instead, so tabs on
			// the main form are found. The first tab whose NavigateChar accepts the character gets
			// focus; the result is false when no form is active or no tab matches.
			Form form = Form.ActiveForm;
			if (form is DockingTabDragger || form is FloatingForm)
				form = form.Owner;
			if (form != null)
			{
				C1Stack tabs = CalviNixDock.FindAllChildren(form, typeof(C1DockingTab), null);
				if (tabs.Count > 0)
				{
					foreach (C1DockingTab tab in tabs)
					{
						if (tab.NavigateChar(c))
						{
							tab.Focus();
							return true;
						}
					}
				}
			}
			return false;
		}

		public void Float(C1DockingTabPage tabPage)
		{
			// The floating window is placed 10 pixels right and down from the page's top-left, in
			// screen coordinates.
			Point position = tabPage.PointToScreen(new Point(10, 10));
			Float(tabPage, position);
		}

		public void Float(C1DockingTabPage tabPage, Point position)
		{
			// Requires a parent with a master dock. With several pages, the page is removed and
			// floated inside a dummy tab from CreateDummyForm; a sole page floats this whole tab;
			// an already floating tab just moves its drag window. A Floating handler can cancel
			// the first two cases.
			if (tabPage == null)
				return;
			if (tabPage.Parent == null || ((IDocking)tabPage.Parent).MasterDock == null)
				return;

			CalviNixDock masterDock = ((IDocking)tabPage.Parent).MasterDock;
			if (TabCount > 1 && TabPages.Contains(tabPage))
			{
				FloatingEventArgs args = new FloatingEventArgs(null, tabPage);
				if (DockingManagers.For(this).OnFloating(args))
				{
					TabPages.Remove(tabPage);
					DockingTabDragger dragger = new DockingTabDragger(CreateDummyForm(tabPage), position, masterDock, false, default(Size), this);
					dragger.ApplyFormStyle(args);
					dragger.Show();
					DockingManagers.For(masterDock).OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(dragger));
				}
			}
			else if (!Floating && TabCount == 1 && TabPages.Contains(tabPage))
			{
				FloatingEventArgs args = new FloatingEventArgs(this, tabPage);
				if (DockingManagers.For(this).OnFloating(args))
				{
					DockingTabDragger dragger = new DockingTabDragger(this, position, masterDock, false, default(Size), (C1DockingTab)null);
					dragger.ApplyFormStyle(args);
					dragger.Show();
					DockingManagers.For(masterDock).OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(dragger));
				}
			}
			else if (Floating && Parent is DockingTabDragger)
			{
				DockingTabDragger dragger = (DockingTabDragger)Parent;
				dragger.Location = position;
				if (!dragger.Visible)
					dragger.Show();
			}
		}

		public void Float(C1DockingTabPage tabPage, int x, int y)
		{
			Float(tabPage, new Point(x, y));
		}

		[Browsable(false), Obsolete("Reserved", false)]
		public void Float(Point position)
		{
			if (!Floating && Parent != null && MasterDock != null)
			{
				CalviNixDock masterDock = MasterDock;
				DockingTabDragger dragger = new DockingTabDragger(this, position, masterDock, false, default(Size), (C1DockingTab)null);
				DockingManagers.For(masterDock).OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(dragger));
			}
		}

		[Browsable(false), Obsolete("Reserved", false)]
		public void Float(int x, int y)
		{
			Float(new Point(x, y));
		}

		[Browsable(false), Obsolete("Reserved", false)]
		public void Float()
		{
			Float(PointToScreen(new Point(10, 10)));
		}

		#region Theme
    	[System.Reflection.Obfuscation(Exclude=true)]
		internal bool UseThemes
		{
			get { return _useThemes; }
		}

        bool IC1ThemeControlEx.UseTheme
        {
            get { return _useThemes; }
        }

        CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get { return _themeProxy; }
        }

		private void ResetTheme(VisualStyle visualStyle)
		{
			// Restores the focus-cue setting saved when the theme was applied, then applies the
			// given style, whose setter rebuilds the descriptor.
			ResetTheme();
			TabsShowFocusCues = _savedShowFocusCues;
			ResetBackColor();
			VisualStyle = visualStyle;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// The page list receives the theme first. A null theme reverts to Office2010Blue;
			// otherwise the theme's own VisualStyle entry decides: Custom or absent means full
			// theming, and any other value just selects that built-in style.
			if (_tabPageList != null)
				_tabPageList.ThemeChanged(theme);

			if (theme == null)
			{
				ResetTheme(VisualStyle.Office2010Blue);
			}
			else
			{
				// Set before the proxy is assigned, because this setter calls ResetTheme, which
				// clears the proxy and the theme flag.
				VisualStyle = VisualStyle.Office2007Blue;
                _themeProxy = new CalviNixThemeProxy(theme);
                _style.LoadTheme(_themeProxy);
                var vs = _themeProxy.GetEnum("CalviNix\\C1DockingTab\\VisualStyle", VisualStyle.Custom);
                if (vs == VisualStyle.Custom)
                {
					// The flag must be true before VisualStyle is set to Custom, since the Custom
					// branch skips ResetTheme and the getter then reports Custom.
					_useThemes = true;
					_themeRenderer = new DockingTabRendererTheme(this);

					VisualStyle = VisualStyle.Custom;

	                // The theme's font is remembered so it can later be told from a user font;
	                // when the theme has none and the current font is one a theme applied, the
	                // font is reset.
	                if (_themeProxy.HasValue("CalviNix\\C1DockingTab\\Font"))
	                {
		                Font = _themedFont = _themeProxy.GetFont("CalviNix\\C1DockingTab\\Font");
	                }
                    else if (Font.Equals(_themedFont))
                    {
	                    ResetFont();
						_themedFont = null;
                    }

					if (_style.BackColor != Color.Transparent)
						BackColor = _style.BackColor;
					// The size mode is taken from the theme only while it is still Normal.
					if (TabSizeMode == TabSizeModeEnum.Normal)
						TabSizeMode = Style.SizeMode;
					ItemSize = Style.Size;

					if (Style.BorderColor[CaptionState.Active] != Color.Empty)
						BorderStyle = BorderStyle.FixedSingle;

					TabsSpacing = Style.TabArea.TabsSpacing;

				    // The current focus-cue setting is saved so ResetTheme(VisualStyle) can
				    // restore it; the theme's value defaults to false.
				    _savedShowFocusCues = TabsShowFocusCues;
                    TabsShowFocusCues = _themeProxy.GetBool("CalviNix\\C1DockingTab\\Tabs\\ShowFocusCues", false);

					HotTrack = true;
                }
                else
                {
                    ResetTheme(vs);
                }
			}

	        ((IC1StyledControl)this).RecreateStyleDescriptor();
	        Invalidate();
		}
		internal void CopyThemeFrom(C1DockingTab source)
		{
			// Does nothing unless the source is themed; the same proxy object is shared, but this
			// tab builds its own renderer. Spacing, border and back color are read from the theme
			// with the current values as fallbacks.
			if (!source.UseThemes)
				return;

			_themeProxy = source._themeProxy;
			_useThemes = source._useThemes;
			_themeRenderer = new DockingTabRendererTheme(this);
			_style.LoadTheme(_themeProxy);
	        VisualStyleBase = VisualStyle.Office2007Blue;
            VisualStyle = VisualStyle.Custom;
	        if (_themeProxy.HasValue("CalviNix\\C1DockingTab\\Font"))
	        {
                Font = _themedFont = _themeProxy.GetFont("CalviNix\\C1DockingTab\\Font");
            }
            else if (Font.Equals(_themedFont))
            {
                ResetFont();
                _themedFont = null;
            }
			Color c = _themeProxy.GetColor("CalviNix\\C1DockingTab\\BackColor", BackColor);
			if (c != Color.Transparent)
				BackColor = c;
			TabAreaSpacing = _themeProxy.GetInt("CalviNix\\C1DockingTab\\Tabs\\TabArea\\Spacing", TabAreaSpacing);
			TabsSpacing = _themeProxy.GetInt("CalviNix\\C1DockingTab\\Tabs\\Spacing", TabAreaSpacing);
			TabAreaBorder = _themeProxy.GetBool("CalviNix\\C1DockingTab\\Tabs\\TabArea\\Border", false);

			HotTrack = source.HotTrack;

			((IC1StyledControl)this).RecreateStyleDescriptor();
			Invalidate();
		}
		private void ResetTheme()
		{
            // The font is reset only while it is still the themed one, so a user-chosen font
            // survives; clearing the proxy, renderer and flag makes the control report itself as
            // unthemed.
            if (Font.Equals(_themedFont))
            {
                ResetFont();
                _themedFont = null;
            }

			_themeProxy = null;
			_themeRenderer = null;
			_useThemes = false;
		}

        bool IDockingTab.Enabled
        {
            get { return Enabled; }
        }

        #endregion Theme
	}
}

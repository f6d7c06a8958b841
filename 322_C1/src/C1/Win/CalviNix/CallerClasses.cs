// Written from their callers: the nav bar's panel and its collection, the theme element style of the nav bar and the
// bars, the nav bar theme's type converter, the super tooltip contract and the theme reader's background, which stand in
// no part.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a panel of a <see cref="C1NavBar"/>: the page shown when its button is selected.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(Design.C1NavBarPanelDesigner))]
	public class C1NavBarPanel : ContainerControl
	{
		private C1NavBarButton _button;
		private bool _panelVisible = true;

		/// <summary>
		/// Initializes a new panel with a button of its own.
		/// </summary>
		public C1NavBarPanel()
		{
			_button = new C1NavBarButton(this);
		}

		internal C1NavBarPanel(C1NavBarButton button)
		{
			_button = button;
			button.Panel = this;
		}

		/// <summary>
		/// Gets or sets the identifier of the panel, unique within its nav bar; the button order is saved by it.
		/// </summary>
		[Browsable(false)]
		public int ID { get; set; }

		/// <summary>
		/// Gets or sets the button that selects the panel.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1NavBarButton Button
		{
			get { return _button; }
			set
			{
				_button = value;
				if (value != null)
					value.Panel = this;
			}
		}

		/// <summary>
		/// Gets or sets whether the panel's button is shown in the nav bar.
		/// </summary>
		[DefaultValue(true)]
		public bool PanelVisible
		{
			get { return _panelVisible; }
			set
			{
				if (_panelVisible != value)
				{
					_panelVisible = value;
					if (NavBar != null)
						NavBar.Panels.ForceUpdate();
				}
			}
		}

		/// <summary>
		/// Gets the nav bar that holds the panel.
		/// </summary>
		[Browsable(false)]
		public C1NavBar NavBar
		{
			get { return Parent as C1NavBar; }
		}

		/// <summary>
		/// The panels of a nav bar: its child panels in their order.
		/// </summary>
		public class PanelCollection : PagedControlsCollectionBase
		{
			internal PanelCollection(C1NavBar owner) : base(owner)
			{
			}

			private C1NavBar NavBar
			{
				get { return (C1NavBar)Owner; }
			}

			public new C1NavBarPanel this[int index]
			{
				get { return get_page(index) as C1NavBarPanel; }
				set { set_page(value, index); }
			}

			protected internal override Control check_page(object o)
			{
				C1NavBarPanel panel = o as C1NavBarPanel;
				if (panel == null)
					throw new CalviNixException(Strings.OnlyPanelsAllowedMessage);
				return panel;
			}

			protected internal override void OnPageAdded(Control page)
			{
				C1NavBarPanel panel = (C1NavBarPanel)page;
				// a panel without an identifier gets the next one after the highest in the bar
				if (panel.ID == 0)
				{
					int id = 0;
					for (int i = 0; i < Count; i++)
						if (this[i] != null)
							id = Math.Max(id, this[i].ID);
					panel.ID = id + 1;
				}
				NavBar.RefreshLayout(true);
			}

			protected internal override void OnPageRemoved(Control page, int pageIdx)
			{
				C1NavBar bar = NavBar;
				if (bar.SelectedButtonIndex >= Count)
					bar.SelectedButtonIndex = Count - 1;
				bar.RefreshLayout(true);
			}

			/// <summary>
			/// Lays the panels of the nav bar out again.
			/// </summary>
			internal void ForceUpdate()
			{
				NavBar.PerformLayout();
			}

			internal int IndexOfID(int id)
			{
				for (int i = 0; i < Count; i++)
					if (this[i] != null && this[i].ID == id)
						return i;
				return -1;
			}

			internal C1NavBarPanel GetPanelByButton(C1NavBarButton button)
			{
				for (int i = 0; i < Count; i++)
					if (this[i] != null && this[i].Button == button)
						return this[i];
				return null;
			}

			internal int IndexOfButton(C1NavBarButton button)
			{
				C1NavBarPanel panel = GetPanelByButton(button);
				return panel == null ? -1 : IndexOf(panel);
			}

			internal bool ContainsButton(C1NavBarButton button)
			{
				return GetPanelByButton(button) != null;
			}

			/// <summary>
			/// Moves the panel to the position.
			/// </summary>
			internal void MoveElement(C1NavBarPanel panel, int index)
			{
				Owner.Controls.SetChildIndex(panel, index);
			}
		}
	}

	/// <summary>
	/// The themed look of an element of the nav bar or a bar.
	/// </summary>
	internal class NavBarElementStyle
	{
		/// <summary>
		/// Gets or sets the theme's background of the element; null when the theme has none.
		/// </summary>
		internal ThemeBrush Background { get; set; }

		/// <summary>
		/// Creates the brush of the background over the bounds, or returns null without a background.
		/// </summary>
		internal Brush CreateBrush(Rectangle bounds)
		{
			return Background != null ? Background.CreateBrush(bounds) : null;
		}
	}

	/// <summary>
	/// Converts a <see cref="C1NavBarTheme"/> for the property grid.
	/// </summary>
	internal class NavBarThemeConverter : ExpandableObjectConverter
	{
	}
}

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// A control that shows its tooltips through a super tooltip component.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ISupportSuperTooltip
	{
		C1SuperTooltipBase SuperTooltip { get; }
	}
}

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The reading of a theme's background that the bars, the nav bar and the menus call, over the shared theme reader.
	/// </summary>
	internal static class ThemeReaderExtensions
	{
		/// <summary>
		/// Returns the brush stored at the key, or null when the theme has none.
		/// </summary>
		internal static ThemeBrush GetBackground(this ThemeReader reader, string key)
		{
			return reader.GetBackgroundBrush(key, null);
		}
	}
}

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A section header on a nav bar panel: a caption drawn by the nav bar's renderer.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(Design.C1NavBarSeparatorDesigner))]
	public class C1NavBarSectionHeader : Control
	{
		public C1NavBarSectionHeader()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			Dock = DockStyle.Top;
			Height = 19;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			C1NavBar navBar = NavBarOf(this);
			if (navBar == null || navBar.Renderer == null)
			{
				base.OnPaint(e);
				return;
			}
			navBar.Renderer.DrawSectionBackground(navBar, this, e.Graphics, ClientRectangle);
			navBar.Renderer.DrawSectionText(navBar, this, e.Graphics, ClientRectangle, Text);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		internal static C1NavBar NavBarOf(Control control)
		{
			for (Control c = control.Parent; c != null; c = c.Parent)
				if (c is C1NavBar)
					return (C1NavBar)c;
			return null;
		}
	}

	/// <summary>
	/// A horizontal rule on a nav bar panel: a separator line drawn by the nav bar's renderer.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(Design.C1NavBarSeparatorDesigner))]
	public class C1NavBarHorizontalRule : Control
	{
		public C1NavBarHorizontalRule()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			Dock = DockStyle.Top;
			Height = 2;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			C1NavBar navBar = C1NavBarSectionHeader.NavBarOf(this);
			if (navBar == null || navBar.Renderer == null)
			{
				base.OnPaint(e);
				return;
			}
			navBar.Renderer.DrawSeparator(navBar, e.Graphics, ClientRectangle);
		}
	}
}

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// The smart-tag list that sets a component's VisualStyle.
	/// </summary>
	internal class VisualStyleActionList : DesignerActionList
	{
		public VisualStyleActionList(IComponent component) : base(component)
		{
		}

		public VisualStyle VisualStyle
		{
			get { return (VisualStyle)TypeDescriptor.GetProperties(Component)["VisualStyle"].GetValue(Component); }
			set { TypeDescriptor.GetProperties(Component)["VisualStyle"].SetValue(Component, value); }
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionPropertyItem("VisualStyle", "Visual Style"));
			return items;
		}
	}

	/// <summary>
	/// The settings of the design-time surface: whether glyphs show and whether a floatie may close.
	/// </summary>
	internal static class DesignSettings
	{
		internal static bool ShowGlyphs = true;
		internal static bool SuppressFloatieClose;
	}

	/// <summary>
	/// A floatie form that edits its component through a property grid.
	/// </summary>
	internal class PropertyGridFloatieForm : BaseFloatieForm
	{
		private readonly PropertyGrid _grid = new PropertyGrid();

		public PropertyGridFloatieForm(object component) : base(component)
		{
			_grid.Dock = DockStyle.Fill;
			_grid.ToolbarVisible = false;
			_grid.HelpVisible = false;
			_grid.SelectedObject = component;
			panelContent.Controls.Add(_grid);
			_grid.BringToFront();
		}
	}

	/// <summary>The properties floatie of a nav bar button.</summary>
	internal class NavButtonPropsForm : PropertyGridFloatieForm
	{
		public NavButtonPropsForm(C1NavBarButton button) : base(button) { }
	}

	/// <summary>The properties floatie of a topic page.</summary>
	internal class TopicPagePropsForm : PropertyGridFloatieForm
	{
		public TopicPagePropsForm(C1TopicBar topicBar, C1TopicPage page) : base(page) { }
	}

	/// <summary>The properties floatie of a topic link.</summary>
	internal class TopicLinkPropsForm : PropertyGridFloatieForm
	{
		public TopicLinkPropsForm(C1TopicBar topicBar, C1TopicLink link) : base(link) { }
	}

	/// <summary>The tab area floatie of a docking tab.</summary>
	internal class DockingTabTabAreaForm : PropertyGridFloatieForm
	{
		public DockingTabTabAreaForm(C1DockingTab tab) : base(tab) { }
	}

	/// <summary>The side caption floatie of a menu.</summary>
	internal class SideCaptionPropsForm : PropertyGridFloatieForm
	{
		public SideCaptionPropsForm(object bar) : base(bar is CalviNixMenu ? (object)((CalviNixMenu)bar).SideCaption : bar) { }
	}
}

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Builds a smart-tag item collection from its items (the collection has no constructor that takes them).
	/// </summary>
	internal static class DesignActionItems
	{
		internal static DesignerActionItemCollection Create(params DesignerActionItem[] items)
		{
			DesignerActionItemCollection collection = new DesignerActionItemCollection();
			foreach (DesignerActionItem item in items)
				collection.Add(item);
			return collection;
		}
	}
}

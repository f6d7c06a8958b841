// The panels of the split container and their collection. No part holds these classes; they are written from their
// callers: the designers (SplitterPanelDesigner, SplitContainerDesigner, PanelCollectionEditor), the smart tag
// strings (DesignStrings.Actions) and ThemeScrollableControl, the base of a panel.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1SplitContainer.Localization.Strings;

namespace C1.Win.C1SplitContainer
{
	/// <summary>
	/// Specifies the side of the remaining area a <see cref="C1SplitterPanel"/> is docked to.
	/// The last visible panel fills what is left.
	/// </summary>
	public enum PanelDockStyle
	{
		/// <summary>Docked to the left; a vertical splitter follows it.</summary>
		Left,
		/// <summary>Docked to the top; a horizontal splitter follows it.</summary>
		Top,
		/// <summary>Docked to the right; a vertical splitter precedes it.</summary>
		Right,
		/// <summary>Docked to the bottom; a horizontal splitter precedes it.</summary>
		Bottom
	}

	/// <summary>
	/// Specifies the alignment of the text in a panel header.
	/// </summary>
	public enum PanelTextAlign
	{
		/// <summary>Left aligned.</summary>
		Left,
		/// <summary>Centered.</summary>
		Center,
		/// <summary>Right aligned.</summary>
		Right
	}

	/// <summary>
	/// A panel of a <see cref="C1SplitContainer"/>: a scrollable area below a header, docked to one side of the
	/// area the panels before it leave, and sized along that side by its splitter or by its Width or Height.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(Design.SplitterPanelDesigner))]
	public class C1SplitterPanel : ThemeScrollableControl
	{
		internal C1SplitContainer _sc;
		/// <summary>Extent of the panel's whole area (header and borders included) along its dock axis; -1 until set.</summary>
		internal int _size = -1;
		/// <summary>Share of the available extent kept when KeepRelativeSize is set; -1 until known.</summary>
		internal double _ratio = -1;
		/// <summary>The extent available to the panel at the last layout.</summary>
		internal int _avail;
		/// <summary>Visibility set by the user (or the close button).</summary>
		internal bool _shown = true;
		private bool _collapsed;
		private PanelDockStyle _dock = PanelDockStyle.Top;
		private PanelTextAlign _textAlign = PanelTextAlign.Left;
		private int _borderWidth;
		private bool _keepRelativeSize;
		private bool _resizable = true;
		private bool _resizeWhileDragging;
		private bool _collapsible;
		private bool _showCloseButton;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1SplitterPanel"/> class.
		/// </summary>
		public C1SplitterPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// Gets the <see cref="C1SplitContainer"/> the panel belongs to.
		/// </summary>
		[Browsable(false)]
		public C1SplitContainer SplitContainer
		{
			get { return _sc; }
		}

		/// <summary>
		/// Gets or sets the text shown in the panel header.
		/// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				if (_sc != null) _sc.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the header text.
		/// </summary>
		[DefaultValue(PanelTextAlign.Left)]
		[C1Description("C1SplitterPanel.HeaderTextAlign", "The alignment of the text in the panel header.")]
		public PanelTextAlign HeaderTextAlign
		{
			get { return _textAlign; }
			set { _textAlign = value; Relayout(); }
		}

		/// <summary>
		/// Gets or sets the width of the border drawn round the panel body.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("C1SplitterPanel.BorderWidth", "The width of the border round the panel.")]
		public int BorderWidth
		{
			get { return _borderWidth; }
			set { _borderWidth = Math.Max(0, value); Relayout(); }
		}

		/// <summary>
		/// Gets or sets the side of the remaining area the panel is docked to.
		/// </summary>
		[DefaultValue(PanelDockStyle.Top)]
		[C1Description("C1SplitterPanel.Dock", "The side of the remaining area the panel is docked to.")]
		public new PanelDockStyle Dock
		{
			get { return _dock; }
			set { _dock = value; Relayout(); }
		}

		/// <summary>
		/// Gets or sets whether the panel keeps its share of the container when the container is resized.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1SplitterPanel.KeepRelativeSize", "Whether the panel keeps its share of the container when the container is resized.")]
		public bool KeepRelativeSize
		{
			get { return _keepRelativeSize; }
			set { _keepRelativeSize = value; _ratio = -1; Relayout(); }
		}

		/// <summary>
		/// Gets or sets whether the splitter after the panel can be dragged; when not, a fixed line separates the panels.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1SplitterPanel.Resizable", "Whether the panel can be resized with its splitter.")]
		public bool Resizable
		{
			get { return _resizable; }
			set { _resizable = value; Relayout(); }
		}

		/// <summary>
		/// Gets or sets whether the panels are resized while the splitter is dragged, rather than when it is dropped.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1SplitterPanel.ResizeWhileDragging", "Whether the panels are resized while the splitter is dragged.")]
		public bool ResizeWhileDragging
		{
			get { return _resizeWhileDragging; }
			set { _resizeWhileDragging = value; }
		}

		/// <summary>
		/// Gets or sets whether the panel header shows a button that collapses and expands the panel.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1SplitterPanel.Collapsible", "Whether the panel can be collapsed to its header.")]
		public bool Collapsible
		{
			get { return _collapsible; }
			set { _collapsible = value; Relayout(); }
		}

		/// <summary>
		/// Gets or sets whether the panel header shows a button that closes (hides) the panel.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1SplitterPanel.ShowCloseButton", "Whether the panel header shows a close button.")]
		public bool ShowCloseButton
		{
			get { return _showCloseButton; }
			set { _showCloseButton = value; Relayout(); }
		}

		/// <summary>
		/// Gets or sets whether the panel is collapsed to its header.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1SplitterPanel.Collapsed", "Whether the panel is collapsed to its header.")]
		public bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				if (_collapsed != value)
				{
					_collapsed = value;
					Relayout();
				}
			}
		}

		/// <summary>
		/// Remembers the visibility the user sets (the control's own Visible also reads false while its parent is
		/// hidden); the container lays the other panels out again.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			_shown = value;
			base.SetVisibleCore(value);
			Relayout();
		}

		/// <summary>
		/// The container places the panel; a Width (left and right panels) or Height (top and bottom panels) set from
		/// outside the container's layout becomes the panel's size along its dock axis.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (_sc == null || _sc._layingOut)
			{
				base.SetBoundsCore(x, y, width, height, specified);
				return;
			}
			bool horz = _dock == PanelDockStyle.Left || _dock == PanelDockStyle.Right;
			if ((specified & (horz ? BoundsSpecified.Width : BoundsSpecified.Height)) != 0)
			{
				_sc.SetPanelSize(this, (horz ? width : height) + _sc.GetChrome(this, horz));
			}
		}

		private void Relayout()
		{
			if (_sc != null) _sc.PerformLayout();
		}
	}

	/// <summary>
	/// The panels of a <see cref="C1SplitContainer"/>, in layout order. A panel added here becomes a child control
	/// of the container, and one removed leaves it.
	/// </summary>
	public class PanelCollection : Collection<C1SplitterPanel>
	{
		private C1SplitContainer _owner;
		private int _updating;

		internal PanelCollection(C1SplitContainer owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Suspends the container's layout until <see cref="EndUpdate"/>.
		/// </summary>
		public void BeginUpdate()
		{
			_updating++;
		}

		/// <summary>
		/// Resumes the container's layout and lays the panels out.
		/// </summary>
		public void EndUpdate()
		{
			if (_updating > 0 && --_updating == 0)
			{
				_owner.PerformLayout();
			}
		}

		internal bool Updating
		{
			get { return _updating > 0; }
		}

		protected override void InsertItem(int index, C1SplitterPanel item)
		{
			if (item == null) throw new ArgumentNullException("item");
			if (item._sc != null && item._sc != _owner) item._sc.Panels.Remove(item);
			base.InsertItem(index, item);
			item._sc = _owner;
			if (!_owner.Controls.Contains(item)) _owner.Controls.Add(item);
			_owner.PerformLayout();
		}

		protected override void RemoveItem(int index)
		{
			C1SplitterPanel item = this[index];
			base.RemoveItem(index);
			item._sc = null;
			_owner.Controls.Remove(item);
			_owner.PerformLayout();
		}

		protected override void SetItem(int index, C1SplitterPanel item)
		{
			RemoveItem(index);
			InsertItem(index, item);
		}

		protected override void ClearItems()
		{
			BeginUpdate();
			while (Count > 0) RemoveItem(Count - 1);
			EndUpdate();
		}
	}
}

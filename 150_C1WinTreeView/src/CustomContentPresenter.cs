using C1.Framework;
using System;
using System.Drawing;
using System.Linq;

namespace C1.Win.TreeView
{
	/// <summary>
	/// Base class for custom cell content presenter.
	/// </summary>
	public abstract class CustomContentPresenter : BasePanel, ICellContentPresenter, IToolTipElement
	{
		/// <summary>
		/// Gets the ToolTip text for presenter.
		/// </summary>
		public abstract string ToolTipText { get; }
		/// <summary>
		/// Sets the cell value for presenter.
		/// </summary>
		/// <param name="value"></param>
		public abstract void SetValue(object value);
		/// <summary>
		/// Sets the cell format for presenter.
		/// </summary>
		/// <param name="format"></param>
		public abstract void SetFormat(string format);
		/// <summary>
		/// Initializes a new instance of the <see cref="CustomContentPresenter"/> class.
		/// </summary>
		public CustomContentPresenter()
		{
			// Node must be set before the state properties are read; IsSelected and
			// IsUnfocusedSelected dereference it.
			Focusable = true;
			Style = new Style();
			Style.ForeColor = Color.Black; //To keep color same even if TreeNode is Selected, its forecolor will not change to Control.ForeColor(System.Drawing.SystemColors.HighlightText)
		}
		/// <summary>
		/// Gets or sets the child element.
		/// </summary>
		public Element Child
		{
			get
			{
				// Only the first child is treated as content; the setter replaces it or adds it,
				// and LayoutChildren ignores any others.
				if (!HasChildren) return null;
				return Children[0];
			}
			set
			{
				if (HasChildren)
					Children[0] = value;
				else
					Children.Add(value);
			}
		}
		/// <summary>
		/// Gets the C1TreeView control which is the owner of this custom cell.
		/// </summary>
		public C1TreeView Owner
		{
			get
			{
				// Throws InvalidCastException if the host is some other control.
				return (C1TreeView)HostControl;
			}
		}
		/// <summary>
		/// Sets styles for current state of the cell presenter.
		/// </summary>
		/// <param name="styles"></param>
		public virtual void SetStyle(TreeNodeSellaRexs styles)
		{
			// The first matching state wins: disabled over all, then hot-selected before plain
			// selected and hot.
			if (!IsEnabled)
			{
				Style.ForeColor = styles.Disabled.ForeColor;
				Style.BackColor = styles.Disabled.BackColor;
			}
			else if (IsHotSelected)
			{
				Style.ForeColor = styles.HotSelected.ForeColor;
				Style.BackColor = styles.HotSelected.BackColor;
			}
			else if (IsSelected)
			{	
				Style.ForeColor = styles.Selected.ForeColor;
				Style.BackColor = styles.Selected.BackColor;
			}
			else if (IsHot)
			{
				Style.ForeColor = styles.Hot.ForeColor;
				Style.BackColor = styles.Hot.BackColor;
			}
			else if (IsUnfocusedSelected)
			{
				Style.ForeColor = styles.UnfocusedSelected.ForeColor;
				Style.BackColor = styles.UnfocusedSelected.BackColor;
			}
			else
			{
				Style.ForeColor = styles.Default.ForeColor;
				Style.BackColor = styles.Default.BackColor;
			}
		}
		/// <summary>
		/// Gets the tree node which holds this presenter.
		/// </summary>
		public C1TreeNode Node
		{
			get;
			internal set;
		}
		/// <summary>
		/// Gets a value indicating whether the tree node is selected.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return Node.Selected;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the tree node is selected and hot.
		/// </summary>
		public bool IsHotSelected
		{
			get
			{
				return IsSelected && IsHot;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the tree node is selected while the control has no focus.
		/// </summary>
		public bool IsUnfocusedSelected
		{
			get
			{
				// Needs a non-null HostControl.
				return Node.Selected && !HostControl.Focused;
			}
		}
		/// <summary>
		/// Returns True if the TreeNode it's in and this presenter are enabled.
		/// </summary>
		public override bool IsEnabled	
		{
			get
			{
				// A disabled node disables the presenter even when the presenter itself is
				// enabled.
				return (Node == null || Node.Enabled) && base.IsEnabled;
			}
		}
		/// <summary>
		/// Layout the the presenter.
		/// </summary>
		/// <param name="g"></param>
		public override void Layout(Graphics g)
		{
			// Does nothing unless dirty, and clears the flag afterwards, so a change must mark it
			// dirty to be shown.
			if (IsDirty)
			{
				SizeToParent();
				LayoutChildren(g);
				SetDirty(false);
			}
		}

		/// <summary>
		/// Layout the child <see cref="Element"/>.
		/// </summary>
		/// <param name="g"></param>
		protected override void LayoutChildren(Graphics g)
		{
			Size maxElemSize = Size.Empty;

			Element child = Child;
			if (child != null && child.Visible)
			{
				// Auto-sized children are re-measured on every pass, not only when marked dirty.
				if (child.AutoSize)
				{
					child.SetDirty();
				}

				if (child.IsDirty)
				{
					child.Layout(g);
				}

				maxElemSize.Width = Math.Max(maxElemSize.Width, child.Width);
				maxElemSize.Height = Math.Max(maxElemSize.Height, child.Height);
			}

			// The panel sizes to the child's measured size, and the child then fills the content
			// bounds.
			SizeToContent(g, false, maxElemSize);

			Rectangle contentRect = ContentBounds;

			if (child != null && child.Visible)
			{
				child.SetBounds(g, contentRect);
			}
		}
	}
}

/*
 * Shows a hierarchy of fields as an owner-drawn tree in which only leaf nodes get a check box.
 * CheckTreeView builds nodes from a list with Fill and paints leaves itself in OnDrawNode. Clicks,
 * the space key and SetNodeCheckState all go through the virtual GetCheckState/SetCheckState pair,
 * which by default keeps state in a dictionary keyed by item. FieldTreeView overrides that pair so
 * the check box reads and writes each field's IsActive flag, and adds double-click toggling. The
 * glyph sits 20 pixels left of a node's bounds, and GetGlyphBounds computes that spot for
 * painting, invalidation, selection and hit testing.
 */
using C1.Olap;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Olap
{
	internal class FieldTreeView : CheckTreeView
	{
		protected override CheckState GetCheckState(object item)
		{
			// Checked exactly when the field is active, so a field never shows as Indeterminate.
			return (item as C1OlapField).IsActive ? CheckState.Checked : CheckState.Unchecked;
		}
		protected override void SetCheckState(object item, CheckState state)
		{
			(item as C1OlapField).IsActive = (state == CheckState.Checked);
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			// Only leaf nodes toggle on double-click; a parent with children is left unchanged
			// here.
			if (SelectedNode != null && SelectedNode.Nodes.Count == 0)
			{
				C1OlapField field = SelectedNode.Tag as C1OlapField;
				if (field != null)
					field.IsActive = !field.IsActive;
				// Repaints the whole control, unlike SetNodeCheckState, which invalidates only the
				// glyph area.
				Invalidate();
			}
		}
	}

	internal class CheckTreeView : TreeView
	{
		#region fields
		/// <summary>
		/// Shared caption layout for leaves: vertically centred in the node bounds and kept on one
		/// line.
		/// </summary>
		StringFormat	_textFormat;
		System.Collections.IList _dataSource;
		/// <summary>
		/// Pixels added on each side of the check glyph for the painted and invalidated area; hit
		/// testing removes them again.
		/// </summary>
		private const int	padding = 3;
		/// <summary>
		/// Image index given to leaves and to unknown dimension types; it lies past the six images
		/// CreateImageList loads.
		/// </summary>
		private const int	fieldImageIndex = 99;
		/// <summary>
		/// Check states for the base implementation, keyed by item; created on first use and
		/// holding only states other than Unchecked.
		/// </summary>
		Dictionary<object, CheckState>	_itemchecked;
		/// <summary>
		/// Glyph size cached for all instances; Size.Empty means it has not been measured yet.
		/// </summary>
		static Size		_glyphSize = Size.Empty;
		/// <summary>
		/// One image list shared by every instance; positions matter: 0 to 3 follow DimensionType,
		/// 3 and 4 swap on collapse and expand, and 5 marks an active filter.
		/// </summary>
		static readonly ImageList	_imageList = CreateImageList();
		#endregion

		#region ctor
		public CheckTreeView()
		{
			_textFormat = new StringFormat();
			_textFormat.LineAlignment = StringAlignment.Center;
			_textFormat.FormatFlags |= StringFormatFlags.NoWrap;
			ImageList = _imageList;

			// note: we need to handle painting the contents explicitly.
			DrawMode = TreeViewDrawMode.OwnerDrawText;
			// These handlers swap a node between image 3 and image 4 as it opens and closes.
			this.AfterExpand += OnNodeExpanded;
			this.AfterCollapse += OnNodeCollapsed;
	   }
		#endregion

		#region Public
		public System.Collections.IList GetItems()
		{
			return _dataSource;
		}

		/// <summary>
		/// Keeps the list for GetItems; null clears the tree, and any other list is turned into
		/// nodes by Fill.
		/// </summary>
		public void SetItems(System.Collections.IList value)
		{
			_dataSource = value;
			if (_dataSource == null)
			{
				Nodes.Clear();
				return;
			}
			Fill(Nodes, _dataSource);
		}

		#endregion

		#region file logic
		/// <summary>
		/// Images come from the resources of C1OlapPanel in a fixed order, and other methods
		/// address them by position, so reordering these lines changes which picture each node
		/// shows.
		/// </summary>
		static internal ImageList CreateImageList()
		{
			ImageList imgList = new ImageList();
			System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapPanel));
			imgList.Images.Add((Image)manager.GetObject("_schCubedim.Image"));
			imgList.Images.Add((Image)manager.GetObject("_values.Image"));
			imgList.Images.Add((Image)manager.GetObject("_schKpi.Image"));
			imgList.Images.Add((Image)manager.GetObject("_schFolderClosed.Image"));
			imgList.Images.Add((Image)manager.GetObject("_schFolderOpen.Image"));
			imgList.Images.Add((Image)manager.GetObject("_filter.Image"));
			return imgList;
		}

		/// <summary>
		/// Recursive: a ComputedField's Levels become its child nodes before its own image is
		/// chosen, because that choice depends on whether children were added. Every list entry
		/// adds a node, but only ComputedField entries get a tag, caption and image. E.g. a Measure
		/// with two levels gets image 1 and two leaf children with image 99.
		/// </summary>
		private void Fill(TreeNodeCollection nodes, System.Collections.IList list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				int n = nodes.Add(new TreeNode());
				if (list[i] is ComputedField)
				{
					if ((list[i] as ComputedField).Levels.Count > 0)
					{
						Fill(nodes[n].Nodes, (list[i] as ComputedField).Levels);
					}
					nodes[n].Tag = list[i];
					nodes[n].Text = (list[i] as ComputedField).Caption;
					// Parents take their image from DimensionType; ComputedField leaves use
					// fieldImageIndex.
					if (nodes[n].Nodes.Count > 0)
					{
						switch((list[i] as ComputedField).DimensionType)
						{
							case DimensionType.Dimension:
								nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 0;
								break;
							case DimensionType.Measure:
								nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 1;
								break;
							case DimensionType.Kpi:
								nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 2;
								break;
							case DimensionType.Folder:
								nodes[n].ImageIndex = nodes[n].SelectedImageIndex = 3;
								break;
							default:
								nodes[n].ImageIndex = nodes[n].SelectedImageIndex = fieldImageIndex;
								break;
						}
					}
					else
					{
						nodes[n].ImageIndex = nodes[n].SelectedImageIndex = fieldImageIndex;
					}
				}
			}
		}
		#endregion

		#region Check box
		/// <summary>
		/// Sets the checked state of an item.
		/// </summary>
		public void SetNodeChecked(TreeNode node, bool check)
		{
			SetNodeCheckState(node, check ? CheckState.Checked : CheckState.Unchecked);
		}
		/// <summary>
		/// Sets the checked state of an item.
		/// </summary>
		public void SetNodeCheckState(TreeNode node, CheckState state)
		{
			// Stores the state through the virtual setter, then repaints only this node's padded
			// glyph area.
			SetCheckState(node.Tag, state);
			Rectangle glyph = GetGlyphBounds(node.Bounds, true);
			Invalidate(glyph);
		}
		/// <summary>
		/// Items absent from the dictionary read as Unchecked, the default value TryGetValue leaves
		/// in state.
		/// </summary>
		protected virtual CheckState GetCheckState(object item)
		{
			if (_itemchecked == null)
			{
				_itemchecked = new Dictionary<object, CheckState>();
			}

			CheckState state = CheckState.Unchecked;
			_itemchecked.TryGetValue(item, out state);
			return state;
		}
		protected virtual void SetCheckState(object item, CheckState state)
		{
			if (_itemchecked == null)
			{
				_itemchecked = new Dictionary<object, CheckState>();
			}

			// Unchecked items are removed rather than stored, so the dictionary holds only checked
			// or indeterminate items.
			if (state == CheckState.Unchecked)
			{
				if (_itemchecked.ContainsKey(item))
				{
					_itemchecked.Remove(item);
				}
			}
			else
			{
				_itemchecked[item] = state;
			}
		}
		#endregion

		/// <summary>
		/// A node becomes selected only when the click lands on its text bounds widened leftward by
		/// the padded glyph width; clicks beside a node change nothing.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			TreeNode node = GetNodeAt(e.X, e.Y);
			if (node == null)
			{
				return;
			}
			Rectangle bounds = node.Bounds;
			Rectangle glyph = GetGlyphBounds(node.Bounds, true);
			bounds.X -= glyph.Width;
			bounds.Width += glyph.Width;

			// allow the default implementation to be properly notified the selection changes.
			if (bounds.Contains(e.X, e.Y))
			{
				SelectedNode = node;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// toggle the item check state
			if (e.KeyChar == ' ' && SelectedNode != null && SelectedNode.Nodes.Count == 0)
			{
				// Leaves only; a parent node has no check box to flip.
				bool check = GetCheckState(SelectedNode.Tag) == CheckState.Checked;
				SetNodeChecked(SelectedNode, !check);
			}
		}

		/// <summary>
		/// Parents are drawn by the control. Leaves are painted here: check box, then caption, then
		/// the filter marker when the field's filter is active. The text starts glyph.Width - 18
		/// pixels right of the node bounds; with the 13-pixel fallback glyph padded to 19, that is
		/// 1 pixel.
		/// </summary>
		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			if (e.Node.Nodes.Count > 0)
			{
				e.DrawDefault = true;
			}
			else
			{
				string text = e.Node.Text;
				ComputedField node = e.Node.Tag as ComputedField;
				// Tags that are not ComputedField are drawn unchecked without consulting
				// GetCheckState.
				CheckState state = node != null ? GetCheckState(node) : CheckState.Unchecked;
				// This call also fills the cached _glyphSize that DrawCheckBox needs for centring.
				Rectangle glyph = GetGlyphBounds(e.Node.Bounds, true);
				DrawCheckBox(e.Graphics, glyph, state);
				Rectangle textbounds = e.Node.Bounds;
				textbounds.X += glyph.Width-18;
				textbounds.Width = Width;
				if ((e.State & TreeNodeStates.Selected) != 0)
					e.Graphics.DrawString(text, Font, Brushes.White, textbounds, _textFormat);
				else
					e.Graphics.DrawString(text, Font, Brushes.Black, textbounds, _textFormat);
				if (node != null && node.Filter.IsActive)
				{
					// The marker is drawn 20 pixels plus its own width in from the control's right
					// edge, on this node's row.
					Point loc = new Point(Width - _imageList.Images[5].Width-20, e.Node.Bounds.Y);
					e.Graphics.DrawImage(_imageList.Images[5], loc);
				}
			}
		}
		/// <summary>
		/// A left click toggles a leaf only inside the unpadded glyph, which is smaller than the
		/// painted area.
		/// </summary>
		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.Node.Nodes.Count == 0)
			{
				Point location = new Point(e.X, e.Y);
				if (GetGlyphBounds(e.Node.Bounds, false).Contains(location))
				{
					SetNodeChecked(e.Node, GetCheckState(e.Node.Tag) != CheckState.Checked);
				}
			}
		}
		public void OnNodeExpanded(Object sender, TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex == 3)
			{
				e.Node.ImageIndex = 4;
				e.Node.SelectedImageIndex = 4;
			}
			Invalidate();
		}
		public void OnNodeCollapsed(Object sender, TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex == 4)
			{
				e.Node.ImageIndex = 3;
				e.Node.SelectedImageIndex = 3;
			}
		}

		#region glyph

		/// <summary>
		/// Measured once through a throwaway 1x1 bitmap's Graphics when visual styles are on,
		/// otherwise fixed at 13x13; the cached value is then reused.
		/// </summary>
		static Size GetCheckBoxGlyphSize()
		{
			if (_glyphSize.IsEmpty)
			{
				if (Application.RenderWithVisualStyles)
				{
					using (Bitmap bmp = new Bitmap(1, 1))
					using (System.Drawing.Graphics g = Graphics.FromImage(bmp))
					{
						_glyphSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
					}
				}
				else
				{
					_glyphSize = new Size(13, 13);
				}
			}

			return _glyphSize;
		}

		/// <summary>
		/// With visual styles, the glyph is centred in bounds using the cached _glyphSize, so
		/// GetCheckBoxGlyphSize must have run first. Without them, the classic box fills the whole
		/// bounds and Indeterminate shows as an inactive box.
		/// </summary>
		static void DrawCheckBox(System.Drawing.Graphics graphics, Rectangle bounds, CheckState state)
		{
			if (Application.RenderWithVisualStyles)
			{
				System.Windows.Forms.VisualStyles.CheckBoxState visualStyleState = (state == CheckState.Checked) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : (state == CheckState.Unchecked) ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;
				bounds.Offset((bounds.Width - _glyphSize.Width) / 2, (bounds.Height - _glyphSize.Height) / 2);
				CheckBoxRenderer.DrawCheckBox(graphics, bounds.Location, visualStyleState);
			}
			else
			{
				ButtonState buttonState = ButtonState.Normal;
				if (state == CheckState.Checked)
				{
					buttonState = ButtonState.Checked;
				}
				if (state == CheckState.Indeterminate)
				{
					buttonState = ButtonState.Inactive;
				}
				ControlPaint.DrawCheckBox(graphics, bounds, buttonState);
			}
		}

		/// <summary>
		/// Example with a 13x13 glyph and a 17-pixel row: padding gives 19x19 and Y = bounds.Y +
		/// (17 - 19) / 2 = bounds.Y - 1. The uninflated box shrinks back to 13x13 at X + 3 and Y +
		/// 3.
		/// </summary>
		private Rectangle GetGlyphBounds(Rectangle bounds, bool inflated)
		{
			Rectangle glyph = new Rectangle(Point.Empty, GetCheckBoxGlyphSize());
			glyph.Inflate(padding, padding);
			
			glyph.X = bounds.X - 20;
			glyph.Y = bounds.Y + (bounds.Height - glyph.Height) / 2;
			if (!inflated)
			{
				glyph.Inflate(-padding, -padding);
			}

			return glyph;
		}

		#endregion
	}
}

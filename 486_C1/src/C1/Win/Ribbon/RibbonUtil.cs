/*
 * Static helpers for the ribbon's element tree and its host controls. They gather visible or
 * scrolled-into-view items, test hover, enabled and shown state by walking the parent chains, mark
 * subtrees dirty, resolve fonts, search items by name, and take items or groups out of the Quick
 * Access Toolbar. They also build key-tip strings from mnemonic text and QAT position, and draw
 * rounded shapes and drop shadows. The shared static state is a lock object, the root element
 * list, the active ribbon form and a loaded flag, all set up in the static constructor or by
 * outside code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Automation;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    public static class RibbonUtil
	{
		/// <summary>
		/// Plain object used only as a lock target; created once in the static constructor.
		/// </summary>
		internal static object SyncRoot;

		internal static ElementList RootElements;

		internal static C1RibbonForm ActiveRibbonForm;

		internal static bool IsLoaded;

		private static Version assemblyVersion;

		/// <summary>
		/// Runs once before first use, so SyncRoot and RootElements are never null when other
		/// members read them.
		/// </summary>
		static RibbonUtil()
		{
			RibbonUtil.SyncRoot = new object();
			RibbonUtil.RootElements = new ElementList(null);
			RibbonUtil.assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
		}

		internal static void ApplyHorizontalGap(int value)
		{
		}

		internal static void ApplyVerticalGap(int value)
		{
		}

		internal static void ApplyBorderSize(int value)
		{
		}

		internal static Corners LeftRightCorners(int radius)
		{
			return new Corners(radius, 0, radius, 0);
		}

		internal static Corners TopBottomCorners(int radius)
		{
			return new Corners(0, radius, 0, radius);
		}

		internal static Corners TopBottomCorners(int first, int second)
		{
			return new Corners(0, first, 0, second);
		}

		internal static Corners LeftTopCorners(int radius)
		{
			return new Corners(radius, radius, 0, 0);
		}

		internal static Corners RightBottomCorners(int radius)
		{
			return new Corners(0, 0, radius, radius);
		}

		/// <summary>
		/// Builds a label such as "Open [Foo]" from the item's Name, falling back to TextLabel, or
		/// just "[Foo]" when both are empty; a null item gives an empty string.
		/// </summary>
		internal static string GetItemDisplayName(IRibbonItem item)
		{
			string empty = string.Empty;
			if (item != null)
			{
				string name = item.Name;
				if (string.IsNullOrEmpty(name))
				{
					name = item.TextLabel;
				}
				if (string.IsNullOrEmpty(name))
				{
					empty = string.Format("[{0}]", item.GetType().Name);
				}
				else
				{
					empty = string.Format("{0} [{1}]", name, item.GetType().Name);
				}
			}
			return empty;
		}

		/// <summary>
		/// Flattens ButtonGroupContainer and ToggleButtonContainer children into the result instead
		/// of adding the containers themselves. QatSeparator elements are skipped, and temporarily
		/// hidden elements are kept. Non-ribbon elements are added only when they are visible
		/// XRibbonGroup instances.
		/// </summary>
		internal static void CollectVisibleItems(ArrayList items, ElementList elements)
		{
			if (elements != null)
			{
				foreach (Element element in elements)
				{
					XRibbonElement xRibbonElement = element as XRibbonElement;
					if (xRibbonElement != null)
					{
						if (xRibbonElement is ButtonGroupContainer || xRibbonElement is ToggleButtonContainer)
						{
							RibbonUtil.CollectVisibleItems(items, xRibbonElement.Children);
						}
						else if (!(xRibbonElement is QatSeparator) && (xRibbonElement.Visible || xRibbonElement.IsHiddenTemporarily))
						{
							items.Add(xRibbonElement);
						}
					}
					else if (element is XRibbonGroup && element.Visible)
					{
						items.Add(element);
					}
				}
			}
		}

		/// <summary>
		/// When the list sits inside a ScrollablePanel, the panel's content bounds act as a clip
		/// with a 12-pixel tolerance. For example, with a content bottom of 100, an element whose
		/// top is 90 is dropped because 90 + 12 &gt; 100. Without a panel owner, every visible
		/// GroupElement is kept.
		/// </summary>
		internal static void CollectInViewItems(List<GroupElement> items, ElementList elements)
		{
			if (elements != null)
			{
				ScrollablePanel owner = null;
				Rectangle empty = Rectangle.Empty;
				if (elements.Owner != null)
				{
					owner = (ScrollablePanel)elements.Owner.GetParentOfType(typeof(ScrollablePanel));
					if (owner != null)
					{
						empty = owner.ContentBounds;
					}
				}
				foreach (Element element in elements)
				{
					GroupElement groupElement = element as GroupElement;
					if (groupElement != null && element.Visible)
					{
						if (owner != null)
						{
							Rectangle bound = element.GetBounds(owner);
							if (bound.Top + 12 > empty.Bottom || bound.Bottom - 12 < empty.Top)
							{
								continue;
							}
						}
						items.Add(groupElement);
					}
					else if (element is ButtonGroupContainer || element is ToggleButtonContainer)
					{
						// Containers are not added themselves; their children are checked against
						// the same clip bounds.
						RibbonUtil.CollectInViewItems(items, element.Children);
					}
				}
			}
		}

		/// <summary>
		/// True only when the host XView is alive, the element is visible and enabled, the OS
		/// reports the cursor over the host window, and the host's form is missing or visible. The
		/// cursor is mapped to client coordinates and tested against the element bounds shrunk by
		/// its RTL-aware margins.
		/// </summary>
		internal static bool IsMouseOver(Element element)
		{
			bool flag = false;
			XView hostControl = element.HostControl as XView;
			if (hostControl != null && !hostControl.IsDisposed && element.IsVisible && element.IsEnabled && WinUtil.IsMouseOverWindow(hostControl.Handle))
			{
				Form form = hostControl.FindForm();
				if (form == null || form.Visible)
				{
					Point position = Cursor.Position;
					position = hostControl.PointToClient(position);
					Rectangle bound = hostControl.GetBounds(element);
					bound = element.RenderStyle.MarginsRtl.Deflate(bound);
					flag = bound.Contains(position);
				}
			}
			return flag;
		}

		/// <summary>
		/// The upward walk stops at the first parent that is already dirty, because that parent's
		/// ancestors were marked when it was. The downward pass then marks the whole subtree,
		/// including the separate drop-down element of a drop-down item.
		/// </summary>
		internal static void MarkDirty(Element element)
		{
			for (Element parent = element.Parent; parent != null && !parent.IsDirty; parent = parent.Parent)
			{
				parent.SetFlags(Element.ElementFlags.Dirty, true);
			}
			element.SetFlags(Element.ElementFlags.Dirty, true);
			if (element.HasChildren)
			{
				foreach (object child in element.Children)
				{
					RibbonUtil.MarkDirty((Element)child);
				}
			}
			if (element is XRibbonDropDownBase)
			{
				RibbonUtil.MarkDirty(((XRibbonDropDownBase)element).DropDownElement);
			}
		}

		/// <summary>
		/// Returns the nearest enabled ancestor, or null when there is none. It also returns null
		/// on meeting a disabled ancestor flagged Isolated, so the search never crosses that
		/// boundary.
		/// </summary>
		internal static Element GetEnabledAncestor(Element element)
		{
			Element parent = element.Parent;
			while (parent != null && !parent.IsEnabled)
			{
				if (parent.GetFlags(Element.ElementFlags.Isolated))
				{
					return null;
				}
				parent = parent.Parent;
			}
			return parent;
		}

		/// <summary>
		/// Like GetEnabledAncestor, but looks for an ancestor that is both enabled and hot; a
		/// non-matching Isolated ancestor ends the search with false.
		/// </summary>
		internal static bool HasHotAncestor(Element element)
		{
			Element parent = element.Parent;
			while (parent != null && (!parent.IsEnabled || !parent.IsHot))
			{
				if (parent.GetFlags(Element.ElementFlags.Isolated))
				{
					return false;
				}
				parent = parent.Parent;
			}
			return (parent != null);
		}

		/// <summary>
		/// The element must itself be enabled and visible, and so must every control from its host
		/// up through each parent; a missing host gives false.
		/// </summary>
		internal static bool IsFullyVisibleInHost(XRibbonElement element)
		{
			bool flag = false;
			if (element.IsEnabled && element.IsVisible)
			{
				Control hostControl = element.HostControl;
				if (hostControl != null)
				{
					flag = true;
					while (hostControl != null)
					{
						if (!hostControl.Enabled || !hostControl.Visible)
						{
							flag = false;
							break;
						}
						hostControl = hostControl.Parent;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// The item's own font is not consulted: the loop first steps to the owner. It returns the
		/// first owning C1Ribbon or C1StatusBar font found, else the system message-box font.
		/// </summary>
		internal static Font GetFont(IRibbonItem item)
		{
			while (item != null)
			{
				item = item.Owner;
				C1Ribbon cRibbon = item as C1Ribbon;
				if (cRibbon != null && cRibbon.Font != null)
				{
					return cRibbon.Font;
				}
				C1StatusBar cStatusBar = item as C1StatusBar;
				if (cStatusBar != null && cStatusBar.Font != null)
				{
					return cStatusBar.Font;
				}
			}
			return SystemFonts.MessageBoxFont;
		}

		/// <summary>
		/// Tries Regular, then Italic, then Bold, and returns null when the family supports none of
		/// these styles.
		/// </summary>
		internal static Font CreateAvailableFont(FontFamily family, float size)
		{
			if (family.IsStyleAvailable(FontStyle.Regular))
			{
				return new Font(family, size, FontStyle.Regular);
			}
			if (family.IsStyleAvailable(FontStyle.Italic))
			{
				return new Font(family, size, FontStyle.Italic);
			}
			if (!family.IsStyleAvailable(FontStyle.Bold))
			{
				return null;
			}
			return new Font(family, size, FontStyle.Bold);
		}

		public static void RemoveFromQat(RibbonQat qat, RibbonContextualTabGroup tabGroup)
		{
			foreach (RibbonTab tab in tabGroup.Tabs)
			{
				RibbonUtil.RemoveFromQat(qat, tab);
			}
		}

		public static void RemoveFromQat(RibbonQat qat, RibbonTab tab)
		{
			RibbonGroupCollection groups = tab.Groups;
			foreach (RibbonGroup group in groups)
			{
				groups.RemoveGroupFromQat(group);
			}
		}

		/// <summary>
		/// The group's own items are removed first. Then any copy of the group in the QAT item list
		/// and in the QAT menu list is detached, removed and disposed, in that order.
		/// </summary>
		internal static void RemoveGroupFromQat(RibbonQat qat, RibbonGroup group)
		{
			RibbonItemCollection items = group.Items;
			foreach (RibbonItem item in items)
			{
				items.RemoveItemFromQat(item);
			}
			RibbonQatItemCollection ribbonQatItemCollections = qat.Items;
			int num = ribbonQatItemCollections.IndexOf(group);
			if (num >= 0)
			{
				RibbonItem ribbonItem = ribbonQatItemCollections[num];
				ribbonItem.Detach();
				ribbonQatItemCollections.RemoveAt(num);
				ribbonItem.Dispose();
			}
			ribbonQatItemCollections = qat.MenuItems;
			num = ribbonQatItemCollections.IndexOf(group);
			if (num >= 0)
			{
				RibbonItem item1 = ribbonQatItemCollections[num];
				item1.Detach();
				ribbonQatItemCollections.RemoveAt(num);
				item1.Dispose();
			}
		}

		/// <summary>
		/// Clears nested items from all three item lists (main, right pane, extra) before removing
		/// the target's own entries from the QAT items and menu items.
		/// </summary>
		internal static void RemoveItemFromQat(RibbonQat qat, RibbonItem target)
		{
			RibbonItemCollectionBase items = target.GetItems(ItemListType.Items);
			if (items != null)
			{
				foreach (RibbonItem item in items)
				{
					items.RemoveItemFromQat(item);
				}
			}
			items = target.GetItems(ItemListType.RightPaneItems);
			if (items != null)
			{
				foreach (RibbonItem ribbonItem in items)
				{
					items.RemoveItemFromQat(ribbonItem);
				}
			}
			items = target.GetItems(ItemListType.ExtraItems);
			if (items != null)
			{
				foreach (RibbonItem ribbonItem1 in items)
				{
					items.RemoveItemFromQat(ribbonItem1);
				}
			}
			RibbonQatItemCollection ribbonQatItemCollections = qat.Items;
			int num = ((RibbonItemCollectionBase)ribbonQatItemCollections).IndexOf(target);
			if (num >= 0)
			{
				RibbonItem ribbonItem2 = ribbonQatItemCollections[num];
				ribbonItem2.Detach();
				ribbonQatItemCollections.RemoveAt(num);
				ribbonItem2.Dispose();
			}
			ribbonQatItemCollections = qat.MenuItems;
			num = ((RibbonItemCollectionBase)ribbonQatItemCollections).IndexOf(target);
			if (num >= 0)
			{
				RibbonItem item1 = ribbonQatItemCollections[num];
				item1.Detach();
				ribbonQatItemCollections.RemoveAt(num);
				item1.Dispose();
			}
		}

		/// <summary>
		/// Searches one level completely by name before descending into each item's three child
		/// lists, so a shallower match wins over a deeper one. The comparison is case-sensitive,
		/// and found is assigned only when a match is returned.
		/// </summary>
		internal static bool FindItemByName(string name, RibbonItemCollectionBase items, ref Component found)
		{
			ArrayList innerList = items.GetInnerList();
			for (int i = 0; i < innerList.Count; i++)
			{
				if (name.Equals(((RibbonItem)innerList[i]).Name))
				{
					found = (Component)innerList[i];
					return true;
				}
			}
			for (int j = 0; j < innerList.Count; j++)
			{
				IRibbonItem item = (IRibbonItem)innerList[j];
				items = item.GetItems(ItemListType.Items);
				if (items != null && RibbonUtil.FindItemByName(name, items, ref found))
				{
					return true;
				}
				items = item.GetItems(ItemListType.RightPaneItems);
				if (items != null && RibbonUtil.FindItemByName(name, items, ref found))
				{
					return true;
				}
				items = item.GetItems(ItemListType.ExtraItems);
				if (items != null && RibbonUtil.FindItemByName(name, items, ref found))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Collects the uppercased character after each single ampersand and skips doubled
		/// ampersands. Trace for "&amp;File &amp;&amp;Save": the first '&amp;' yields "F"; the
		/// "&amp;&amp;" pair is stepped over; no ampersand remains, so the result is "F". A
		/// trailing '&amp;' ends the scan.
		/// </summary>
		internal static string GetMnemonicLetters(string text)
		{
			string empty = string.Empty;
			if (text != null)
			{
				int num = 0;
				int length = text.Length;
				while (num < length)
				{
					num = text.IndexOf('&', num) + 1;
					if (num <= 0 || num >= length)
					{
						break;
					}
					if (text[num] != '&')
					{
						empty = string.Concat(empty, text.Substring(num, 1).ToUpper(CultureInfo.CurrentCulture));
					}
					num++;
				}
			}
			return empty;
		}

		/// <summary>
		/// Target must be owned by a RibbonQat. The position counts visible GroupElement items
		/// ahead of the target, starting at 1. Positions 1–9 give "1".."9". Positions 10–18 count
		/// down, so 10 gives "09" and 18 gives "01". Positions 19–44 give "0A".."0Z", so 19 gives
		/// "0A". Anything higher gives an empty string.
		/// </summary>
		internal static string GetQatShortcutKey(IRibbonItem target)
		{
			string str;
			int num = 1;
			RibbonQatItemCollection items = ((RibbonQat)target.Owner).Items;
			for (int i = 0; i < items.Count; i++)
			{
				RibbonItem item = items[i];
				if (item == target)
				{
					break;
				}
				XRibbonElement xRibbonElement = item.XRibbonElement;
				if (xRibbonElement is GroupElement && xRibbonElement.Visible)
				{
					num++;
				}
			}
			if (num <= 9)
			{
				str = num.ToString();
			}
			else if (num > 18)
			{
				str = ((num <= 44 ? string.Concat("0", ((char)(65 + (num - 19))).ToString()) : string.Empty));
			}
			else
			{
				str = (19 - num).ToString("00");
			}
			return str;
		}

		internal static bool IsObjectShown(object value)
		{
			Control control = value as Control;
			return (control != null && RibbonUtil.IsControlShown(control));
		}

		/// <summary>
		/// Recurses up the parent chain; a control counts as shown only if it and every ancestor
		/// are enabled and visible.
		/// </summary>
		internal static bool IsControlShown(Control control)
		{
			bool flag;
			if (!control.Enabled || !control.Visible)
			{
				return false;
			}
			if (control.Parent != null)
			{
				flag = RibbonUtil.IsControlShown(control.Parent);
			}
			else
			{
				flag = true;
			}
			return flag;
		}
		
        /// <summary>
        /// Lazy depth-first iterator; invisible or disabled elements prune their whole subtree. For
        /// a content element that renders hotkey prefixes and whose string value has the character
        /// as its mnemonic, it yields the nearest IMnemonicElement ancestor rather than the content
        /// itself.
        /// </summary>
        internal static IEnumerable<IMnemonicElement> FindMnemonicElements(Element element, char mnemonicChar)
		{
			if (element.IsVisible && element.IsEnabled)
			{
				ContentElement contentElement = element as ContentElement;
				if (contentElement != null && contentElement.RenderStyle.HotkeyPrefix != HotkeyPrefix.None)
				{
					string value = contentElement.GetValue() as string;
					if (value != null && Control.IsMnemonic(mnemonicChar, value))
					{
						IMnemonicElement parentOfType = contentElement.GetParentOfType(typeof(IMnemonicElement)) as IMnemonicElement;
						if (parentOfType != null)
						{
							yield return parentOfType;
						}
					}
				}
				if (element.HasChildren)
				{
					foreach (Element child in element.Children)
					{
						foreach (IMnemonicElement mnemonicElement in RibbonUtil.FindMnemonicElements(child, mnemonicChar))
						{
							yield return mnemonicElement;
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws four layers offset 1 to 4 pixels downward, with alpha 110, 80, 50 and 20. Each
		/// layer excludes the unshifted shape, so only the sliver below the shape is painted and
		/// the shape itself stays untouched.
		/// </summary>
		internal static void DrawShadow(Style style, Graphics g, Rectangle bounds, Color color)
		{
			using (GraphicsPath GraphicsPath = RibbonUtil.CreateShapePath(style, bounds))
			{
				for (int i = 1; i <= 4; i++)
				{
					Rectangle rectangle = bounds;
					rectangle.Offset(0, i);
					using (GraphicsPath GraphicsPath1 = RibbonUtil.CreateShapePath(style, rectangle))
					{
						using (Region region = new Region(GraphicsPath1))
						{
							using (Brush solidBrush = new SolidBrush(Color.FromArgb(140 - 30 * i, color)))
							{
								region.Exclude(GraphicsPath);
								g.FillRegion(solidBrush, region);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The caller owns and must dispose the returned path; an empty Corners value yields a
		/// plain rectangle.
		/// </summary>
		private static GraphicsPath CreateShapePath(Style style, Rectangle bounds)
		{
			GraphicsPath GraphicsPath = new GraphicsPath();
			if (style.Corners.IsEmpty)
			{
				GraphicsPath.AddRectangle(bounds);
			}
			else
			{
				RibbonUtil.AddRoundedPath(style, GraphicsPath, bounds, Thickness.Empty);
			}
			return GraphicsPath;
		}

		/// <summary>
		/// Traces the outline clockwise from the top edge. Each corner box is pushed flush against
		/// its corner, and each arc is skipped when its box is too small to draw. Right-to-left
		/// styles swap the left and right radii first, and the inset reduces each radius.
		/// </summary>
		private static void AddRoundedPath(Style style, GraphicsPath path, Rectangle bounds, Thickness inset)
		{
			Corners corner = style.Corners;
			if (style.RightToLeft)
			{
				corner = corner.SwapLeftRight();
			}
			Rectangle rectangle = RibbonUtil.GetCornerRect(bounds, corner.LeftTop - inset.Left, corner.LeftTop - inset.Top);
			Rectangle rectangle1 = RibbonUtil.GetCornerRect(bounds, corner.RightTop - inset.Right, corner.RightTop - inset.Top);
			Rectangle rectangle2 = RibbonUtil.GetCornerRect(bounds, corner.LeftBottom - inset.Left, corner.LeftBottom - inset.Bottom);
			Rectangle rectangle3 = RibbonUtil.GetCornerRect(bounds, corner.RightBottom - inset.Right, corner.RightBottom - inset.Bottom);
			rectangle1.X = bounds.Right - rectangle1.Width;
			rectangle3.X = bounds.Right - rectangle3.Width;
			rectangle2.Y = bounds.Bottom - rectangle2.Height;
			rectangle3.Y = bounds.Bottom - rectangle3.Height;
			path.AddLine(rectangle.X + rectangle.Width / 2, rectangle.Y, rectangle1.X + rectangle1.Width / 2, rectangle1.Y);
			if (rectangle1.Width > 1 && rectangle1.Height > 0)
			{
				path.AddArc(rectangle1.X, rectangle1.Y, rectangle1.Width - 1, rectangle1.Height, 270f, 90f);
			}
			path.AddLine(rectangle1.Right, rectangle1.Y + rectangle1.Height / 2, rectangle3.Right, rectangle3.Bottom - rectangle3.Height / 2);
			if (rectangle3.Width > 1 && rectangle3.Height > 1)
			{
				path.AddArc(rectangle3.X, rectangle3.Y, rectangle3.Width - 1, rectangle3.Height - 1, 0f, 90f);
			}
			path.AddLine(rectangle3.Right - rectangle3.Width / 2, rectangle3.Bottom, rectangle2.X + rectangle2.Width / 2, rectangle2.Bottom);
			if (rectangle2.Width > 0 && rectangle2.Height > 1)
			{
				path.AddArc(rectangle2.X, rectangle2.Y, rectangle2.Width, rectangle2.Height - 1, 90f, 90f);
			}
			path.AddLine(rectangle2.X, rectangle2.Bottom - rectangle2.Height / 2, rectangle.X, rectangle.Y + rectangle.Height / 2);
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				path.AddArc(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, 180f, 90f);
			}
		}

		/// <summary>
		/// The corner box is the diameter, twice the radius, capped at half the bounds. For a 40x20
		/// rect with radius 6, the width is min(20, 12) = 12 and the height is min(10, 12) = 10.
		/// </summary>
		private static Rectangle GetCornerRect(Rectangle rect, int width, int height)
		{
			rect.Width = Math.Max(0, Math.Min(rect.Width / 2, 2 * width));
			rect.Height = Math.Max(0, Math.Min(rect.Height / 2, 2 * height));
			return rect;
		}
	}
}

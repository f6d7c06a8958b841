/*
 * Extension helpers that let layout code handle both axes and both sides the same way. An
 * Orientation selects the Y, Height and vertical members when Vertical, and the X, Width and
 * horizontal members otherwise. A Heading selects the Lo or Hi member of a splitter or parent
 * node. Dock and DropPosition values map onto headings, with Left and Top as Lo and Right and
 * Bottom as Hi.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Docking
{
	internal static class Isotropy
	{
		/// <summary>
		/// Relies on Lo being 0 and Hi being 1: 1 - 0 gives Hi, and 1 - 1 gives Lo.
		/// </summary>
		public static Heading GetOpposite(this Heading heading)
		{
			return (Heading)(1 - (int)heading);
		}

		/// <summary>
		/// Over has no side to dock to, so it throws ArgumentException, as does any other value
		/// outside the four sides.
		/// </summary>
		public static Dock AsDock(this DropPosition position)
		{
			switch (position)
			{
				case DropPosition.Left:
					return Dock.Left;
				case DropPosition.Top:
					return Dock.Top;
				case DropPosition.Right:
					return Dock.Right;
				case DropPosition.Bottom:
					return Dock.Bottom;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Left and Top are the low end of their axis, and Right and Bottom the high end; any other
		/// value throws.
		/// </summary>
		public static Heading GetHeading(this Dock dock)
		{
			switch (dock)
			{
				case Dock.Left:
				case Dock.Top:
					return Heading.Lo;
				case Dock.Right:
				case Dock.Bottom:
					return Heading.Hi;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Vertical reads the Y coordinate and Horizontal the X; the GetStart and GetLength helpers
		/// below follow the same rule.
		/// </summary>
		public static double GetCoordinate(this Orientation orientation, Point point)
		{
			if (orientation == Orientation.Vertical)
			{
				return point.Y;
			}
			return point.X;
		}

		public static double GetStart(this Orientation orientation, Rect r)
		{
			if (orientation == Orientation.Vertical)
			{
				return r.Y;
			}
			return r.X;
		}

		/// <summary>
		/// Rect is a struct, so it is passed by ref; without ref only a copy would change and the
		/// caller's rect would stay as it was.
		/// </summary>
		public static void SetStart(this Orientation orientation, ref Rect r, double value)
		{
			if (orientation == Orientation.Vertical)
			{
				r.Y = value;
				return;
			}
			r.X = value;
		}

		public static double GetLength(this Orientation orientation, Rect r)
		{
			if (orientation == Orientation.Vertical)
			{
				return r.Height;
			}
			return r.Width;
		}

		public static void SetLength(this Orientation orientation, ref Rect r, double value)
		{
			if (orientation == Orientation.Vertical)
			{
				r.Height = value;
				return;
			}
			r.Width = value;
		}

		public static double GetLength(this Orientation orientation, Size s)
		{
			if (orientation == Orientation.Vertical)
			{
				return s.Height;
			}
			return s.Width;
		}

		/// <summary>
		/// Passed by ref for the same reason as the Rect setter, since Size is also a struct.
		/// </summary>
		public static void SetLength(this Orientation orientation, ref Size s, double value)
		{
			if (orientation == Orientation.Vertical)
			{
				s.Height = value;
				return;
			}
			s.Width = value;
		}

		public static double GetActualLength(this Orientation orientation, FrameworkElement e)
		{
			if (orientation == Orientation.Vertical)
			{
				return e.ActualHeight;
			}
			return e.ActualWidth;
		}

		/// <summary>
		/// Vertical picks the tab control's height settings and Horizontal its width settings, here
		/// and in the next few helpers.
		/// </summary>
		public static double GetDockMinLength(this Orientation orientation, C1DockTabControl tabControl)
		{
			if (orientation == Orientation.Vertical)
			{
				return tabControl.DockMinHeight;
			}
			return tabControl.DockMinWidth;
		}

		public static double GetDockLength(this Orientation orientation, C1DockTabControl tabControl)
		{
			if (orientation == Orientation.Vertical)
			{
				return tabControl.DockHeight;
			}
			return tabControl.DockWidth;
		}

		public static bool GetFill(this Orientation orientation, C1DockTabControl tabControl)
		{
			if (orientation == Orientation.Vertical)
			{
				return tabControl.VerticalFill;
			}
			return tabControl.HorizontalFill;
		}

		public static LeafNode GetNode(this Orientation orientation, C1DockTabControl tabControl)
		{
			if (orientation == Orientation.Vertical)
			{
				return tabControl.VerticalNode;
			}
			return tabControl.HorizontalNode;
		}

		public static LeafNode GetNode(this Orientation orientation, C1DockSplitter splitter)
		{
			if (orientation == Orientation.Vertical)
			{
				return splitter.VerticalNode;
			}
			return splitter.HorizontalNode;
		}

		public static void SetNode(this Orientation orientation, C1DockTabControl tabControl, LeafNode value)
		{
			if (orientation == Orientation.Vertical)
			{
				tabControl.VerticalNode = value;
				return;
			}
			tabControl.HorizontalNode = value;
		}

		public static void SetNode(this Orientation orientation, C1DockSplitter splitter, LeafNode value)
		{
			if (orientation == Orientation.Vertical)
			{
				splitter.VerticalNode = value;
				return;
			}
			splitter.HorizontalNode = value;
		}

		/// <summary>
		/// Lo returns the parent's Lo child; any other heading returns its Hi child.
		/// </summary>
		public static Node GetChild(this Heading heading, ParentNode parent)
		{
			if (heading == Heading.Lo)
			{
				return parent.Lo;
			}
			return parent.Hi;
		}

		public static Node GetNode(this Heading heading, C1DockSplitter splitter)
		{
			if (heading == Heading.Lo)
			{
				return splitter.Lo;
			}
			return splitter.Hi;
		}

		/// <summary>
		/// Writes the splitter's Lo or Hi node, mirroring the heading-based GetNode above.
		/// </summary>
		public static void SetNode(this Heading heading, C1DockSplitter splitter, Node value)
		{
			if (heading == Heading.Lo)
			{
				splitter.Lo = value;
				return;
			}
			splitter.Hi = value;
		}
	}
}

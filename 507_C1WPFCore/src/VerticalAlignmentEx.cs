/*
 * Exposes four WPF vertical alignment values as static fields named after the enum members they
 * hold.
 */
using System.Windows;

namespace C1.WPF.Core
{
	internal static class VerticalAlignmentEx
	{
		public static VerticalAlignment Center = VerticalAlignment.Center;
		public static VerticalAlignment Stretch = VerticalAlignment.Stretch;
		public static VerticalAlignment Bottom = VerticalAlignment.Bottom;
		public static VerticalAlignment Top = VerticalAlignment.Top;
	}
}

/*
 * Holds a border's colour, per-side thickness and optional per-edge colours, read from a C1Themes
 * proxy. Each value is overwritten only when its key exists, so unread values keep their defaults:
 * a transparent colour, zero thickness and empty edge colours. DrawThemedBox reads these to choose
 * between a single stroke and drawing side by side.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.GaldaZo
{
	internal class ThemedBorder
	{
		internal class ThemedBorderEdges
		{
			internal ThemedBorderEdges()
			{
				this.Left = Color.Empty;
				this.Right = Color.Empty;
				this.Top = Color.Empty;
				this.Bottom = Color.Empty;
			}

			internal void Read(C1.Win.C1Themes.Shared.C1ThemeProxy proxy, string path)
			{
				if (proxy.HasValue(path + "\\Left"))
				{
					Left = proxy.GetColor(path + "\\Left");
				}
				if (proxy.HasValue(path + "\\Right"))
				{
					Right = proxy.GetColor(path + "\\Right");
				}
				if (proxy.HasValue(path + "\\Top"))
				{
					Top = proxy.GetColor(path + "\\Top");
				}
				if (proxy.HasValue(path + "\\Bottom"))
				{
					Bottom = proxy.GetColor(path + "\\Bottom");
				}

			}

			public Color Left { get; set; }

			public Color Top { get; set; }

			public Color Right { get; set; }

			public Color Bottom { get; set; }

			/// <summary>
			/// True when every edge is Empty or Transparent; DrawThemedBox requires this for its
			/// quick rectangle path.
			/// </summary>
			public bool IsEmpty
			{
				get
				{
					return (Left.IsEmpty || Left == Color.Transparent)
						&& (Right.IsEmpty || Right == Color.Transparent)
						&& (Top.IsEmpty || Top == Color.Transparent)
						&& (Bottom.IsEmpty || Bottom == Color.Transparent);
				}
			}
		}

		internal ThemedBorder()
		{
			BorderEdges = new ThemedBorderEdges();
			Color = Color.Transparent;
		}

		public Color Color { get;  set; }

		public Padding Thickness { get; set; }

		public ThemedBorderEdges BorderEdges { get; set; }

		/// <summary>
		/// Reads keys such as path\Color, path\Thickness and path\BorderEdges\Left; a missing key
		/// keeps the current value, so later reads from another path override only the keys that
		/// path has.
		/// </summary>
		public void ReadBorder(C1.Win.C1Themes.Shared.C1ThemeProxy proxy, string path)
		{
			if(proxy.HasValue($"{path}" + "\\" + "Color"))
			{
				this.Color = proxy.GetColor($"{path}" + "\\" + "Color");
			}
			if (proxy.HasValue($"{path}" + "\\" + "Thickness"))
			{
				this.Thickness = proxy.GetThickness($"{path}" + "\\" + "Thickness");
			}
			this.BorderEdges.Read(proxy, $"{path}" + "\\" + "BorderEdges");
		}
	}
}

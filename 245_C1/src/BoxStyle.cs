/*
 * Holds the settings for one box: a back color that BorderRenderer also uses as the fallback
 * border color, per-side thickness as a Padding, and optional per-side border colors. Load and
 * BorderColors.Load read values from a ThemeProxy under a backslash-separated path. They overwrite
 * only the keys the theme defines, so any unset key keeps its default.
 */
using System.Drawing;
using System.Windows.Forms;

internal class BoxStyle
{
	private Color _backColor;

	private Padding _thickness;

	private BorderColors _borders;

	/// <summary>
	/// Defaults are a Transparent back color, zero thickness on every side and Empty for every side
	/// color.
	/// </summary>
	internal BoxStyle()
	{
		Borders = new BorderColors();
		BackColor = Color.Transparent;
	}

	public Color BackColor
	{
		get
		{
			return _backColor;
		}
		set
		{
			_backColor = value;
		}
	}

	public Padding Thickness
	{
		get
		{
			return _thickness;
		}
		set
		{
			_thickness = value;
		}
	}

	public BorderColors Borders
	{
		get
		{
			return _borders;
		}
		set
		{
			_borders = value;
		}
	}

	public void Load(ThemeProxy themeProxy, string path)
	{
		if (themeProxy.HasValue(path + "\\Color"))
		{
			BackColor = themeProxy.GetColor(path + "\\Color");
		}
		if (themeProxy.HasValue(path + "\\Thickness"))
		{
			Thickness = themeProxy.GetThickness(path + "\\Thickness");
		}
		// Loads into the existing Borders object, so Borders must be non-null, as the constructor
		// leaves it.
		Borders.Load(themeProxy, path + "\\BorderEdges");
	}

	internal class BorderColors
	{
		private Color _left;

		private Color _top;

		private Color _right;

		private Color _bottom;

		internal BorderColors()
		{
			Left = Color.Empty;
			Right = Color.Empty;
			Top = Color.Empty;
			Bottom = Color.Empty;
		}

		internal void Load(ThemeProxy themeProxy, string path)
		{
			if (themeProxy.HasValue(path + "\\Left"))
			{
				Left = themeProxy.GetColor(path + "\\Left");
			}
			if (themeProxy.HasValue(path + "\\Right"))
			{
				Right = themeProxy.GetColor(path + "\\Right");
			}
			if (themeProxy.HasValue(path + "\\Top"))
			{
				Top = themeProxy.GetColor(path + "\\Top");
			}
			if (themeProxy.HasValue(path + "\\Bottom"))
			{
				Bottom = themeProxy.GetColor(path + "\\Bottom");
			}
		}

		public Color Left
		{
			get
			{
				return _left;
			}
			set
			{
				_left = value;
			}
		}

		public Color Top
		{
			get
			{
				return _top;
			}
			set
			{
				_top = value;
			}
		}

		public Color Right
		{
			get
			{
				return _right;
			}
			set
			{
				_right = value;
			}
		}

		public Color Bottom
		{
			get
			{
				return _bottom;
			}
			set
			{
				_bottom = value;
			}
		}

		/// <summary>
		/// True when every side color is Empty or Transparent; BorderRenderer.Paint requires this
		/// for its plain-rectangle case.
		/// </summary>
		public bool IsUnset
		{
			get
			{
				if (!(Left.IsEmpty || Left == Color.Transparent))
				{
					return false;
				}
				if (!(Right.IsEmpty || Right == Color.Transparent))
				{
					return false;
				}
				if (!(Top.IsEmpty || Top == Color.Transparent))
				{
					return false;
				}
				if (!(Bottom.IsEmpty || Bottom == Color.Transparent))
				{
					return false;
				}
				return true;
			}
		}
	}
}

/*
 * Defines the property bags for a framework style: a state bag of font, background, image, text
 * and layout properties; a full style that adds four nested state bags; and nested bags for
 * border, corners and per-edge border colors. Each bag fills its Children in InitChildren.
 * GetChildPropDefaultValue answers defaults by the child's path relative to the bag, so a bag can
 * give defaults for leaves inside its nested bags. Names the switch does not match go to the base
 * class.
 */
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1FrameworkStateStylePropBag : ThemeItem
	{
		#region ThemeItem

		/// <summary>
		/// The child names here are the keys that GetChildPropDefaultValue switches on. Renaming
		/// one here without changing the matching case sends its default to the base lookup.
		/// </summary>
		protected override void InitChildren()
		{
			Children.AddInt(new FontProp() { Name = "Font" });
			Children.AddInt(new BackgroundProp() { Name = "Background" });
			Children.AddInt(new ImageProp() { Name = "BackImage" });
			Children.AddInt(new EnumProp<ImageAlignment>() { Name = "BackImageAlignment" });
			Children.AddInt(new EnumProp<ImageScaling>() { Name = "BackImageScaling" });
			Children.AddInt(new ColorProp() { Name = "ForeColor" });
			Children.AddInt(new ThicknessProp() { Name = "Padding" });
			Children.AddInt(new C1FrameworkBorderPropBag() { Name = "Border" });
			Children.AddInt(new C1FrameworkCornersPropBag() { Name = "Corners" });
			Children.AddInt(new ThicknessProp() { Name = "Margins" });
			Children.AddInt(new EnumProp<Alignment>() { Name = "HorizontalAlignment" });
			Children.AddInt(new EnumProp<Alignment>() { Name = "VerticalAlignment" });
			Children.AddInt(new EnumProp<ImageAlignment>() { Name = "ImageAlignment" });
			Children.AddInt(new EnumProp<ImageScaling>() { Name = "ImageScaling" });
			Children.AddInt(new BoolProp() { Name = "WordWrap" });
			Children.AddInt(new EnumProp<StringTrimming>() { Name = "Trimming" });
			Children.AddInt(new StringProp() { Name = "Format" });
			Children.AddInt(new BoolProp() { Name = "Shadow" });
		}

		static readonly ThemeBackground _bg_def = ThemeBackground.Transparent;
		static readonly Color _fcol_def = Color.Black;
		static readonly Color _bcol_def = Color.Transparent;
		public override DefaultValue GetChildPropDefaultValue(ThemePropBase child)
		{
			// Nested leaves are matched as backslash paths, so the Left side of the Padding
			// thickness is Padding\Left and each side and corner gets its own 0 default.
			switch (child.GetRelativeName(this))
			{
				case "Background": return new DefaultValue(_bg_def);

				// The back image defaults to left-top alignment with TileStretch scaling, while
				// the foreground image further down defaults to Clip.
				case "BackImageAlignment": return new DefaultValue(ImageAlignment.LeftTop); 
				case "BackImageScaling": return new DefaultValue(ImageScaling.TileStretch);

				case "ForeColor": return new DefaultValue(_fcol_def);

				case "Padding\\Left": return new DefaultValue(0);
				case "Padding\\Top": return new DefaultValue(0);
				case "Padding\\Right": return new DefaultValue(0);
				case "Padding\\Bottom": return new DefaultValue(0);

				case "Corners\\LeftTop": return new DefaultValue(0);
				case "Corners\\RightTop": return new DefaultValue(0);
				case "Corners\\RightBottom": return new DefaultValue(0);
				case "Corners\\LeftBottom": return new DefaultValue(0);

				case "Margins\\Left": return new DefaultValue(0);
				case "Margins\\Top": return new DefaultValue(0);
				case "Margins\\Right": return new DefaultValue(0);
				case "Margins\\Bottom": return new DefaultValue(0);

				case "HorizontalAlignment": return new DefaultValue(Alignment.NotSet);
				case "VerticalAlignment": return new DefaultValue(Alignment.NotSet);

				case "ImageAlignment": return new DefaultValue(ImageAlignment.LeftTop);
				case "ImageScaling": return new DefaultValue(ImageScaling.Clip);

				// By default text wraps, is not trimmed, uses an empty format string and has no
				// shadow.
				case "WordWrap": return new DefaultValue(true);
				case "Trimming": return new DefaultValue(StringTrimming.None);
				case "Format": return new DefaultValue("");
				case "Shadow": return new DefaultValue(false);

				// Paths with no case here, such as anything under Border, go to the base lookup.
				default: return base.GetChildPropDefaultValue(child);
			}
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}

	/// <summary>
	/// Full style: the state properties inherited from the base, plus nested state bags for Hot,
	/// Pressed, HotPressed and Disabled.
	/// </summary>
	public class C1FrameworkStylePropBag : C1FrameworkStateStylePropBag
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			// The base call puts every state property on the full style itself, and each state bag
			// below carries its own complete copy of the same set.
			base.InitChildren();
			Children.AddInt(new C1FrameworkStateStylePropBag() { Name = "Hot", Description = "Hot style" });
			Children.AddInt(new C1FrameworkStateStylePropBag() { Name = "Pressed", Description = "Pressed style" });
			Children.AddInt(new C1FrameworkStateStylePropBag() { Name = "HotPressed", DisplayName = "Hot&Pressed", Description = "Hot & Pressed style" });
			Children.AddInt(new C1FrameworkStateStylePropBag() { Name = "Disabled", Description = "Disabled style" });
		}

		/// <summary>
		/// The four state bags default to null. Every other name, including the inherited style
		/// properties, resolves through the base switch.
		/// </summary>
		public override DefaultValue GetChildPropDefaultValue(ThemePropBase child)
		{
			string name = child.GetRelativeName(this);
			switch (name)
			{
				case "Hot":
				case "Pressed":
				case "HotPressed":
				case "Disabled":
					return new DefaultValue(null);
				default:
					return base.GetChildPropDefaultValue(child);
			}
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
	/// <summary>
	/// Border bag holding one color, a thickness whose four sides default to 0, and a nested bag of
	/// per-edge colors.
	/// </summary>
	public class C1FrameworkBorderPropBag : ThemeItem
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			Children.AddInt(new ColorProp() { Name = "Color" });
			Children.AddInt(new ThicknessProp() { Name = "Thickness" });
			Children.AddInt(new C1FrameworkBorderEdgesPropBag() { Name = "BorderEdges" });
		}

		public override DefaultValue GetChildPropDefaultValue(ThemePropBase child)
		{
			// Matches Thickness\Left and the other sides relative to this bag. The BorderEdges
			// colors have no case here and take the base default.
			string name = child.GetRelativeName(this);
			switch (name)
			{
				case "Color": return new DefaultValue(Color.Black);
				case "Thickness\\Left": return new DefaultValue(0);
				case "Thickness\\Top": return new DefaultValue(0);
				case "Thickness\\Right": return new DefaultValue(0);
				case "Thickness\\Bottom": return new DefaultValue(0);
				default: return base.GetChildPropDefaultValue(child);
			}
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
	/// <summary>
	/// Four corner integers with no default override. When this bag sits under a state style, the
	/// zeros come from that style's Corners\ cases.
	/// </summary>
	public class C1FrameworkCornersPropBag : ThemeItem
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			Children.AddInt(new IntProp() { Name = "LeftTop" });
			Children.AddInt(new IntProp() { Name = "RightTop" });
			Children.AddInt(new IntProp() { Name = "RightBottom" });
			Children.AddInt(new IntProp() { Name = "LeftBottom" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
	/// <summary>
	/// Per-edge border colors, none of which gets a default here.
	/// </summary>
	public class C1FrameworkBorderEdgesPropBag : ThemeItem
	{
		#region ThemeItem

		protected override void InitChildren()
		{
			Children.AddInt(new ColorProp() { Name = "Left" });
			Children.AddInt(new ColorProp() { Name = "Top" });
			Children.AddInt(new ColorProp() { Name = "Right" });
			Children.AddInt(new ColorProp() { Name = "Bottom" });
		}

		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }

		#endregion
	}
}

// Written from its callers: what the icon set editor of 527_C1WinRibbon (Design/Forms, IconSetEditorForm,
// IconsPickerForm) names and no part declares. The preset image library's art is in no part, so the library
// holds no images (missing art); the preset path icons likewise, so the path tab lists none. The editor was
// written against a newer C1.Framework than 266_C1's: the three members it names there are given as extension
// members (AutoSizeElement.Vertical is 266's Height, C1Icon.GetClone is this assembly's C1IconUtil.GetClone;
// 266 has no stretching alignment, so Alignment.Stretch leaves the alignment unset). The image floatie of
// 527's ButtonImageFloatieForm reads the library by large/small and fills its combos through it (GetImageIndex,
// GetImageItems with its "None" entry first, DrawComboItem).
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// One preset image of the library: its index in the size's list, the image and its key.
	/// </summary>
	internal class PresetImageItem
	{
		internal PresetImageItem(int imageIndex, string key, Image image)
		{
			ImageIndex = imageIndex;
			Key = key;
			Image = image;
		}

		internal int ImageIndex { get; private set; }

		internal string Key { get; private set; }

		internal Image Image { get; private set; }

		public override string ToString()
		{
			return Key;
		}
	}

	/// <summary>
	/// The preset images the icon editor offers, by pixel size (16, 20, 32). The art stands in no part: the lists
	/// are empty and a preset icon finds no image.
	/// </summary>
	internal static class PresetImageManager
	{
		private static readonly Dictionary<int, List<PresetImageItem>> _images = new Dictionary<int, List<PresetImageItem>>();

		internal static IEnumerable<PresetImageItem> GetImageItems(int size)
		{
			List<PresetImageItem> list;
			return _images.TryGetValue(size, out list) ? list : new List<PresetImageItem>();
		}

		/// <summary>
		/// Finds a preset image by its key, else by its index in the size's list; null when there is none.
		/// </summary>
		internal static Image GetImage(int size, string key, int index, bool copy)
		{
			foreach (PresetImageItem item in GetImageItems(size))
			{
				if (item.Key == key)
					return copy ? (Image)item.Image.Clone() : item.Image;
			}
			List<PresetImageItem> list;
			if (_images.TryGetValue(size, out list) && index >= 0 && index < list.Count)
				return copy ? (Image)list[index].Image.Clone() : list[index].Image;
			return null;
		}

		/// <summary>
		/// The position of a preset in the large (32 pixel) or small (16 pixel) list: by its key, else by its index
		/// when that is in the list; -1 when there is none.
		/// </summary>
		internal static int GetImageIndex(bool large, string key, int index)
		{
			List<PresetImageItem> list = new List<PresetImageItem>(GetImageItems(large ? 32 : 16));
			int found = list.FindIndex(item => item.Key == key);
			if (found >= 0)
				return found;
			return index >= 0 && index < list.Count ? index : -1;
		}

		/// <summary>
		/// The entries of the image floatie's combo: "None" first (showing the item's own image, if any), then the
		/// large or small presets, so preset n stands at n + 1.
		/// </summary>
		internal static List<PresetImageItem> GetImageItems(bool large, Image image)
		{
			List<PresetImageItem> list = new List<PresetImageItem>();
			list.Add(new PresetImageItem(0, "None", image));
			list.AddRange(GetImageItems(large ? 32 : 16));
			return list;
		}

		/// <summary>Draws an entry of a preset combo: its image, then its key.</summary>
		internal static void DrawComboItem(System.Windows.Forms.ComboBox combo, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < combo.Items.Count)
			{
				PresetImageItem item = (PresetImageItem)combo.Items[e.Index];
				int x = e.Bounds.X + 2;
				if (item.Image != null)
				{
					int side = System.Math.Min(item.Image.Height, e.Bounds.Height);
					e.Graphics.DrawImage(item.Image, new Rectangle(x, e.Bounds.Y + (e.Bounds.Height - side) / 2, side, side));
					x += side + 4;
				}
				System.Windows.Forms.TextRenderer.DrawText(e.Graphics, item.Key, e.Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height),
					e.ForeColor, System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.Left);
			}
			e.DrawFocusRectangle();
		}
	}

	internal static class IconEditorFrameworkNames
	{
		extension(AutoSizeElement)
		{
			internal static AutoSizeElement Vertical => AutoSizeElement.Height;
		}

		extension(Alignment)
		{
			internal static Alignment Stretch => Alignment.NotSet;
		}

		extension(C1Icon icon)
		{
			internal C1Icon GetClone()
			{
				return C1IconUtil.GetClone(icon);
			}
		}
	}
}

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
	/// <summary>
	/// The path icons tab: the preset path icons stand in no part, so it lists none.
	/// </summary>
	internal class PathTabContent : ScaledTabContent
	{
		internal PathTabContent(TabItem owner) : base(owner) { }

		protected override List<C1Icon> InitializeIcons(Size defaultSize)
		{
			return new List<C1Icon>();
		}
	}
}

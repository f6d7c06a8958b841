// Written from its callers (the designers, floaties and editors of 486/527): the ribbon's design-time images and
// image sizes stood in no part; 266_C1's ImageUtil is another class, internal to C1.Win.4.8. The images are blank
// placeholders (the art is missing): one transparent bitmap of the size each caller draws, made once per name.
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Ribbon
{
	/// <summary>The sizes of the ribbon's images and the numeric box's range.</summary>
	internal static class RibbonConst
	{
		internal static readonly Size Ribbon_SmallImageSize = new Size(16, 16);
		internal static readonly Size Ribbon_MediumImageSize = new Size(24, 24);
		internal static readonly Size Ribbon_LargeImageSize = new Size(32, 32);
	}

	/// <summary>The design-time images of the ribbon's items and floaties (blank placeholders).</summary>
	internal static class ImageUtil
	{
		private static readonly Dictionary<string, Image> s_images = new Dictionary<string, Image>();

		private static Image Blank(string name, int size)
		{
			lock (s_images)
			{
				Image image;
				if (!s_images.TryGetValue(name, out image))
				{
					image = new Bitmap(size, size);
					s_images.Add(name, image);
				}
				return image;
			}
		}

		/// <summary>The LoadTemplate image of the ribbon designer's actions menu.</summary>
		internal static Image LoadTemplate
		{
			get { return Blank("LoadTemplate", 16); }
		}

		/// <summary>The SaveTemplate image of the ribbon designer's actions menu.</summary>
		internal static Image SaveTemplate
		{
			get { return Blank("SaveTemplate", 16); }
		}

		/// <summary>The ItemVisibility image of the ribbon designer's actions menu.</summary>
		internal static Image ItemVisibility
		{
			get { return Blank("ItemVisibility", 16); }
		}

		/// <summary>The LocalizeActions image of the ribbon designer's actions menu.</summary>
		internal static Image LocalizeActions
		{
			get { return Blank("LocalizeActions", 16); }
		}

		/// <summary>The RibbonTab image.</summary>
		internal static Image RibbonTab
		{
			get { return Blank("RibbonTab", 16); }
		}

		/// <summary>The RibbonGroup image.</summary>
		internal static Image RibbonGroup
		{
			get { return Blank("RibbonGroup", 16); }
		}

		/// <summary>The RibbonGallery image.</summary>
		internal static Image RibbonGallery
		{
			get { return Blank("RibbonGallery", 16); }
		}

		/// <summary>The RibbonColorPicker image.</summary>
		internal static Image RibbonColorPicker
		{
			get { return Blank("RibbonColorPicker", 16); }
		}

		/// <summary>The RibbonSplitButton image.</summary>
		internal static Image RibbonSplitButton
		{
			get { return Blank("RibbonSplitButton", 16); }
		}

		/// <summary>The RibbonDatePicker image.</summary>
		internal static Image RibbonDatePicker
		{
			get { return Blank("RibbonDatePicker", 16); }
		}

		/// <summary>The RibbonComboBox image.</summary>
		internal static Image RibbonComboBox
		{
			get { return Blank("RibbonComboBox", 16); }
		}

		/// <summary>The RibbonMenu image.</summary>
		internal static Image RibbonMenu
		{
			get { return Blank("RibbonMenu", 16); }
		}

		/// <summary>The RibbonSeparator image.</summary>
		internal static Image RibbonSeparator
		{
			get { return Blank("RibbonSeparator", 16); }
		}

		/// <summary>The RibbonToggleGroup image.</summary>
		internal static Image RibbonToggleGroup
		{
			get { return Blank("RibbonToggleGroup", 16); }
		}

		/// <summary>The RibbonToolBar image.</summary>
		internal static Image RibbonToolBar
		{
			get { return Blank("RibbonToolBar", 16); }
		}

		/// <summary>The RibbonCheckBox image.</summary>
		internal static Image RibbonCheckBox
		{
			get { return Blank("RibbonCheckBox", 16); }
		}

		/// <summary>The RibbonTextBox image.</summary>
		internal static Image RibbonTextBox
		{
			get { return Blank("RibbonTextBox", 16); }
		}

		/// <summary>The RibbonLabel image.</summary>
		internal static Image RibbonLabel
		{
			get { return Blank("RibbonLabel", 16); }
		}

		/// <summary>The RibbonToggleButton image.</summary>
		internal static Image RibbonToggleButton
		{
			get { return Blank("RibbonToggleButton", 16); }
		}

		/// <summary>The RibbonButton image.</summary>
		internal static Image RibbonButton
		{
			get { return Blank("RibbonButton", 16); }
		}

		/// <summary>The RibbonProgressBar image.</summary>
		internal static Image RibbonProgressBar
		{
			get { return Blank("RibbonProgressBar", 16); }
		}

		/// <summary>The RibbonTrackBar image.</summary>
		internal static Image RibbonTrackBar
		{
			get { return Blank("RibbonTrackBar", 16); }
		}

		/// <summary>The RibbonNumericBox image.</summary>
		internal static Image RibbonNumericBox
		{
			get { return Blank("RibbonNumericBox", 16); }
		}

		/// <summary>The RibbonTimePicker image.</summary>
		internal static Image RibbonTimePicker
		{
			get { return Blank("RibbonTimePicker", 16); }
		}

		/// <summary>The RibbonContextualTabGroup image.</summary>
		internal static Image RibbonContextualTabGroup
		{
			get { return Blank("RibbonContextualTabGroup", 16); }
		}

		/// <summary>The RibbonControlHost image.</summary>
		internal static Image RibbonControlHost
		{
			get { return Blank("RibbonControlHost", 16); }
		}

		/// <summary>The RibbonRadioButton image.</summary>
		internal static Image RibbonRadioButton
		{
			get { return Blank("RibbonRadioButton", 16); }
		}

		/// <summary>The FloatieMisc image.</summary>
		internal static Image FloatieMisc
		{
			get { return Blank("FloatieMisc", 16); }
		}

		/// <summary>The FloatieText image.</summary>
		internal static Image FloatieText
		{
			get { return Blank("FloatieText", 16); }
		}

		/// <summary>The FloatieImage image.</summary>
		internal static Image FloatieImage
		{
			get { return Blank("FloatieImage", 16); }
		}

		/// <summary>The FloatieColor image.</summary>
		internal static Image FloatieColor
		{
			get { return Blank("FloatieColor", 16); }
		}

		/// <summary>The FloatieActions image.</summary>
		internal static Image FloatieActions
		{
			get { return Blank("FloatieActions", 16); }
		}

		/// <summary>The GroupGlyph image.</summary>
		internal static Image GroupGlyph
		{
			get { return Blank("GroupGlyph", 16); }
		}

		/// <summary>The AddToQat image.</summary>
		internal static Image AddToQat
		{
			get { return Blank("AddToQat", 16); }
		}

		/// <summary>The RemoveFromQat image.</summary>
		internal static Image RemoveFromQat
		{
			get { return Blank("RemoveFromQat", 16); }
		}

		/// <summary>The AddToHotItems image.</summary>
		internal static Image AddToHotItems
		{
			get { return Blank("AddToHotItems", 16); }
		}

		/// <summary>The RemoveFromHotItems image.</summary>
		internal static Image RemoveFromHotItems
		{
			get { return Blank("RemoveFromHotItems", 16); }
		}

		/// <summary>The AddLauncher image.</summary>
		internal static Image AddLauncher
		{
			get { return Blank("AddLauncher", 16); }
		}

		/// <summary>The RemoveLauncher image.</summary>
		internal static Image RemoveLauncher
		{
			get { return Blank("RemoveLauncher", 16); }
		}

		/// <summary>The DefaultImage image.</summary>
		internal static Image DefaultImage
		{
			get { return Blank("DefaultImage", 16); }
		}

		/// <summary>The DefaultLargeImage image.</summary>
		internal static Image DefaultLargeImage
		{
			get { return Blank("DefaultLargeImage", 32); }
		}

		/// <summary>The PasteAction image.</summary>
		internal static Image PasteAction
		{
			get { return Blank("PasteAction", 16); }
		}

		/// <summary>The DeleteAction image.</summary>
		internal static Image DeleteAction
		{
			get { return Blank("DeleteAction", 16); }
		}

		/// <summary>The cursor over an item while the designer is paused in a drag: the system's move cursor (no image of its own stands in any part).</summary>
		internal static System.Windows.Forms.Cursor DragMoveCursor
		{
			get { return System.Windows.Forms.Cursors.SizeAll; }
		}

		/// <summary>The CopyAction image.</summary>
		internal static Image CopyAction
		{
			get { return Blank("CopyAction", 16); }
		}

		/// <summary>The CutAction image.</summary>
		internal static Image CutAction
		{
			get { return Blank("CutAction", 16); }
		}
	}
}

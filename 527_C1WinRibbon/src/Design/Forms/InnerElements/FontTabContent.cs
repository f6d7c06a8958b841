/*
 * Supplies the font tab's default icons: twelve glyphs from the Segoe UI Symbol font, each a
 * C1FontIcon of the requested default size and all sharing one Font. The font's point size comes
 * from GetFontHeight, a bisection search for the size whose Font.Height matches the requested
 * pixel height, so a glyph's line height fits the icon's height.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class FontTabContent : ScaledTabContent
    {
        public FontTabContent(TabItem owner) : base(owner) { }

		/// <summary>
		/// Searches between 1 and 40 points by halving the interval; Font.Height is a whole number
		/// of pixels, so the loop ends only when some test size gives a height within 0.05 of the
		/// target.
		/// </summary>
		private float GetFontHeight(string fontName, float size)
		{
			float initialUpperSize = 40;
			float initialLowerSize = 1;
			float targetPrecise = 0.05f;

			// Targets outside 1 to 40 are returned unchanged and used directly as the point size.
			if (initialUpperSize < size || initialLowerSize > size)
			{
				return size;
			}

			// First test is 1 + (40 - 1) / 2 = 20.5; if that font is taller than the target, the
			// upper bound becomes 20.5 and the next test is 1 + 19.5 / 2 = 10.75.
			var testSize = initialLowerSize + (initialUpperSize - initialLowerSize) / 2;
			var height = 0.0f;
			// height starts at 0, so the body runs at least once for any target above 0.05.
			while (Math.Abs(height - size) > targetPrecise)
			{
				using (var font = new Font(fontName, testSize))
				{
					height = font.Height;

					if (height > size)
					{
						initialUpperSize = testSize;
					}
					// An exact match changes neither bound, and the loop condition then ends the
					// search.
					if (height < size)
					{
						initialLowerSize = testSize;
					}
					testSize = initialLowerSize + (initialUpperSize - initialLowerSize) / 2;
				}
			}
			return testSize;
		}

		protected override List<C1Icon> InitializeIcons(Size defaultSize)
		{
            var defaultIcons = new List<C1Icon>();
            // Only the height of defaultSize steers the font size; the width is not used here.
            var fontHeight = GetFontHeight("Segoe UI Symbol", defaultSize.Height);
            // One Font instance is shared by every icon below.
            var segoeUIFont = new Font("Segoe UI Symbol", fontHeight);

            var skipBack = new C1FontIcon
            {
                Key = "Skip Back",
                Text = "\uE100",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(skipBack);

            var skipForward = new C1FontIcon
            {
                Key = "Skip Ahead",
                Text = "\uE101",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(skipForward);

            var playIcon = new C1FontIcon
            {
                Key = "Play",
                Text = "\uE102",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(playIcon);

            var pauseIcon = new C1FontIcon
            {
                Key = "Pause",
                Text = "\uE103",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(pauseIcon);

            var editIcon = new C1FontIcon
            {
                Key = "Edit",
                Text = "\uE104",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(editIcon);

            var saveIcon = new C1FontIcon
            {
                Key = "Save",
                Text = "\uE105",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(saveIcon);

            var deleteIcon = new C1FontIcon
            {
                Key = "Delete",
                Text = "\uE106",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(deleteIcon);

            var discardIcon = new C1FontIcon
            {
                Key = "Discard",
                Text = "\uE107",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(discardIcon);

            var removeIcon = new C1FontIcon
            {
                Key = "Remove",
                Text = "\uE108",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(removeIcon);

            var addIcon = new C1FontIcon
            {
                Key = "Add",
                Text = "\uE109",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(addIcon);

            var noIcon = new C1FontIcon
            {
                Key = "No",
                Text = "\uE10A",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(noIcon);

            var yesIcon = new C1FontIcon
            {
                Key = "Yes",
                Text = "\uE10B",
                Font = segoeUIFont,
                Size = defaultSize
            };
            defaultIcons.Add(yesIcon);

            return defaultIcons;
        }
    }
}

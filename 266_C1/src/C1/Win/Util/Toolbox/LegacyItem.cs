/*
 * A toolbox item that, when created with no arguments or from a type, stamps the embedded
 * "LegacyIcon.png" image onto the lower-right corner of its inherited bitmap, while the
 * deserializing constructor restores state without stamping.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Reflection;
using System.Drawing;

namespace C1.Win.Util.Toolbox
{
	[Serializable]
	public class LegacyItem : ToolboxItem
	{
		public LegacyItem()
		{
			loadBitmap();
		}

		public LegacyItem(Type toolType) : base(toolType)
		{
			loadBitmap();
		}

		private LegacyItem(SerializationInfo info, StreamingContext context)
		{
			// loadBitmap is not called on this path.
			Deserialize(info, context);
		}
		private void loadBitmap()
		{
			// Draws onto the inherited Bitmap; nothing is drawn when no bitmap exists yet.
			if (this.Bitmap == null)
				return;
			Graphics g = Graphics.FromImage(this.Bitmap);
			Image i = this.loadImageResource("LegacyIcon.png");
			// Drawing at bitmap size minus icon size lines up the lower-right corners; a 16x16
			// bitmap with an 8x8 icon draws at (8, 8).
			g.DrawImage(i, this.Bitmap.Width - i.Width, this.Bitmap.Height - i.Height);
		}

		private Image loadImageResource(string resourceName)
		{
			var path = this.getFullResourceName(resourceName);
			Image img;
			using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
			{
				// Copying into a new Bitmap frees the image from the resource stream, which the
				// using blocks close.
				using (var tmp = Image.FromStream(stream))
					img = new Bitmap(tmp);
			}

			return img;
		}

		private string getFullResourceName(string name)
		{
			Assembly a = Assembly.GetExecutingAssembly();
			// The leading dot keeps "XLegacyIcon.png" from matching.
			name = "." + name;
			string[] names = a.GetManifestResourceNames();
			string resName = string.Empty;

			for (int i = 0; i < names.Length; i++)
			{
				resName = names[i];
				if (resName.EndsWith(name, StringComparison.OrdinalIgnoreCase))
					return resName;
			}

			return string.Empty;
		}
	}
}

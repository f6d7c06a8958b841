using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.GaldaZo
{
	#region C1FontGroup
	internal class C1FontGroup
	{
		/// <summary>
		/// Gets or sets the caption text of the font group.
		/// </summary>
		public string Caption 
		{
			get { return _caption; }
			set { _caption = value; }
		}

		/// <summary>
		/// Gets or sets the array of font group files.
		/// </summary>
		public string[] Fonts 
		{
			get { return _fonts; }
			set { _fonts = value; }
		}

		private string _caption;
		private string[] _fonts;
	}
	#endregion //C1FontGroup

	#region C1FontGroupCollection
	internal class C1FontGroupCollection : List<C1FontGroup>
	{
		/// <summary>
		/// Find the font group with specific caption.
		/// </summary>
		/// <param name="caption">Font group caption.</param>
		/// <returns>Found font group.</returns>
		public C1FontGroup FindByCaption(string caption)
		{
			foreach (C1FontGroup fg in this)
			{
				// Unlike FindByName, captions are compared ordinally with no case folding.
				if (fg.Caption == caption) return fg;
			}
			return null;
		}
	}
	#endregion // C1FontGroupCollection
}

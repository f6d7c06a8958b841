using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;

using C1.Win.GaldaZo.Symbols;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents predefined style of <see cref="C1ComboBox"/>.
	/// </summary>
	internal class ComboBoxPredifinedStyle
	{
		/// <summary>
		/// Item styles are created once in the constructor and exposed read-only, so callers mutate
		/// them in place rather than replace them.
		/// </summary>
		private ComboBoxItemStyle defaultItemStyle;
		private ComboBoxItemStyle hotItemStyle;
		private Color dropDownBackColor;
		private Color dropDownBorderColor;
		private VisualStyle visualStyle;
		private EventHandler onStyleChanged;

		// constructors
		/// <summary>
		/// Initializes new instace of <see cref="ComboBoxPredifinedStyle"/>.
		/// </summary>
		internal ComboBoxPredifinedStyle()
		{			
			this.defaultItemStyle = new ComboBoxItemStyle();
			this.hotItemStyle = new ComboBoxItemStyle();

			// Starts as Custom; LoadPredifined later overwrites this with the chosen preset.
			this.VisualStyle = VisualStyle.Custom;
		}


		#region "Implementation"
		// implementation
		private void HotItemStyle_StyleChanged(object sender, EventArgs e)
		{			
		}
        #endregion

		#region "Public"
        //public
		/// <summary>
		/// Indicates background color of the <see cref="C1ComboBox"/> control drop down.
		/// </summary>
		public Color DropDownBackColor
		{
			get
			{
				return this.dropDownBackColor;
			}
			set 
			{
				// Setting colours here raises no StyleChanged; callers must call OnStyleChanged
				// after a batch of edits.
				this.dropDownBackColor = value;
			}
		}

		/// <summary>
		/// Indicates border color of the <see cref="C1ComboBox"/> control drop down.
		/// </summary>
		public Color DropDownBorderColor
		{
			get
			{
				return this.dropDownBorderColor;
			}
			set
			{
				this.dropDownBorderColor = value;
			}
		}

		/// <summary>
		/// Indicates predifined visual style of <see cref="C1ComboBox"/>
		/// </summary>
		public VisualStyle VisualStyle
		{
			get { return this.visualStyle; }
			set 
			{
				// Assigning a visual style only records it; the preset colours are applied by
				// ComboBoxThemeLoader.LoadPredifined.
				this.visualStyle = value;
			}
		}
		
		/// <summary>
		/// Returns <see cref="ComboBoxItemStyle"/> that represents style for default combo box item.
		/// </summary>
		public ComboBoxItemStyle DefaultItem
		{
			get { return this.defaultItemStyle; }
		}
		
		/// <summary>
		/// Returns <see cref="ComboBoxItemStyle"/> that represents style for hot combo box item.
		/// </summary>
		public ComboBoxItemStyle HotItem
		{
			get { return this.hotItemStyle; }
		}

		// internal
		internal void OnStyleChanged()
		{
			// Raised by hand after all preset values are set, so listeners see one consistent
			// change.
			if (this.onStyleChanged != null)
			{
				this.onStyleChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Raised when <see cref="ComboBoxPredifinedStyle"/> properties have been changed.
		/// </summary>
		public event EventHandler StyleChanged
		{
			add { this.onStyleChanged += value; }
			remove { this.onStyleChanged -= value; }
		}
        #endregion
	}

	/// <summary>
	/// Represents style for <see cref="C1ComboBox"/> item.
	/// </summary>
	internal class ComboBoxItemStyle : C1.Framework.Style
	{
		/// <summary>
		///  Makes a complete copy of this object.
		/// </summary>
		/// <returns></returns>		
		public ComboBoxItemStyle Clone()
		{
			// Copy is inherited from the framework Style, so the clone carries whatever that
			// copies.
			ComboBoxItemStyle result = new ComboBoxItemStyle();
			result.Copy( this );

			return result;
		}

	}
}

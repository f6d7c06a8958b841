using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZo
{
	#region ComboBoxPredifinedStyle

	/// <summary>
	/// Represents appearance of the predifined <see cref="ComboBoxStyle"/>
	/// classes and all subordinates.
	/// </summary>
	internal class ComboBoxPredifinedStyle
	{
		#region Ctor

		/// <summary>
		/// Both item styles start empty and are filled by LoadPredifined or a theme.
		/// VisualStyle.Custom means no built-in palette is loaded yet.
		/// </summary>
		internal ComboBoxPredifinedStyle()
		{
			this._defaultItem = new ComboBoxItemStyle();
			this._hotItem = new ComboBoxItemStyle();
			this.VisualStyle = GaldaZo.VisualStyle.Custom;
		}

		#endregion

		#region Event Handlers

		private void DefaultItemStyleChanged(object sender, EventArgs e)
		{
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the drop down background color depending on the predifined <see cref="VisualStyle"/>.
		/// </summary>
		public Color DropDownBackColor { get; set; }

		/// <summary>
		/// Gets or sets the drop down border color depending on the predifined <see cref="VisualStyle"/>.
		/// </summary>
		public Color DropDownBorderColor { get; set; }		

		/// <summary>
		/// Gets or sets the <see cref="VisualStyle"/> of the combo box.
		/// </summary>
		public VisualStyle VisualStyle { get; set; }

		/// <summary>
		/// Gets the <see cref="ComboBoxItemStyle"/> object that represents the default combo box item appearance.
		/// </summary>
		public ComboBoxItemStyle DefaultItem
		{
			get
			{
				return this._defaultItem;
			}
		}

		/// <summary>
		/// Gets the <see cref="ComboBoxItemStyle"/> object that represents the combo box item appearance in hot state.
		/// </summary>
		public ComboBoxItemStyle HotItem
		{
			get
			{
				return this._hotItem;
			}
		}

		/// <summary>
		/// Occurs when the appearances of the combo box predifined style has changed.
		/// </summary>
		public event EventHandler StyleChanged;

		/// <summary>
		/// ComboBoxStyle listens to this event and resets all user overrides when it fires outside
		/// initialization.
		/// </summary>
		internal void OnStyleChanged()
		{
			if (this.StyleChanged != null)
			{
				this.StyleChanged(this, new EventArgs());
			}
		}

		#endregion

		#region Variables

		private ComboBoxItemStyle _defaultItem;
		private ComboBoxItemStyle _hotItem;

		#endregion
	}
	#endregion

	/// <summary>
	/// Defines appearance of the <see cref="C1ComboBox"/> items. 
	/// </summary>
	internal class ComboBoxItemStyle : Style
	{		
		#region Operations

		/// <summary>
		/// Returns clone of the <see cref="ComboBoxItemStyle"/> object.
		/// </summary>
		/// <returns></returns>
		public ComboBoxItemStyle Clone()
		{
			ComboBoxItemStyle newStyle = new ComboBoxItemStyle();
			// Copy is the Style base copy, so the clone can be changed without touching the
			// predefined instance.
			newStyle.Copy(this);
			return newStyle;
		}

		#endregion
	}
}

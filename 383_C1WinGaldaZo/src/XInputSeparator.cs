using System;
using C1.Framework;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents the input separator in the input menu tree.
	/// </summary>
	internal class XInputSeparator : XInputElement
	{
		#region ** fields
		
		private RowPanel _linePanel;

		#endregion

		#region ** ctor

		internal XInputSeparator(IDropDownItem inputSeparator) : base(inputSeparator)
		{
		}
		
		#endregion

		#region ** initialization
		
		protected override void Initialize()
		{
			// initialize the base:
			base.Initialize();
			// Separators cannot take focus, so keyboard navigation skips them.
			base.Focusable = false;

			// create the child nodes:
			this._linePanel = new RowPanel();

			// add nodes after initialization:
			this.Children.Add(this._linePanel);
		}
		
		#endregion

		#region ** override properties

		/// <summary>
		/// Indicates the height of the content
		/// to be within the <see cref="GaldaZo.InputElement"/> container.
		/// </summary>
		internal override int ElementHeight
		{
			// A return of -1 means the line panel autosizes in that direction.
			get	{ return (!this._linePanel.AutoHeight) ? this._linePanel.Height : -1; }
			set	{ this._linePanel.Height = value; }
		}

		/// <summary>
		/// Indicates the width of the content
		/// to be within the <see cref="GaldaZo.InputElement"/> container.
		/// </summary>
		internal override int ElementWidth
		{
			get	{ return (!this._linePanel.AutoWidth) ? this._linePanel.Width : -1; }
			set	{ this._linePanel.Width = value; }
		}

		/// <summary>
		/// Indicates the main content element within that container which can autosize.
		/// </summary>
		internal override C1.Framework.Element ContentElement
		{
			get { return this._linePanel; }
		}

		/// <summary>
		/// Applies theme to the element.
		/// </summary>
		/// <param name="theme"></param>
		internal override void ApplyTheme(InputTheme theme)
		{
			if (this.IsHostedInMenu)
			{
				this.Style = theme[CoreStyles.OuterElement];
				this._linePanel.Style = theme[MenuStyles.ItemSeparator];
				// The separator height comes from the back image of the menu separator style,
				// which must therefore have one.
				this.Height = this._linePanel.Style.BackImage.Height;
				this._linePanel.Width = 50;
				// A width of -1 lets the separator stretch across the menu, and 50 serves as the
				// line panel's starting width.
				this.Width = -1;
			}
			else
			{
				CustomStyle customStyle = this.InputComponent.Style;
				this.Style = customStyle.CustomizeStyle(theme[CoreStyles.CenterAlignedElement]);
				this._linePanel.Style = theme[CoreStyles.InputSeparator];
				this.UpdatePadding();
			}
		}
		#endregion

		#region ** event trappings

		public override void OnClick(EventArgs e)
		{
			// Clicking a separator still raises the component's Click event.
			this.InputComponent.RaiseClick(true);
		}
		#endregion
	}
}

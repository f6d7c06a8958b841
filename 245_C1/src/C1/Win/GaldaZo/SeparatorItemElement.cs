/*
 * A separator entry that cannot take focus, built around one RowPanel that serves as the host
 * element and whose explicit size backs ElementHeight and ElementWidth. ApplyTheme uses the menu
 * separator style for custom popups and the input separator style otherwise.
 */
using System;
using C1.Framework;
namespace C1.Win.GaldaZo
{
	internal class SeparatorItemElement : DropDownItemElementBase
	{
		internal SeparatorItemElement(IDropDownItem item) : base(item)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			base.Focusable = false;
			this.separatorPanel = new RowPanel();
			base.Children.Add(this.separatorPanel);
		}

		private RowPanel separatorPanel;

		/// <summary>
		/// Returns -1 while the panel sizes its own height, and the explicit height otherwise;
		/// ElementWidth follows the same rule for width.
		/// </summary>
		internal override int ElementHeight
		{
			get
			{
				if (!this.separatorPanel.AutoHeight)
				{
					return this.separatorPanel.Height;
				}
				return -1;
			}
			set
			{
				this.separatorPanel.Height = value;
			}
		}

		internal override int ElementWidth
		{
			get
			{
				if (!this.separatorPanel.AutoWidth)
				{
					return this.separatorPanel.Width;
				}
				return -1;
			}
			set
			{
				this.separatorPanel.Width = value;
			}
		}

		internal override Element HostElement
		{
			get
			{
				return this.separatorPanel;
			}
		}

		/// <summary>
		/// For custom popups, the height comes from the separator style's BackImage, which must be
		/// set. The panel width is fixed at 50 and the element width is set to -1.
		/// </summary>
		internal override void ApplyTheme(SplitButtonTheme theme)
		{
			if (this.IsCustomPopup)
			{
				base.Style = theme[CoreStyles.OuterElement];
				this.separatorPanel.Style = theme[MenuStyles.ItemSeparator];
				this.Height = this.separatorPanel.Style.BackImage.Height;
				this.separatorPanel.Width = 50;
				this.Width = -1;
			}
			else
			{
				ItemAppearance appearance = this.DropDownItem.Style;
				base.Style = appearance.ApplyToStyle(theme[CoreStyles.CenterAlignedElement]);
				this.separatorPanel.Style = theme[CoreStyles.InputSeparator];
				base.ClearStylePadding();
			}
		}

		/// <summary>
		/// Raises the item's Click with true and does not call the base click handling.
		/// </summary>
		public override void OnClick(System.EventArgs e)
		{
			this.DropDownItem.RaiseClick(true);
		}
	}
}

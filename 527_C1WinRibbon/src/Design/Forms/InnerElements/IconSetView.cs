/*
 * A horizontal flow of IconView elements, one per icon in the owner's IconSet, followed by "new
 * icon" placeholders. Clicking an icon or a placeholder opens IconsPickerForm. When the dialog
 * returns OK with a chosen icon, that icon is added to the owner's IconSet; when an existing icon
 * was clicked, it is removed first. The remove button on an icon removes it from the set directly.
 * Changes go to the set only, and this class does not rebuild itself after them.
 */
using C1.Framework;
using C1.Win.Ribbon.Design.Forms.InnerControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
	internal class IconSetView : FlowPanel
	{
		#region Fields
		private readonly IconSetViewer _owner;
		#endregion

		#region Construct/Dispose
		internal IconSetView(IconSetViewer owner) : base()
		{
			_owner = owner;
			Orientation = Orientation.Horizontal;
		}
		#endregion

		#region Private API
		/// <summary>
		/// Old children are cleared without detaching their handlers. The icons are enumerated up
		/// to four times, so the sequence must be re-enumerable. For a set with 16x16 and 32x32
		/// icons, the added placeholders are 20x20 and then the generic one.
		/// </summary>
		internal void PopulateIcons(IEnumerable<IconViewModel> icons)
		{
			Children.Clear();

			foreach (IconViewModel iconViewModel in icons)
			{
				IconView iconView = new IconView(iconViewModel);
				iconView.Click += IconView_Click;
				iconView.RemoveClick += IconView_RemoveClick;
				Children.Add(iconView);
			}
			Size smallSize = new Size(16, 16);
			if (!icons.Any(x => x.C1Icon.Size == smallSize))
			{
				NewIconView newIconViewSmall = new NewIconView(smallSize);
				newIconViewSmall.Click += NewElement_Click;
				Children.Add(newIconViewSmall);
			}
			Size mediumSize = new Size(20, 20);
			if (!icons.Any(x => x.C1Icon.Size == mediumSize))
			{
				NewIconView newIconViewMedium = new NewIconView(mediumSize);
				newIconViewMedium.Click += NewElement_Click;
				Children.Add(newIconViewMedium); 
			}
			Size largeSize = new Size(32, 32);
			if (!icons.Any(x => x.C1Icon.Size == largeSize))
			{
				NewIconView newIconViewLarge = new NewIconView(largeSize);
				newIconViewLarge.Click += NewElement_Click;
				Children.Add(newIconViewLarge);
			}

			NewIconView newIconView = new NewIconView();
			newIconView.Click += NewElement_Click;
			Children.Add(newIconView);

		}
		#endregion

		#region Element Event Handlers
		private void IconView_RemoveClick(object sender, EventArgs e)
		{
			IconView iconView = sender as IconView;
			_owner.IconSet.Remove(iconView.IconViewModel);
		}

		private void IconView_Click(object sender, EventArgs e)
		{
			IconViewModel iconViewModel = (sender as IconView).IconViewModel;
			ShowIconPickerDialog(iconViewModel.C1Icon.Size, iconViewModel);
		}

		private void NewElement_Click(object sender, EventArgs e)
		{
			var newIconView = sender as NewIconView;
			ShowIconPickerDialog(newIconView.DefaultSize);
		}
		/// <summary>
		/// Passes C1IconUtil.GetClone of the clicked icon, or of null for a placeholder, as the
		/// dialog's starting icon.
		/// </summary>
		private void ShowIconPickerDialog(Size defaultSize, IconViewModel defaultIconView = null)
		{
			C1Icon clone = defaultIconView?.C1Icon;
			var ownerForm = HostControl.FindForm();
			var floatieForm = ownerForm as IconSetFloatieForm;
			var dialog = new IconsPickerForm(ownerForm, _owner.IconSet, defaultSize, C1IconUtil.GetClone(clone), _owner.Provider);
			// On an IconSetFloatieForm owner, the dialog is bracketed by BeginShowChildForm and
			// EndShowChildForm; on other owners these calls are skipped.
			floatieForm?.BeginShowChildForm();
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				C1Icon selectedC1Icon = dialog.SelectedC1Icon;
				if (selectedC1Icon != null)
				{
					// An edited icon is replaced; a placeholder click only adds.
					if (defaultIconView != null)
					{
						_owner.IconSet.Remove(defaultIconView);
					}
					_owner.IconSet.Add(new IconViewModel(selectedC1Icon));
				}
			}
			floatieForm?.EndShowChildForm();
			dialog.Dispose();
		}
		#endregion
	}
}

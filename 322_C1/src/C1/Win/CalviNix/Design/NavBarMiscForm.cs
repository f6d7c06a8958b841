/*
 * Presents a floating design-time panel that mirrors and edits a set of properties on the
 * component handed to the constructor. RefreshControlsValues copies each property into its
 * matching control. Each control's change handler writes the new value back through SetValue.
 * RefreshControlsState and ResetValuesToDefault go over the same eleven property names, so any
 * property added to one list needs adding to the others and to the matching handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Design
{
	partial class NavBarMiscForm : BaseFloatieForm
	{		
		public NavBarMiscForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hands the component to the base form, then localizes the controls from the DesignStrings
		/// resources keyed by this form's type.
		/// </summary>
		public NavBarMiscForm(object component)
			: base(component)
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl((typeof(Localization.DesignStrings)), this, typeof(NavBarMiscForm));
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Each editor wrapper gets a DesignerPropertyContext built from the property's
			// descriptor, the designer and the service provider, along with that property's own
			// UITypeEditor, so it can open the same editor the property grid would.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_element)["Dock"];

			DesignerPropertyContext pw = new DesignerPropertyContext(_element, pd, _floatieService.Designer, _floatieService.Provider);
			exwDock.TypeDescriptorContext = pw;
			exwDock.Editor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;

			pd = TypeDescriptor.GetProperties(_element)["Anchor"];
			pw = new DesignerPropertyContext(_element, pd, _floatieService.Designer, _floatieService.Provider);
			exwAnchor.TypeDescriptorContext = pw;
			exwAnchor.Editor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
		}

		protected override void RefreshControlsValues()
		{
			// Assigning control values here raises the same ValueChanged and CheckedChanged events
			// the user's edits do, and those handlers call SetValue; the assignments are bracketed
			// by BeginUpdate and EndUpdate.
			BeginUpdate();

			exwDock.Value = GetValue("Dock");
			exwAnchor.Value = GetValue("Anchor");
			chkEnabled.Checked = (bool)GetValue("Enabled");
			chkVisible.Checked = (bool)GetValue("Visible");

			nudMinimumSize_Width.Value = ((Size)GetValue("MinimumSize")).Width;
			nudMinimumSize_Height.Value = ((Size)GetValue("MinimumSize")).Height;
			nudMaximumSize_Width.Value = ((Size)GetValue("MaximumSize")).Width;
			nudMaximumSize_Height.Value = ((Size)GetValue("MaximumSize")).Height;

			// GenerateMember is only read into the checkbox for a non-inherited component;
			// otherwise the checkbox is disabled and keeps whatever state it had.
			if (_floatieService.InheritanceAttribute == InheritanceAttribute.NotInherited)
			{
				chkGenerateMember.Checked = (bool)GetValue("GenerateMember");
			}
			else
			{
				chkGenerateMember.Enabled = false;
			}

			chkLocked.Checked = (bool)GetValue("Locked");

            // This spinner accepts down to -1 (no default button) and up to the default 100.
            // The two stack spinners accept down to -1 and up to the default 100.
            nudDefaultButtonIndex.Minimum = -1;
            // The Minimum set just above must come first: NumericUpDown throws
            // ArgumentOutOfRangeException for a value below Minimum, and the designer leaves this
            // spinner's Minimum at 0.
            nudDefaultButtonIndex.Value = (int)GetValue("DefaultButtonIndex");
            nudMaxStackButtons.Value = (int)GetValue("MaxStackButtons");
            nudStackButtonCount.Value = (int)GetValue("StackButtonCount");

			EndUpdate();
		}

		protected override bool RefreshControlsState()
		{
			// Uses non-short-circuit |= so CanResetValue is called for every property. The result
			// is true when at least one property can be reset.
			bool refreshVals = false;
			
			refreshVals |= CanResetValue("Anchor");
			refreshVals |= CanResetValue("Dock");
			refreshVals |= CanResetValue("Enabled");			
			refreshVals |= CanResetValue("Visible");

			refreshVals |= CanResetValue("MinimumSize");
			refreshVals |= CanResetValue("MaximumSize");

			refreshVals |= CanResetValue("GenerateMember");
			refreshVals |= CanResetValue("Locked");

			refreshVals |= CanResetValue("DefaultButtonIndex");
			refreshVals |= CanResetValue("MaxStackButtons");
			refreshVals |= CanResetValue("StackButtonCount");


			return refreshVals;
		}

		protected override void ResetValuesToDefault()
		{
			// Resets the same properties, in the same order, that RefreshControlsState checks.
			ResetValue("Anchor");
			ResetValue("Dock");
			ResetValue("Enabled");
			ResetValue("Visible");

			ResetValue("MinimumSize");
			ResetValue("MaximumSize");

			ResetValue("GenerateMember");
			ResetValue("Locked");

			ResetValue("DefaultButtonIndex");
			ResetValue("MaxStackButtons");
			ResetValue("StackButtonCount");
		}

		private void chkEnabled_CheckedChanged(object sender, EventArgs e)
		{			
			SetValue("Enabled", chkEnabled.Checked);			
		}

		private void chkVisible_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Visible", chkVisible.Checked);			
		}
		
		private void nudMinimumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			// Size is a struct, so one dimension can't be changed on the property directly. The
			// new width is paired with the current height: with MinimumSize at 0x50 and the
			// spinner at 120, SetValue receives 120x50. The other three size handlers follow the
			// same pattern.
			Size s = new Size((int)nudMinimumSize_Width.Value, ((Size)GetValue("MinimumSize")).Height);
			SetValue("MinimumSize", s);			
		}

		private void nudMaximumSize_Width_ValueChanged(object sender, EventArgs e)
		{
			Size s = new Size((int)nudMaximumSize_Width.Value, ((Size)GetValue("MaximumSize")).Height);
			SetValue("MaximumSize", s);			
		}

		private void nudMinimumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			Size s = new Size(((Size)GetValue("MinimumSize")).Width, (int)nudMinimumSize_Height.Value);
			SetValue("MinimumSize", s);			
		}

		private void nudMaximumSize_Height_ValueChanged(object sender, EventArgs e)
		{
			Size s = new Size(((Size)GetValue("MaximumSize")).Width, (int)nudMaximumSize_Height.Value);
			SetValue("MaximumSize", s);			
		}

		private void exwDock_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Dock", exwDock.Value);			
		}

		private void exwAnchor_ValueChanged(object sender, EventArgs e)
		{
			SetValue("Anchor", exwAnchor.Value);			
		}

		private void chkGenerateMember_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("GenerateMember", chkGenerateMember.Checked);
		}

		private void chkLocked_CheckedChanged(object sender, EventArgs e)
		{
			SetValue("Locked", chkLocked.Checked);
		}

		private void nudStackButtonCount_ValueChanged(object sender, EventArgs e)
		{
            // The spinner holds a decimal, so it is cast to int before being stored as the
            // property value.
            SetValue("StackButtonCount", (int)nudStackButtonCount.Value);
		}

		private void nudMaxStackButtons_ValueChanged(object sender, EventArgs e)
		{
            SetValue("MaxStackButtons", (int)nudMaxStackButtons.Value);
		}

		private void nudDefaultButtonIndex_ValueChanged(object sender, EventArgs e)
		{
            SetValue("DefaultButtonIndex", (int)nudDefaultButtonIndex.Value);
		}		
	}
}

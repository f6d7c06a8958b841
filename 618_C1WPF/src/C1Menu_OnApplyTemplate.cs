using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
	public partial class C1Menu
	{
		public override void OnApplyTemplate()
		{
			//Set initial state - needed in WPF since control is the part of it's template
			OnBeforeApplyTemplate();

			// Stays empty, so the else branch always runs and the error branch is never taken.
			String templateUsageErrors = String.Empty;
			base.OnApplyTemplate();

			if (!String.IsNullOrEmpty(templateUsageErrors))
			{
				if (this.Template == null)
					return;

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
						"Template cannot be applied to C1Menu.\nDetails: {0}", templateUsageErrors));
				}
			}
			else
			{
				// DevDiv - 374174 - revise focus cues implementation
				ChangeVisualStateFocus(false);
			}
		}		
	}
}

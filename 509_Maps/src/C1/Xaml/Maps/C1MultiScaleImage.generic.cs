/*
 * Template handling for the control: OnApplyTemplate finds the required Root canvas, and
 * ChangeVisualStateCommon keeps the CommonStates group in step with IsEnabled and the mouse-over
 * flags.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Maps
{
	public partial class C1MultiScaleImage : Control
	{
		internal bool _isLoaded;

		internal Canvas _elementRoot;
		/// <summary>
		/// The calls run in order, so a disabled control ends in Disabled, an enabled one with
		/// neither flag ends in Normal after a passing MouseOver call, and otherwise it stays
		/// MouseOver.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (IsEnabled)
			{
				VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
			}
			if (!IsEnabled)
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}
			if (IsEnabled && !IsMouseOver && !ForceMouseOver)
			{
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}
		}
		protected override void OnApplyTemplate()
		{
            string errors = string.Empty;
            base.OnApplyTemplate();

			_isLoaded = true;

			// Check for required parts
            _elementRoot = GetTemplateChild<Canvas>(RootElementName, required: true, errors: ref errors);
			if (_elementRoot != null)			
				InitializeRootPart();
			

			// Missing parts mark the control as not loaded; outside design mode this throws,
			// unless no Template is set.
			if (!string.IsNullOrEmpty(errors))
			{
				//Handles case where Template has been set to some XAML not containing expected parts.
				_isLoaded = false;
				if (Template == null)
					return;
                if (!PlatformIndependent.IsInDesignMode(this))
				throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
								"Template cannot be applied to C1MultiScaleImage.\nDetails: {0}",
								errors));
			}
			else
			{
				ChangeVisualStateCommon(false);
			}
		}

	}
}

/*
 * Finds the text box and the two repeat buttons in the applied template and wires the buttons'
 * Click handlers to the increment and decrement logic. Every lookup reports problems into one
 * shared error string. The text part is required and both buttons are optional, so a template
 * without buttons still applies. If any error was collected, an exception is thrown only when a
 * template is set and the designer is not running; otherwise the control enters its initial visual
 * states and copies the read-only state onto the parts.
 */
using System;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using RepeatButton = Windows.UI.Xaml.Controls.Primitives.RepeatButton;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml
{
	public partial class C1NumericBox
	{
		#region parts

		#region _elementIncrease

		internal RepeatButton _elementIncrease;

		internal const string IncreaseElementName = "Increase";

		private void InitializeIncreasePart()
		{
			// A click, including each auto-repeat while the button is held, steps Value by one
			// scaled Increment.
			_elementIncrease.Click += new RoutedEventHandler(ElementIncrease_Click);
		}

		#endregion _elementIncrease

		#region _elementDecrease

		internal RepeatButton _elementDecrease;

		internal const string DecreaseElementName = "Decrease";

		private void InitializeDecreasePart()
		{
			_elementDecrease.Click += new RoutedEventHandler(ElementDecrease_Click);
		}

		#endregion _elementDecrease

		#endregion parts

		#region Template

		/// <summary>
		/// Builds the visual tree of the control from its template.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			// Collects every part problem so that a single exception can report all of them
			// together.
			var errors = string.Empty;
			base.OnApplyTemplate();

			_elementText = GetTemplateChild<C1TextBoxBase>(TextElementName, true, ref errors);
			if (_elementText != null)
				InitializeTextPart();

			_elementIncrease = GetTemplateChild<RepeatButton>(IncreaseElementName, false, ref errors);
			if (_elementIncrease != null)
				InitializeIncreasePart();

			_elementDecrease = GetTemplateChild<RepeatButton>(DecreaseElementName, false, ref errors);
			if (_elementDecrease != null)
				InitializeDecreasePart();

			if (!string.IsNullOrEmpty(errors))
			{
				// Design mode and a missing template tolerate errors silently, leaving any part
				// that was not found as null.
				if (Template != null && !PlatformIndependent.IsInDesignMode(this))
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1NumericBox.\nDetails: {0}", errors));
			}
			else
			{
				// The initial states use no transitions, so the template appears already in its
				// final look.
				ChangeVisualStateButtonsVisibility(false);
				ChangeVisualStateCommon(false);
				ChangeVisualStateFocus(false);
				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Passes the part's expected type and its required flag to
		/// ApplyTemplateHelper.VerifyTemplateChild, which may append to errors. The as-cast returns
		/// null when the part is missing or has the wrong type.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		#endregion Template
	}
}

/*
 * Connects the grid to its control template. OnApplyTemplate looks up each named template part
 * through the generic lookup helper, which collects every problem into one error string. Only when
 * nothing is reported does it set the loading and common visual states and run the after-template
 * hook. Otherwise the grid is marked not loaded and, outside design mode, an exception lists all
 * the problems. The handlers below refresh the same visual states after loading completes or when
 * the enabled state changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace C1.Silverlight.DataGrid
{
	public partial class C1DataGrid : Control, ISupportInitialize, INotifyPropertyChanged
	{
		public override void OnApplyTemplate()
		{
			OnBeforeApplyTemplate();
			// Passed by ref through every lookup so that all problems are gathered; it stays empty
			// only if every check passes.
			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;
			_elementHorizontalScrollBar = GetTemplateChild<ScrollBar>(HorizontalScrollBarElementName, true, ref errors);
			_elementVerticalScrollBar = GetTemplateChild<ScrollBar>(VerticalScrollBarElementName, true, ref errors);
			_elementRowsHeader = GetTemplateChild<DataGridRowsHeaderPanel>(RowsHeaderElementName, false, ref errors);
			_elementColumnsHeader = GetTemplateChild<DataGridColumnsHeaderPanel>(ColumnsHeaderElementName, false, ref errors);
			_elementBody = GetTemplateChild<DataGridRowsPanel>(BodyElementName, true, ref errors);
			_elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			// Root setup runs as soon as the root is found, even if a later part turns out to be
			// missing.
			if (_elementRoot != null)
			{
				InitializeRootPart();
			}
			_elementGrouping = GetTemplateChild<DataGridGroupingPresenter>(GroupingElementName, false, ref errors);
			_elementTopLeftCorner = GetTemplateChild<Button>(TopLeftCornerElementName, false, ref errors);
			_elementPopup = GetTemplateChild<Popup>(PopupElementName, true, ref errors);
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				// With no template at all, the missing parts are expected, so the method returns
				// quietly and the grid stays not loaded.
				if (Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1DataGrid.\nDetails: {0}", errors));
				}
			}
			else
			{
				ChangeVisualStateLoading(false);
				ChangeVisualStateCommon(false);
				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			// The `as` cast returns null when the part is absent or of another type.
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			// Looks only in the root element's own Resources dictionary.
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		private void HandleShowFluidMouseOverLoaded(object sender, RoutedEventArgs e)
		{
			OnShowFluidMouseOverChanged(false);
		}

		private void HandleLoadingCompleted(object sender, RoutedEventArgs e)
		{
			ChangeVisualStateLoading(false);
			ChangeVisualStateCommon(false);
		}

		private void HandleIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Clearing the hover flag keeps a disabled grid from staying in the mouse-over state.
			if (!IsEnabled)
			{
				IsMouseOver = false;
			}
			ChangeVisualStateCommon(true);
		}
	}
}

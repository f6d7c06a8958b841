/*
 * Shows where a dragged pane would land by switching its template among six visual states that
 * follow the nullable PreviewDropPosition property. A change of the property animates into the new
 * state. Loading and template application set the state without transitions, so the preview starts
 * in the correct state at once.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace C1.WPF.Docking
{
	/// <summary>
	/// Represents a C1DockPreview control.
	/// </summary>
	[TemplateVisualState(GroupName = "PreviewStates", Name = "PreviewLeft")]
	[TemplateVisualState(GroupName = "PreviewStates", Name = "PreviewOver")]
	[TemplateVisualState(GroupName = "PreviewStates", Name = "PreviewBottom")]
	[TemplateVisualState(GroupName = "PreviewStates", Name = "PreviewNone")]
	[TemplateVisualState(GroupName = "PreviewStates", Name = "PreviewRight")]
	[TemplateVisualState(GroupName = "PreviewStates", Name = "PreviewTop")]
	public class C1DockPreview : Control
	{
		/// <summary>
		/// Set true by OnApplyTemplate, and set back to false when template parts are reported
		/// missing.
		/// </summary>
		internal bool _isLoaded;

		#region Visuals

		/// <summary>
		/// The checks are independent, but the property holds one value at a time, so only one
		/// state is entered; null selects PreviewNone.
		/// </summary>
		protected void ChangeVisualStatePreview(bool useTransitions)
		{
			if (PreviewDropPosition == DropPosition.Left)
			{
				VisualStateHelper.GoToState(this, "PreviewLeft", useTransitions);
			}
			if (PreviewDropPosition == DropPosition.Top)
			{
				VisualStateHelper.GoToState(this, "PreviewTop", useTransitions);
			}
			if (PreviewDropPosition == DropPosition.Right)
			{
				VisualStateHelper.GoToState(this, "PreviewRight", useTransitions);
			}
			if (PreviewDropPosition == DropPosition.Bottom)
			{
				VisualStateHelper.GoToState(this, "PreviewBottom", useTransitions);
			}
			if (PreviewDropPosition == DropPosition.Over)
			{
				VisualStateHelper.GoToState(this, "PreviewOver", useTransitions);
			}
			if (PreviewDropPosition == null)
			{
				VisualStateHelper.GoToState(this, "PreviewNone", useTransitions);
			}
		}

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Identifies the <see cref="PreviewDropPosition"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PreviewDropPositionProperty =
			DependencyProperty.Register("PreviewDropPosition", typeof(DropPosition?), typeof(C1DockPreview),
			new PropertyMetadata(new PropertyChangedCallback(OnPreviewDropPositionPropertyChanged)));

		public DropPosition? PreviewDropPosition
		{
			get
			{
				return (DropPosition?)GetValue(PreviewDropPositionProperty);
			}
			set
			{
				SetValue(PreviewDropPositionProperty, value);
			}
		}

		/// <summary>
		/// Runs on every change of PreviewDropPosition and shows the change with transitions,
		/// unlike the initial state that is set on load.
		/// </summary>
		private static void OnPreviewDropPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var preview = (d as C1DockPreview);
			preview.ChangeVisualStatePreview(true);
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DockPreview"/> class.
		/// </summary>
		public C1DockPreview()
		{
			// Makes the control use the default style keyed by its own type, which supplies the
			// template that holds the preview states.
			DefaultStyleKey = typeof(C1DockPreview);

			// Loaded can come after the property was set, so the current position is applied again
			// then, without animation.
			Loaded += (sender, e) => ChangeVisualStatePreview(false);
		}

		#endregion

		#region Overrides

		public override void OnApplyTemplate()
		{
			string namesNotFound = String.Empty;

			base.OnApplyTemplate();

			_isLoaded = true;

			if (!String.IsNullOrEmpty(namesNotFound))
			{
				_isLoaded = false;
				if (Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture,
						"Template cannot be applied to C1DockPreview.\nDetails: {0}", namesNotFound));
				}
			}
			else
			{
				// A freshly applied template has no state yet, so the current drop position is
				// entered at once, without transitions.
				ChangeVisualStatePreview(false);
			}
		}
		#endregion
	}
}

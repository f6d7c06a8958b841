/*
 * A content item that puts its template into one state from each of two visual state groups. The
 * State dependency property chooses between Preview and Full in PreviewStates, and IsEnabled
 * chooses between Normal and Disabled in CommonStates. Both groups are set without transitions
 * when the item loads and after a template is applied, and with transitions when State or
 * IsEnabled changes later. PreviewContent and PreviewContentTemplate only hold values for the
 * template to use.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace C1.WPF
{
	/// <summary>
	/// Represents a selectable item inside a <see cref="C1ListViewer"/>.
	/// </summary>
	[TemplateVisualState(Name = "Preview", GroupName = "PreviewStates")]
	[TemplateVisualState(Name = "Full", GroupName = "PreviewStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	public class C1ListViewerItem : ContentControl
	{
        /// <summary>
        /// Set to true in OnApplyTemplate after the base template has been applied; it is internal
        /// so other types in the assembly can read it.
        /// </summary>
        internal bool _isLoaded;

        #region State

        /// <summary>
        /// Defines the State DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
			DependencyProperty.Register("State", typeof(C1ListBoxItemState), typeof(C1ListViewerItem),
                new PropertyMetadata(C1ListBoxItemState.Full, new PropertyChangedCallback(OnStatePropertyChanged)));

        /// <summary>
        /// Gets or sets State of current C1ListViewerItem.
        /// </summary>
        public C1ListBoxItemState State
        {
            get { return (C1ListBoxItemState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <summary>
        /// The cast relies on this callback being registered only for C1ListViewerItem; transitions
        /// are used because the change happens on a live item.
        /// </summary>
        private static void OnStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1ListViewerItem c1listviewItem = d as C1ListViewerItem;
            Debug.Assert(c1listviewItem != null);
            c1listviewItem.ChangeVisualStatePreview(true);
        }

        /// <summary>
        /// Only Preview maps to the Preview state, and every other State value falls through to
        /// Full.
        /// </summary>
        protected void ChangeVisualStatePreview(bool useTransitions)
        {
            if (State == C1ListBoxItemState.Preview)
            {
                VisualStateHelper.GoToState(this, "Preview", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Full", useTransitions);
            }
        }

        #endregion

        #region States

        /// <summary>
        /// Reads IsEnabled at the time of the call, so a call made after IsEnabled becomes false
        /// moves the item to Disabled.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (this.IsEnabled)
            {
                VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        #endregion

        internal bool IsPrepared { get; set; }

        #region PreviewContent, PreviewContentTemplate

        /// <summary>
        /// Defines the PreviewContent DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty PreviewContentProperty =
            DependencyProperty.Register("PreviewContent", typeof(object), typeof(C1ListViewerItem),
                null);

        /// <summary>
        /// Gets or sets PreviewContent of current C1ListViewerItem.
        /// </summary>
        public object PreviewContent
        {
            get { return GetValue(PreviewContentProperty); }
            set { SetValue(PreviewContentProperty, value); }
        }

        /// <summary>
        /// Defines the PreviewContentTemplate DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty PreviewContentTemplateProperty =
            DependencyProperty.Register("PreviewContentTemplate", typeof(DataTemplate), typeof(C1ListViewerItem),
                null);

        /// <summary>
        /// Gets or sets PreviewContentTemplate of current C1ListViewerItem.
        /// </summary>
        public DataTemplate PreviewContentTemplate
        {
            get { return (DataTemplate)GetValue(PreviewContentTemplateProperty); }
            set { SetValue(PreviewContentTemplateProperty, value); }
        }

        #endregion PreviewContent, PreviewContentTemplate

		static C1ListViewerItem()
		{
			// Makes the theme style keyed by this type supply the template, instead of the
			// inherited ContentControl style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ListViewerItem), new FrameworkPropertyMetadata(typeof(C1ListViewerItem)));
		}

        public C1ListViewerItem()
        {
            // Both groups are set without transitions, so the item appears directly in its
            // starting states rather than animating into them.
            Loaded += (s, e) =>
            {
                ChangeVisualStatePreview(false);
                ChangeVisualStateCommon(false);
            };

            // Only the common group depends on IsEnabled, so the preview state is left as it is.
            IsEnabledChanged += (s, e) =>
            {
                ChangeVisualStateCommon(true);
            };
        }

		public override void OnApplyTemplate()
		{
			#region licensing
			string message = String.Empty;
            #endregion licensing

			// The base call comes first so the template exists before the state changes look up
			// its state groups.
			base.OnApplyTemplate();

            _isLoaded = true;

			#region licensing
			if (!string.IsNullOrEmpty(message))
			{
                _isLoaded = false;
				
				if (this.Template == null) return;
				if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ListViewerItem.\nDetails: {0}", message));
				}
			}
			#endregion licensing
			else
			{
                // A newly applied template has no current state, so both groups are set again here
                // without transitions.
                ChangeVisualStatePreview(false);
                ChangeVisualStateCommon(false);
			}
		}
	}
}

namespace C1.Xaml.SsrsViewer
{
	using System;
	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Controls;
	using Windows.UI.Xaml.Media;

	/// <summary>
	/// Every part is optional. OnApplyTemplate looks each one up by name and skips any that is
	/// missing or has a different type.
	/// </summary>
	[TemplatePart(Name = BookmarksElementName, Type = typeof(AppBarButton))]
	[TemplatePart(Name = PrintElementName, Type = typeof(AppBarButton))]
	[TemplatePart(Name = SaveElementName, Type = typeof(AppBarButton))]
	[TemplatePart(Name = PaginatedElementName, Type = typeof(AppBarToggleButton))]
	[TemplatePart(Name = ParamsElementName, Type = typeof(AppBarToggleButton))]
	public class OptionsTool : Control, ICommandBarElement
	{
		internal const string BookmarksElementName = "buttonBookmarks";
		internal const string PrintElementName = "buttonPrint";
		internal const string SaveElementName = "buttonSave";
		internal const string PaginatedElementName = "buttonPaginated";
		internal const string ParamsElementName = "buttonParams";

		/// <summary>
		/// Gets or sets the <see cref="C1SsrsViewer"/> for which the tools are presented.
		/// </summary>
		public C1SsrsViewer Viewer
		{
			get { return (C1SsrsViewer)GetValue(ViewerProperty); }
			set { SetValue(ViewerProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="Viewer"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewerProperty =
				DependencyProperty.Register("Viewer", typeof(C1SsrsViewer), typeof(OptionsTool), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a value indicating whether the viewer should be displayed in compact mode.
		/// </summary>
		/// <value><b>true</b> to display the viewer as overlay.</value>
		public bool IsCompact
		{
			get { return (bool)GetValue(IsCompactProperty); }
			set { 
				SetValue(IsCompactProperty, value);
			}
		}
		/// <summary>
		/// Identifies the <see cref="IsCompact"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCompactProperty =
				DependencyProperty.Register("IsCompact", typeof(bool), typeof(OptionsTool), new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> used as accent to highlight some UI controls.
		/// </summary>
		public Brush AccentBrush
		{
			get { return (Brush)GetValue(AccentBrushProperty); }
			set { SetValue(AccentBrushProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="AccentBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AccentBrushProperty =
				DependencyProperty.Register("AccentBrush", typeof(Brush), typeof(OptionsTool), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a <see cref="Style"/> used for editor's buttons.
		/// </summary>
		public Style AppBarButtonStyle
		{
			get { return (Style)GetValue(AppBarButtonStyleProperty); }
			set { SetValue(AppBarButtonStyleProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="AppBarButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AppBarButtonStyleProperty =
				DependencyProperty.Register("AppBarButtonStyle", typeof(Style), typeof(OptionsTool), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets a <see cref="Style"/> used for editor's toggle buttons.
		/// </summary>
		public Style AppBarToggleButtonStyle
		{
			get { return (Style)GetValue(AppBarToggleButtonStyleProperty); }
			set { SetValue(AppBarToggleButtonStyleProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="AppBarToggleButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AppBarToggleButtonStyleProperty =
				DependencyProperty.Register("AppBarToggleButtonStyle", typeof(Style), typeof(OptionsTool), new PropertyMetadata(null));

		internal AppBarButton _btnBookmarks;
		internal ListBox _lbBookmarks;
		internal AppBarButton _btnPrint;
		internal AppBarButton _btnSave;
		internal AppBarToggleButton _btnPaginated;
		internal AppBarToggleButton _btnParams;

		private bool _updating;

		/// <summary>
		/// Builds the current visual tree for the current template.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_btnBookmarks = GetTemplateChild(BookmarksElementName) as AppBarButton;
			if (_btnBookmarks != null)
			{
				// The Flyout is cast directly, so a template that gives this button a flyout of
				// another type fails here. A Flyout whose content is not a ListBox leaves
				// bookmarks unwired.
				_lbBookmarks = ((Flyout)_btnBookmarks.Flyout).Content as ListBox;
				if (_lbBookmarks != null)
				{
					_lbBookmarks.SelectionChanged += async (s, e) =>
					{
						var added = e.AddedItems;
						// Only a single added item opens a link. Clearing the selection adds
						// nothing, so resetting SelectedItem on close opens no bookmark.
						if (added.Count == 1)
						{
							var link = added[0] as BookmarkModel;
							if (link != null)
								await Viewer.OpenLinkTarget(link.LinkTarget);
						}
					};
					// Clearing the selection when the flyout closes lets the same bookmark be
					// picked again; otherwise a second pick raises no SelectionChanged.
					_btnBookmarks.Flyout.Closed += (s, e) => _lbBookmarks.SelectedItem = null;
				}
			}

			_btnPrint = GetTemplateChild(PrintElementName) as AppBarButton;
			if (_btnPrint != null)
			{
				_btnPrint.Click += async (s, a) =>
				{
					// Viewer is read when the button is clicked, not when the template is applied,
					// so a viewer assigned later is still used.
					if (Viewer != null)
						await Viewer.ShowPrintUI();
				};
			}

			_btnSave = GetTemplateChild(SaveElementName) as AppBarButton;
			if (_btnSave != null)
			{
				_btnSave.Click += async (s, a) =>
				{
					if (Viewer != null)
						await Viewer.ShowExportUI();
				};
			}

			_btnPaginated = GetTemplateChild(PaginatedElementName) as AppBarToggleButton;
			if (_btnPaginated != null)
			{
				_btnPaginated.Checked += async (sender, e) =>
				{
					// ignore events while updating; prevent possible reentrance
					if (!_updating && Viewer != null && !Viewer.IsLoading)
						await Viewer.SetPaginated(true);
				};
				_btnPaginated.Unchecked += async (sender, e) =>
				{
					// ignore events while updating; prevent possible reentrance
					if (!_updating && Viewer != null && !Viewer.IsLoading)
						await Viewer.SetPaginated(false);
				};
			}

			_btnParams = GetTemplateChild(ParamsElementName) as AppBarToggleButton;
			if (_btnParams != null)
			{
				_btnParams.Checked += (sender, e) =>
				{
					// ignore events while updating; prevent possible reentrance
					if (!_updating && Viewer != null && !Viewer.IsLoading)
						Viewer.ShowParams();
				};
				_btnParams.Unchecked += (sender, e) =>
				{
					// ignore events while updating; prevent possible reentrance
					if (!_updating && Viewer != null && !Viewer.IsLoading)
						Viewer.HideParams();
				};
			}

			// Syncs the newly built parts at once, so they reflect the viewer's state before any
			// other Update call.
			Update();
		}

		/// <summary>
		/// Brings the buttons in line with the viewer's state. It does nothing while Viewer is
		/// null, and any template part that is missing is skipped.
		/// </summary>
		internal void Update()
		{
			var v = Viewer;
			if (v != null)
			{
				// Update sets IsChecked on the toggle buttons, which raises Checked and Unchecked;
				// this flag makes those handlers skip, so syncing the UI to the viewer never calls
				// SetPaginated, ShowParams or HideParams back into it.
				_updating = true;

				// update UI according to current viewer status
				if (_btnBookmarks != null && _lbBookmarks != null)
				{
					// update bookmarks list
					if (!v.Paginated && v.Bookmarks.Count > 0)
					{
						_lbBookmarks.ItemsSource = v.Bookmarks;
						_btnBookmarks.Visibility = Visibility.Visible;
					}
					else
					{
						_btnBookmarks.Visibility = Visibility.Collapsed;
						_lbBookmarks.ItemsSource = null;
					}
				}
				if (_btnPaginated != null)
				{
					_btnPaginated.IsChecked = v.Paginated;
				}
				if (_btnParams != null)
				{
					// With no report parameters the toggle is hidden and its checked state is left
					// unchanged, since nothing can be shown.
					if (v.ReportParameters.Count == 0)
					{
						_btnParams.Visibility = Visibility.Collapsed;
					}
					else
					{
						_btnParams.Visibility = Visibility.Visible;
						_btnParams.IsChecked = v.IsParamsVisible;
					}
				}

				// If any step above throws, the flag stays set and the toggle buttons ignore user
				// clicks until a later Update completes.
				_updating = false;
			}
		}
	}
}

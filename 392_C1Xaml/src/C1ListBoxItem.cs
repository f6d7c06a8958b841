using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
	/// <summary>
	/// Represents an item in a <see cref="C1ListBox"/> control.
	/// </summary>
	[TemplatePart(Name = HintingElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = HintingCheckMarkElementName, Type = typeof(FrameworkElement))]
	public class C1ListBoxItem : C1ListViewerItem
	{
		public static readonly DependencyProperty IsSelectedProperty;
		public static readonly DependencyProperty SelectedBackgroundProperty;
		public static readonly DependencyProperty MouseOverBrushProperty;

		/// <summary>
		/// Initializes static resources for the <see cref="C1ListBoxItem"/> class.
		/// </summary>
		static C1ListBoxItem()
		{
			IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1ListBoxItem), new PropertyMetadata(false, new PropertyChangedCallback(OnIsSelectedPropertyChanged)));
			SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1ListBoxItem), null);
			MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ListBoxItem), null);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ListBoxItem"/> class.
		/// </summary>
		public C1ListBoxItem()
		{
			DefaultStyleKey = typeof(C1ListBoxItem);
		}

		#region Initialize and Destroy visuals

		private void OnAfterApplyTemplate()
		{
			UpdateSelectionStates(false);
		}

		internal void Hinting(Windows.UI.Xaml.Controls.Orientation orientation, double offset)
		{

			double value = 0;
			// The hint follows the finger up to HINTING_THRESHOLD, then stops there with its sign
			// kept, e.g. offset -35 gives -20 and 12 gives 12.
			if (Math.Abs(offset) < C1ListBox.HINTING_THRESHOLD)
			{
				value = offset;
			}
			else
			{
				value = C1ListBox.HINTING_THRESHOLD * Math.Sign(offset);
			}

			var hintingTransform = GetHintingTransform();
			if (orientation == Windows.UI.Xaml.Controls.Orientation.Vertical)
			{
				hintingTransform.Y = value;
			}
			else
			{
				hintingTransform.X = value;
			}
			// The check mark shows for any offset, including zero; StopHinting is the only place
			// it is hidden.
			if (_elementHintingCheckMark != null)
				_elementHintingCheckMark.Opacity = 1;
		}

		internal void StopHinting()
		{
			var hintingTransform = GetHintingTransform();
			hintingTransform.X = 0;
			hintingTransform.Y = 0;
			if (_elementHintingCheckMark != null)
				_elementHintingCheckMark.Opacity = 0;
		}

		private TranslateTransform GetHintingTransform()
		{
			if (_elementHinting == null)
				return new TranslateTransform();
			var tt = _elementHinting.RenderTransform as TranslateTransform;
			if (tt == null)
			{
				// The transform is created on demand, so a template without one still shows the
				// hint.
				tt = new TranslateTransform();
				_elementHinting.RenderTransform = tt;
			}
			return tt;
		}

		#endregion

		#region Visual state manager

		protected override void OnPointerEntered(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			base.OnPointerEntered(e);
			// when UWP mouse state isn't default
			if (e.Pointer.PointerDeviceType != Windows.Devices.Input.PointerDeviceType.Touch)
				VisualStateHelper.GoToState(this, "PointerOver", true);
		}

		protected override void OnPointerExited(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			base.OnPointerExited(e);
			// when UWP mouse state isn't default
			if (e.Pointer.PointerDeviceType != Windows.Devices.Input.PointerDeviceType.Touch)
				VisualStateHelper.GoToState(this, "Normal", true);
		}

		private void OnIsSelectedChanged(bool oldValue)
		{
			if (ParentListBox != null)
			{
				// restore selection state in C1RangeSelectionManager
				int index = ParentListBox.ItemContainerGenerator.IndexFromContainer(this);
				ParentListBox.SelectionManager.HandleSelectionChange(index, IsSelected);
			}

			UpdateSelectionStates(true);
		}

		private void UpdateSelectionStates(bool useTransitions = true)
		{
			if (IsSelected)
				VisualStateHelper.GoToState(this, "Selected", useTransitions);
			else
				VisualStateHelper.GoToState(this, "NotSelected", useTransitions);
		}
		#endregion

		#region Internal properties

		internal C1ListBox ParentListBox
		{
			get
			{
				return C1ItemsControl.GetItemsOwner(this.Parent as Panel) as C1ListBox;
			}
		}
		#endregion
		
		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating whether the list box item is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var item = d as C1ListBoxItem;
			bool oldValue = (bool)e.OldValue;
			item.OnIsSelectedChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a brush that describes the background color of a selected list box item.
		/// </summary>
		/// <remarks>This property has no effect unless the <see cref="C1ListBox.SelectionMode"/> property is 
		/// set to something other than None.</remarks>
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a brush that describes the background color when the mouse is placed over the list box item.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}

		#endregion //public

		#region Private fields

		internal bool _isLoaded;

		/// <summary>
		/// An optional template part, may be used as masks for displaying the hinting status of the item.
		/// </summary>
		internal FrameworkElement _elementHinting;
		internal const string HintingElementName = "Hinting";

		/// <summary>
		/// An optional template part, may be used to show a check mark when the list box item is hinted for
		/// selection.
		/// </summary>
		internal FrameworkElement _elementHintingCheckMark;
		internal const string HintingCheckMarkElementName = "HintingCheckMark";

		#endregion //private fields

		#region Apply template

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call 
		/// ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. 
		/// </summary>
		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;

			base.OnApplyTemplate();
			_isLoaded = true;

			_elementHinting = GetTemplateChild<FrameworkElement>(HintingElementName, false, ref errors);
			_elementHintingCheckMark = GetTemplateChild<FrameworkElement>(HintingCheckMarkElementName, false, ref errors);

			if (!string.IsNullOrEmpty(errors))
			{
				// A missing required part makes this false, and the item's selection visuals are
				// not initialized.
				_isLoaded = false;
				// No exception for a null template, so a control with no template of its own still
				// loads.
				if (this.Template == null)
				{
					// do not check anything in case of default template
					return;
				}
				// The designer accepts the incomplete template; at run time it throws.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
					"Template cannot be applied to C1ListBoxItem.\nDetails: {0}", errors));
				}
			}
			else
			{
				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var child = GetTemplateChild(childName);

			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object res = root.Resources[resourceName];

			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, res, required, ref errors);
			return res as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion
	}
}

using C1.WPF.Core;
using C1.WPF.Input;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;


namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Represents an editing tool which displays a list of elements from which the user can select one.
    /// </summary>
    [TemplatePart(Name = "ComboBox", Type = typeof(C1ComboBox)), StyleTypedProperty(Property = nameof(PopupStyle), StyleTargetType = typeof(C1PopupBorder))]
	[C1.CodeGeneration.C1TemplatePart(Name = "ComboBox", Type = typeof(C1ComboBox))]
	[C1.CodeGeneration.C1Control]
	public class C1SelectTool : C1Tool
	{
		private C1ComboBox _elementComboBox;


		[C1.CodeGeneration.C1DependencyProperty]
		private IEnumerable _itemsSource;
		/// <summary>
		/// Identifies the <see cref="ItemsSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1SelectTool, IEnumerable>(nameof(ItemsSource), null, null, (c, o, n) =>
			{
			}, null, false);

		[C1.CodeGeneration.C1DependencyProperty]
		private TypeConverter _itemConverter;
		/// <summary>
		/// Identifies the <see cref="ItemConverter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemConverterProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1SelectTool, TypeConverter>(nameof(ItemConverter), null, null, (c, o, n) =>
			{
			}, null, false);

		[C1.CodeGeneration.C1DependencyProperty]
		private object _selectedItem;
		/// <summary>
		/// Identifies the <see cref="SelectedItem"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1SelectTool, object>(nameof(SelectedItem), null, null, (c, o, n) =>
			{
			}, null, false);

		[C1.CodeGeneration.C1DependencyProperty]
		private int _selectedIndex;
		/// <summary>
		/// Identifies the <see cref="SelectedIndex"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1SelectTool, int>(nameof(SelectedIndex), 0, null, (c, o, n) =>
			{
			}, null, false);

		[C1.CodeGeneration.C1DependencyProperty]
		private DataTemplate _itemTemplate;
		/// <summary>
		/// Identifies the <see cref="ItemTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemTemplateProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1SelectTool, DataTemplate>(nameof(ItemTemplate), null, null, (c, o, n) =>
			{
			}, null, false);

		[C1.CodeGeneration.C1DependencyProperty]
		private Style _popupStyle;
		/// <summary>
		/// Identifies the <see cref="PopupStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupStyleProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1SelectTool, Style>(nameof(PopupStyle), null, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Gets or sets the collection used to generate the items of the list.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets the converter used to convert the items to and from text.
		/// </summary>
		public TypeConverter ItemConverter
		{
			get { return (TypeConverter)GetValue(ItemConverterProperty); }
			set { SetValue(ItemConverterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// Gets or sets the index of the selected item.
		/// </summary>
		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> used to display each item.
		/// </summary>
		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		/// <summary>
		/// Determines the style of the popup element that displays available options.
		/// </summary>
		public Style PopupStyle
		{
			get { return (Style)GetValue(PopupStyleProperty); }
			set { SetValue(PopupStyleProperty, value); }
		}

		private bool IsUIInitialized { get; set; }

		static C1SelectTool()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1SelectTool), new FrameworkPropertyMetadata(typeof(C1SelectTool)));
		}



		public C1SelectTool()
		{
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1SelectTool), this);
		}

		/// <summary>
		/// Occurs when a value of the <see cref="SelectedItem"/> property changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<object>> SelectedItemChanged;
		/// <summary>
		/// Gets a value indicating whether an tool can accessed input from a user.
		/// </summary>
		public override bool IsEditable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Invoked when the combo box is executed.
		/// </summary>
		/// <param name="parameter">An object that represents a tool which was executed.</param>
		protected internal override void Execute(object parameter = null)
		{
			// OldValue is the caller's parameter, which the combo box handler fills with the
			// previous selected value; a direct call without one reports null as old.
			SelectedItemChanged?.Invoke(this, new PropertyChangedEventArgs<object>() { OldValue = parameter, NewValue = SelectedItem });
		}

		#region ** ui overrides

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			IsUIInitialized = true;

			// Null if the template has no "ComboBox" part; InitializeUI then throws.
			_elementComboBox = GetTemplateChild("ComboBox") as C1ComboBox;

			InitializeUI();
		}

		/// <summary>
		/// Releases the unmanaged resources used by an object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (IsUIInitialized)
					{
						IsUIInitialized = false;
					}
					_elementComboBox?.Dispose();
					_elementComboBox = null;
				}
			}

			base.Dispose(disposing);
		}
		/// <summary>
		/// Occurs when the edit is complete.
		/// </summary>
		protected virtual void OnEditCompleted()
		{

		}

		// Called form initialize UI to allow overrides defining their own ItemConverter.
		protected virtual void InitializeItemConverter()
		{
			// Subclasses can override this to supply their own converter; it runs before the
			// converter is handed to the combo box.
			if (ItemConverter == null || ItemConverter is C1ComboBoxItemConverterBridge)
				ItemConverter = new C1ComboBoxItemConverterBridge(_elementComboBox);
		}

		void InitializeUI()
		{
			// Order matters: the converter must exist before it is copied to the combo box on the
			// next line.
			InitializeItemConverter();
			// Copied once here; changing ItemConverter later does not reach the combo box.
			_elementComboBox.ItemConverter = ItemConverter;
			// These lambdas are never removed; a second template apply on the same combo box would
			// add handlers twice.
			_elementComboBox.SelectedValueChanged += (s, e) =>
			{
				// Every selection change in the combo box is raised as SelectedItemChanged through
				// Execute.
				Execute(e.OldValue);
			};
			_elementComboBox.EditCompleted += (s, e) =>
			{
				OnEditCompleted();
			};

			// Text typed into the combo box is completed from the items.
			_elementComboBox.AutoComplete = true;
		}
		#endregion
	}
}

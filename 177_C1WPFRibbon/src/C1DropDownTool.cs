using C1.WPF.Core;
using C1.WPF.Input;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Represents a drop down button in the <see cref="C1Ribbon"/>.
    /// </summary>
	[TemplatePart(Name = "DropDown", Type = typeof(C1DropDownButton)), StyleTypedProperty(Property = nameof(PopupStyle), StyleTargetType = typeof(C1PopupBorder))]
	[C1.CodeGeneration.C1TemplatePart(Name = "DropDown", Type = typeof(C1DropDownButton))]
	[C1.CodeGeneration.C1Control]
	[ContentProperty(nameof(Content))]
	public class C1DropDownTool : C1Tool
	{
		#region ** _DropDown template part

		private C1.WPF.Input.C1DropDownButton _elementDropDown;

		#endregion

		#region ** dependency properties

		/// <summary>
		/// Gets or sets the content to drop down.
		/// </summary>
		[Bindable(true)]
		[C1.CodeGeneration.C1DependencyProperty]
		private object _content;

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> used to display the content.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private DataTemplate _contentTemplate;

		/// <summary>
		/// Gets or sets a value indicating whether the drop-down is displayed.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private bool _isDropDownOpen;

		/// <summary>
		/// Gets or sets the <see cref="Style"/> to use when generating popup containers.
		/// </summary>
		[C1.CodeGeneration.C1DependencyProperty]
		private Style _popupStyle;

		/// <summary>
		/// Identifies the <see cref="Content"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1DropDownTool, object>(nameof(Content), null, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Identifies the <see cref="ContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1DropDownTool, DataTemplate>(nameof(ContentTemplate), null, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Identifies the <see cref="IsDropDownOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDropDownOpenProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1DropDownTool, bool>(nameof(IsDropDownOpen), false, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Identifies the <see cref="PopupStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupStyleProperty =
			C1.WPF.Core.DependencyPropertyEx.Register<C1DropDownTool, Style>(nameof(PopupStyle), null, null, (c, o, n) =>
			{
			}, null, false);

		/// <summary>
		/// Gets or sets the content to drop down.
		/// </summary>
		[Bindable(true)]
		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> used to display the content.
		/// </summary>
		public DataTemplate ContentTemplate
		{
			get { return (DataTemplate)GetValue(ContentTemplateProperty); }
			set { SetValue(ContentTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the drop-down is displayed.
		/// </summary>
		public bool IsDropDownOpen
		{
			get { return (bool)GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Style"/> to use when generating popup containers.
		/// </summary>
		public Style PopupStyle
		{
			get { return (Style)GetValue(PopupStyleProperty); }
			set { SetValue(PopupStyleProperty, value); }
		}

		#endregion

		#region ** events

		/// <summary>
		/// Occurs when the value of the <see cref="IsDropDownOpen"/> property changes.
		/// </summary>
		public event EventHandler IsDropDownOpenChanged;


		#endregion

		#region ** handlers

		/// <summary>
		/// Makes the element remeasure; no registration shown here passes this as a change
		/// callback.
		/// </summary>
		static void OnDropDownChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var c = (FrameworkElement)obj;
			c.InvalidateMeasure();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Every key press is marked handled before the base class sees it, so keys do not
			// bubble out of the tool to the ribbon or its parents.
			e.Handled = true;
			base.OnKeyDown(e);
		}


		#endregion

		#region ** constructor

		private bool IsUIInitialized { get; set; }

		static C1DropDownTool()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DropDownTool), new FrameworkPropertyMetadata(typeof(C1DropDownTool)));
		}

		/// <summary>
		/// Initializes new instance of the C1DropDownTool.
		/// </summary>
		public C1DropDownTool()
		{
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1DropDownTool), this);
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// A template can be applied more than once; unhooking the old drop-down first keeps a
			// replaced part from still raising IsDropDownOpenChanged through this tool.
			if (IsUIInitialized)
			{
				FinalizeUI();
			}
			base.OnApplyTemplate();
			IsUIInitialized = true;


			// Null if the template has no part named "DropDown"; InitializeUI and FinalizeUI then
			// throw, since neither checks for null.
			_elementDropDown = GetTemplateChild("DropDown") as C1.WPF.Input.C1DropDownButton;

			InitializeUI();


		}

		/// <summary>
		/// Releases the unmanaged resources used by an object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					// Handlers are unhooked before the part is disposed, so a dispose that raises
					// events cannot reach this tool.
					if (IsUIInitialized)
					{
						FinalizeUI();
						IsUIInitialized = false;
					}
					_elementDropDown?.Dispose();
					_elementDropDown = null;
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeUI()
		{
			// The part's own event is re-raised from this tool, so handlers see the inner
			// drop-down as sender, not this tool.
			_elementDropDown.IsDropDownOpenChanged += OnElementDropDownOpenChanged;
		}

		void FinalizeUI()
		{
			_elementDropDown.IsDropDownOpenChanged -= OnElementDropDownOpenChanged;
		}

		/// <summary>
		/// Forwards the drop-down button's open state change, keeping the original sender and
		/// arguments.
		/// </summary>
		private void OnElementDropDownOpenChanged(object s, PropertyChangedEventArgs<bool> e)
		{
			IsDropDownOpenChanged?.Invoke(s, e);
		}

		#endregion
	}
}

/*
 * A WPF content control with a separately styled header. The header's content, template, font,
 * padding, alignment and brushes are dependency properties registered in the static constructor.
 * The Header value is pushed into the template's "HeaderPresenter" part when a template is applied
 * and again whenever Header changes, and it is also kept as a logical child of the control.
 * Enabled, mouse and focus events all feed one method that picks a single CommonStates visual
 * state. Dispose clears the presenter's content and drops the reference to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
	/// <summary>
	/// Represents a <see cref="ContentControl"/> with a header.
	/// </summary>
	[C1TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
	[TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[C1Control(NeedsInitializeStatic = true, GenerateCommonApi = true)]
	public class C1HeaderedContentControl : ContentControl, IDependencyObject, IDisposable
	{
		#region properties

		/// <summary>
		/// Uses HeaderForeground when it is set and otherwise falls back to Foreground.
		/// HeaderForeground is registered with a null default, so header text follows the control's
		/// Foreground until a header brush is assigned.
		/// </summary>
		public Brush ActualHeaderForeground
		{
			get { return HeaderForeground ?? Foreground; }
		}

		/// <summary>
		/// The initial values of these attributed fields match the defaults passed to Register in
		/// the static constructor, so keep the two in step when changing either.
		/// </summary>
		[C1DependencyProperty(OnChangedNeedsValues = true)]
		private object _header;

		[C1DependencyProperty]
		private DataTemplate _headerTemplate;

		/// <summary>
		/// InitializeModel binds HeaderFontFamily to FontFamily at construction, so this default,
		/// like the 11 used for size, only applies if that binding is removed.
		/// </summary>
		[C1DependencyProperty]
		private FontFamily _headerFontFamily = new FontFamily("Portable User Interface");

		[C1DependencyProperty]
		private double _headerFontSize = 11d;

		[C1DependencyProperty]
		private FontStretch _headerFontStretch;

		[C1DependencyProperty]
		private FontStyle _headerFontStyle;

		[C1DependencyProperty]
		private FontWeight _headerFontWeight;

		[C1DependencyProperty]
		private Thickness _headerPadding;

		[C1DependencyProperty]
		private HorizontalAlignment _horizontalHeaderAlignment = System.Windows.HorizontalAlignment.Stretch;
		[C1DependencyProperty]
		private VerticalAlignment _verticalHeaderAlignment = System.Windows.VerticalAlignment.Stretch;

		[C1DependencyProperty]
		private Brush _headerBackground;

		[C1DependencyProperty]
		private Brush _headerForeground;

		/// <summary>
		/// Stays null until OnApplyTemplate finds the part. It is also null when the template has
		/// no element of that name or the element is not a ContentPresenter, which is why every use
		/// checks for null first.
		/// </summary>
		private ContentPresenter _elementHeaderPresenter;

		public static readonly DependencyProperty HeaderProperty;
		public static readonly DependencyProperty HeaderTemplateProperty;
		public static readonly DependencyProperty HeaderFontFamilyProperty;
		public static readonly DependencyProperty HeaderFontSizeProperty;
		public static readonly DependencyProperty HeaderFontStretchProperty;
		public static readonly DependencyProperty HeaderFontStyleProperty;
		public static readonly DependencyProperty HeaderFontWeightProperty;
		public static readonly DependencyProperty HeaderPaddingProperty;
		public static readonly DependencyProperty HorizontalHeaderAlignmentProperty;
		public static readonly DependencyProperty VerticalHeaderAlignmentProperty;
		public static readonly DependencyProperty HeaderBackgroundProperty;
		public static readonly DependencyProperty HeaderForegroundProperty;

		#endregion

		#region UILogic

		/// <summary>
		/// Becomes true after the first OnApplyTemplate. A later template change then clears the
		/// old presenter first, and Dispose uses it to know there is presenter content to clear.
		/// </summary>
		private bool IsUIInitialized { get; set; }

		static C1HeaderedContentControl()
		{
			// Only Header has a real change callback, which passes the old and new values to
			// OnHeaderChanged. The other properties register empty callbacks.
			HeaderProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, object>("Header", null, null,
				new Action<C1HeaderedContentControl, object, object>((c, o, n) => { c.OnHeaderChanged(o, n); }), null, false);
			HeaderTemplateProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, DataTemplate>("HeaderTemplate", null, null,
				new Action<C1HeaderedContentControl, DataTemplate, DataTemplate>((c, o, n) => { }), null, false);
			HeaderFontFamilyProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontFamily>("HeaderFontFamily", new FontFamily("Portable User Interface"), null,
				new Action<C1HeaderedContentControl, FontFamily, FontFamily>((c, o, n) => { }), null, false);
			HeaderFontSizeProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, double>("HeaderFontSize", 11d, null,
				new Action<C1HeaderedContentControl, double, double>((c, o, n) => { }), null, false);
			HeaderFontStretchProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontStretch>("HeaderFontStretch", default(FontStretch), null,
				new Action<C1HeaderedContentControl, FontStretch, FontStretch>((c, o, n) => { }), null, false);
			HeaderFontStyleProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontStyle>("HeaderFontStyle", default(FontStyle), null,
				new Action<C1HeaderedContentControl, FontStyle, FontStyle>((c, o, n) => { }), null, false);
			HeaderFontWeightProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, FontWeight>("HeaderFontWeight", default(FontWeight), null,
				new Action<C1HeaderedContentControl, FontWeight, FontWeight>((c, o, n) => { }), null, false);
			HeaderPaddingProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, Thickness>("HeaderPadding", default(Thickness), null,
				new Action<C1HeaderedContentControl, Thickness, Thickness>((c, o, n) => { }), null, false);
			HorizontalHeaderAlignmentProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, HorizontalAlignment>("HorizontalHeaderAlignment", System.Windows.HorizontalAlignment.Stretch, null,
				new Action<C1HeaderedContentControl, HorizontalAlignment, HorizontalAlignment>((c, o, n) => { }), null, false);
			VerticalHeaderAlignmentProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, VerticalAlignment>("VerticalHeaderAlignment", System.Windows.VerticalAlignment.Stretch, null,
				new Action<C1HeaderedContentControl, VerticalAlignment, VerticalAlignment>((c, o, n) => { }), null, false);
			HeaderBackgroundProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, Brush>("HeaderBackground", null, null,
				new Action<C1HeaderedContentControl, Brush, Brush>((c, o, n) => { }), null, false);
			HeaderForegroundProperty = DependencyPropertyEx.Register<C1HeaderedContentControl, Brush>("HeaderForeground", null, null,
				new Action<C1HeaderedContentControl, Brush, Brush>((c, o, n) => { }), null, false);

			// Makes WPF look up the theme style keyed by this type. InitializeStatic runs
			// afterwards and adds more metadata overrides.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HeaderedContentControl), new FrameworkPropertyMetadata(typeof(C1HeaderedContentControl)));
			InitializeStatic();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1HeaderedContentControl"/>.
		/// </summary>
		public C1HeaderedContentControl()
		{
			// The license check runs before any handlers are attached or bindings are made.
			LicenseHelper.Validate(typeof(C1HeaderedContentControl), this);
			// Each handler re-evaluates the whole state with transitions. Leaving the mouse while
			// focused therefore stays in Focused, because ChangeVisualStateCommon checks focus
			// before mouse-over.
			IsEnabledChanged += (s, e) => { ChangeVisualStateCommon(true); };
			MouseEnter += (s, e) => { ChangeVisualStateCommon(true); };
			MouseLeave += (s, e) => { ChangeVisualStateCommon(true); };
			GotFocus += (s, e) =>
			{
				// IsFocused has to be updated before the state change, because
				// ChangeVisualStateCommon reads it. GotFocus and LostFocus are bubbling routed
				// events, so focus moving into or out of a child element also changes the flag.
				IsFocused = true;
				ChangeVisualStateCommon(true);
			};
			LostFocus += (s, e) =>
			{
				IsFocused = false;
				ChangeVisualStateCommon(true);
			};

			InitializeModel();
		}

		/// <summary>
		/// Runs only when Dispose() was never called. Dispose(false) skips the managed cleanup and
		/// only marks the instance disposed.
		/// </summary>
		~C1HeaderedContentControl()
		{
			Dispose(false);
		}

		public override void OnApplyTemplate()
		{
			// When a template is re-applied, the old presenter's content is cleared first. An
			// element header can have only one visual parent, so it must be detached from the old
			// presenter before the new presenter shows it.
			if (IsUIInitialized)
			{
				FinalizeUI();
			}
			base.OnApplyTemplate();
			IsUIInitialized = true;

			// The cast yields null for a missing or mismatched part, and the control then simply
			// shows no header.
			_elementHeaderPresenter = GetTemplateChild("HeaderPresenter") as ContentPresenter;

			// Passing false snaps the fresh template to the current state without playing an
			// animation.
			ChangeVisualStateCommon(false);
			InitializeUI();
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Gets a value that indicates whether this instance of the control has been disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; false to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// A second call does nothing, so Dispose and the finalizer cannot run the cleanup
			// twice.
			if (!IsDisposed)
			{
				if (disposing)
				{
					// dispose managed resources.
					if (IsUIInitialized)
					{
						// Detaches Header from the presenter so the content no longer hangs under
						// this control's visual tree.
						FinalizeUI();
						IsUIInitialized = false;
					}

					_elementHeaderPresenter = null;
				}

				IsDisposed = true;
			}
		}

		#endregion

		#region Static Controller

		private static void InitializeStatic()
		{
			// The control itself is skipped by Tab navigation, so focus goes to focusable elements
			// inside it. A style or a local value can still set IsTabStop back to true.
			IsTabStopProperty.OverrideMetadata(typeof(C1HeaderedContentControl), new FrameworkPropertyMetadata(false));
		}

		#endregion

		#region Model Controller

		private void InitializeModel()
		{
			// Binding font settings to header
			BindingEx.SetBinding(this, HeaderFontSizeProperty, this, nameof(FontSize), BindingMode.Default, null, true);
			// Together with the line above, this makes the header start out tracking the control's
			// FontSize and FontFamily rather than the registered defaults.
			BindingEx.SetBinding(this, HeaderFontFamilyProperty, this, nameof(FontFamily), BindingMode.Default, null, true);
		}

		/// <summary>
		/// Focus state.
		/// </summary>
		public bool IsFocused { get; private set; }

		public object Header
		{
			get { return (object)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		/// <summary>
		/// Header already holds newValue at this point, so reading Header and using newValue give
		/// the same result.
		/// </summary>
		private void OnHeaderChanged(object oldValue, object newValue)
		{
			if (_elementHeaderPresenter != null)
			{
				// The presenter is updated directly rather than through a template binding, so a
				// template only has to name the part.
				_elementHeaderPresenter.Content = Header;
			}

			// The old header leaves the logical tree and the new one joins it. An element header
			// then takes part in logical-tree lookups such as resources and inherited properties.
			RemoveLogicalChild(oldValue);
			AddLogicalChild(Header);
		}

		public DataTemplate HeaderTemplate
		{
			get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
			set { SetValue(HeaderTemplateProperty, value); }
		}

		public FontFamily HeaderFontFamily
		{
			get { return (FontFamily)GetValue(HeaderFontFamilyProperty); }
			set { SetValue(HeaderFontFamilyProperty, value); }
		}

		public double HeaderFontSize
		{
			get { return (double)GetValue(HeaderFontSizeProperty); }
			set { SetValue(HeaderFontSizeProperty, value); }
		}

		public FontStretch HeaderFontStretch
		{
			get { return (FontStretch)GetValue(HeaderFontStretchProperty); }
			set { SetValue(HeaderFontStretchProperty, value); }
		}

		public FontStyle HeaderFontStyle
		{
			get { return (FontStyle)GetValue(HeaderFontStyleProperty); }
			set { SetValue(HeaderFontStyleProperty, value); }
		}

		public FontWeight HeaderFontWeight
		{
			get { return (FontWeight)GetValue(HeaderFontWeightProperty); }
			set { SetValue(HeaderFontWeightProperty, value); }
		}

		public Thickness HeaderPadding
		{
			get { return (Thickness)GetValue(HeaderPaddingProperty); }
			set { SetValue(HeaderPaddingProperty, value); }
		}

		public HorizontalAlignment HorizontalHeaderAlignment
		{
			get { return (HorizontalAlignment)GetValue(HorizontalHeaderAlignmentProperty); }
			set { SetValue(HorizontalHeaderAlignmentProperty, value); }
		}

		public VerticalAlignment VerticalHeaderAlignment
		{
			get { return (VerticalAlignment)GetValue(VerticalHeaderAlignmentProperty); }
			set { SetValue(VerticalHeaderAlignmentProperty, value); }
		}

		public Brush HeaderBackground
		{
			get { return (Brush)GetValue(HeaderBackgroundProperty); }
			set { SetValue(HeaderBackgroundProperty, value); }
		}

		public Brush HeaderForeground
		{
			get { return (Brush)GetValue(HeaderForegroundProperty); }
			set { SetValue(HeaderForegroundProperty, value); }
		}

		#endregion

		#region View Controller

		/// <summary>
		/// Called after every template application to fill the newly found presenter with the
		/// current Header.
		/// </summary>
		private void InitializeUI()
		{
			if (_elementHeaderPresenter != null)
			{
				_elementHeaderPresenter.Content = Header;
			}
		}

		/// <summary>
		/// The counterpart of InitializeUI, used before a template is replaced and when the control
		/// is disposed.
		/// </summary>
		private void FinalizeUI()
		{
			if (_elementHeaderPresenter != null)
			{
				_elementHeaderPresenter.Content = null;
			}
		}

		/// <summary>
		/// Exactly one state of the group is chosen, in the priority Disabled, Focused, MouseOver,
		/// Normal. For example, a disabled control that still has focus and is under the mouse goes
		/// to Disabled. The method is protected so derived controls can refresh the state after
		/// their own changes.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (!IsEnabled)
			{
				VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
			}
			else if (IsFocused)
			{
				VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
			}
			else if (IsMouseOver)
			{
				VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
			}
			else
			{
				VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
			}
		}

		#endregion
	}
}

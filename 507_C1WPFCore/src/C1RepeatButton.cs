/*
 * A WPF repeat button that adds three state brushes, a corner radius and a border alignment as
 * dependency properties that a control template can read. The static constructor registers these
 * properties and points the default style key at this type. Each constructor call runs a license
 * check. OnApplyTemplate marks the UI as initialized, and the dispose pattern clears that flag and
 * records disposal once.
 */
using C1.CodeGeneration;
using System;
using System.Windows;
using System.Windows.Media;
using C1.WPF.Core;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a repeat button with customizable brushes, corner radius and border alignment.
    /// </summary>
    [C1Control()]
    public class C1RepeatButton : System.Windows.Controls.Primitives.RepeatButton, IDisposable
    {
        /// <summary>
        /// Backing declarations tagged for code generation; the public properties below read and
        /// write the registered dependency properties, not these fields.
        /// </summary>
        [C1DependencyProperty]
        Brush _mouseOverBrush;
        [C1DependencyProperty]
        Brush _pressedBrush;
        [C1DependencyProperty]
        Brush _focusBrush;
        [C1DependencyProperty(ValidationCallback = "OnValidateCornerRadius")]
        CornerRadius _cornerRadius;
        [C1DependencyProperty]
        BorderAlignment _borderAlignment;

        public static readonly DependencyProperty MouseOverBrushProperty;
        public static readonly DependencyProperty PressedBrushProperty;
        public static readonly DependencyProperty FocusBrushProperty;
        public static readonly DependencyProperty CornerRadiusProperty;
        public static readonly DependencyProperty BorderAlignmentProperty;

      /// <summary>
      /// All three brushes default to null, CornerRadius to zero on every corner and
      /// BorderAlignment to Inner. Only CornerRadius has a validation callback, so each value set
      /// on it is handed to C1View.OnValidateCornerRadius.
      /// </summary>
      static C1RepeatButton()
      {
        MouseOverBrushProperty = DependencyPropertyEx.Register<C1RepeatButton, Brush>
          (nameof(MouseOverBrush), null, onChanged: null, onValidate: null);
        PressedBrushProperty = DependencyPropertyEx.Register<C1RepeatButton, Brush>
          (nameof(PressedBrush), null, onChanged: null, onValidate: null);
        FocusBrushProperty = DependencyPropertyEx.Register<C1RepeatButton, Brush>
          (nameof(FocusBrush), null, onChanged: null, onValidate: null);
        CornerRadiusProperty = DependencyPropertyEx.Register<C1RepeatButton, CornerRadius>
          (nameof(CornerRadius), new CornerRadius(), onChanged: null, onValidate: C1View.OnValidateCornerRadius);
        BorderAlignmentProperty = DependencyPropertyEx.Register<C1RepeatButton, BorderAlignment>
          (nameof(BorderAlignment), BorderAlignment.Inner, onChanged: null, onValidate: null);

        // Without this override, the implicit style lookup would use the base RepeatButton key,
        // and the theme template for this type would not be applied.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RepeatButton), new FrameworkPropertyMetadata(typeof(C1RepeatButton)));
      }

      public C1RepeatButton()
      {
        // Runs for every instance, before any template is applied.
        LicenseHelper.Validate(typeof(C1RepeatButton), this);
      }

      ~C1RepeatButton()
      {
        // On the finalizer path disposing is false, so the managed branch is skipped and only
        // IsDisposed is set.
        Dispose(false);
      }

      public override void OnApplyTemplate()
      {
        base.OnApplyTemplate();

        // Set only after the base has applied the template, so Dispose(true) can tell whether the
        // template ran.
        IsUIInitialized = true;
      }

      /// <summary>
      /// Gets a value indicating whether the UI has been initialized for this instance.
      /// </summary>
      bool IsUIInitialized { get; set; }

      public bool IsDisposed { get; private set; }

      public void Dispose()
      {
        Dispose(true);
        // Once Dispose(true) has run, the finalizer has nothing left to do.
        GC.SuppressFinalize(this);
      }

      protected virtual void Dispose(bool disposing)
      {
        // Makes repeated calls return at once.
        if (IsDisposed)
          return;

        if (disposing)
        {
          if (IsUIInitialized)
          {
            IsUIInitialized = false;
          }
        }

        IsDisposed = true;
      }

      /// <summary>
      /// Wraps GetValue and SetValue so that styles, bindings and the template all see the same
      /// value. The other four properties follow the same pattern.
      /// </summary>
      public Brush MouseOverBrush
      {
        get
        {
          return (Brush)GetValue(MouseOverBrushProperty);
        }
        set
        {
          SetValue(MouseOverBrushProperty, value);
        }
      }

      public Brush PressedBrush
      {
        get
        {
          return (Brush)GetValue(PressedBrushProperty);
        }
        set
        {
          SetValue(PressedBrushProperty, value);
        }
      }

      public Brush FocusBrush
      {
        get
        {
          return (Brush)GetValue(FocusBrushProperty);
        }
        set
        {
          SetValue(FocusBrushProperty, value);
        }
      }

      public CornerRadius CornerRadius
      {
        get
        {
          return (CornerRadius)GetValue(CornerRadiusProperty);
        }
        set
        {
          SetValue(CornerRadiusProperty, value);
        }
      }

      public BorderAlignment BorderAlignment
      {
        get
        {
          return (BorderAlignment)GetValue(BorderAlignmentProperty);
        }
        set
        {
          SetValue(BorderAlignmentProperty, value);
        }
      }
    }
}

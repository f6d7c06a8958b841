/*
 * Renders the cross-platform check box as a native check box on Android and keeps the checked
 * state in step in both directions. InitializeNativeElement first copies the checked, enabled and
 * read-only values to the native view. It then subscribes to the native CheckedChange, the Forms
 * Checked and the Forms PropertyChanged events, and FinalizeNativeElement removes those same three
 * handlers. Each checked event copies the state to the other side only when the two differ, which
 * ends the echo that each copy raises. Color flows one way only, through a binding with a
 * converter.
 */
using C1.Android.Core;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;

using NBindingMode = C1.Android.Core.BindingMode;
using NCheckBox = C1.Android.Core.C1CheckBox;
using NCheckedChangeEventArgs = Android.Widget.CompoundButton.CheckedChangeEventArgs;
using NContext = Android.Content.Context;
using NDelegateConverter = C1.Android.Core.DelegateConverter;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Core.C1CheckBox), typeof(C1.Xamarin.Forms.Core.Platform.Android.C1CheckBoxRenderer))]
namespace C1.Xamarin.Forms.Core.Platform.Android
{
    public class C1CheckBoxRenderer : C1ViewRenderer<C1CheckBox, NCheckBox>
    {
        public C1CheckBoxRenderer(NContext context)
            : base(context)
        {
        }

        protected override NCheckBox CreateNativeElement()
        {
            return new NCheckBox(Context);
        }

        protected override void InitializeNativeElement()
        {
            // The initial values are pushed before any handler is attached, so setting the native
            // checked state here cannot call back into UpdateXF.
            UpdateNative();
            UpdateNativeIsEnabled();
            UpdateNativeIsReadOnly();
            NElement.CheckedChange += OnNativeChecked;
            XElement.Checked += OnXFChecked;
            XElement.PropertyChanged += OnPropertyChanged;
            // This is a one-way binding, so native color changes never reach the Forms element;
            // Color.Default converts to a null native color through XColor.ToNative.
            NElement.SetBinding(NCheckBox.ColorProperty, XElement, x => x.Color, converter: new NDelegateConverter(value => XColor.ToNative((global::Xamarin.Forms.Color)value)), mode: NBindingMode.OneWay);
        }

        protected override void FinalizeNativeElement()
        {
            // This must mirror the subscriptions in InitializeNativeElement, or the old element's
            // events would keep reaching this renderer after it has been detached.
            NElement.CheckedChange -= OnNativeChecked;
            XElement.Checked -= OnXFChecked;
            XElement.PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(C1CheckBox.IsReadOnly))
            {
                UpdateNativeIsReadOnly();
            }

            if (e.PropertyName == nameof(C1CheckBox.IsEnabled))
            {
                UpdateNativeIsEnabled();
            }
        }

        private void UpdateNativeIsEnabled()
        {
            NElement.Enabled = XElement.IsEnabled;
        }

        private void UpdateNativeIsReadOnly()
        {
            // Read-only only blocks taps; Enabled is left as it is, so the box keeps its enabled
            // look while ignoring clicks.
            NElement.Clickable = !XElement.IsReadOnly;
        }

        private void OnNativeChecked(object sender, NCheckedChangeEventArgs e)
        {
            UpdateXF();
        }

        private void UpdateNative()
        {
            if (NElement != null && XElement != null)
            {
                // Comparing first stops the two-way sync from looping: setting the native state
                // raises CheckedChange, and UpdateXF then finds equal values and does nothing.
                if (NElement.GetIsChecked() != XElement.IsChecked)
                {
                    NElement.SetIsChecked(XElement.IsChecked);
                    // This skips the drawable's state transition, so the box shows the new state
                    // at once instead of animating to it.
                    NElement.JumpDrawablesToCurrentState();
                }
            }
        }

        private void UpdateXF()
        {
            if (NElement != null && XElement != null)
            {
                if (NElement.GetIsChecked() != XElement.IsChecked)
                {
                    XElement.IsChecked = NElement.GetIsChecked();
                }
            }
        }

        private void OnXFChecked(object sender, System.EventArgs e)
        {
            UpdateNative();
        }
    }
}

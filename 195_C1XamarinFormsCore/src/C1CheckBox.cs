/*
 * A check-box view whose state lives in bindable properties: a nullable checked value, a
 * three-state flag, a read-only flag and a color. Each property is registered with a callback that
 * takes the sender and the old and new values and passes them to an instance method. A change to
 * the checked value raises the Checked event. The class also carries a Tag object and an ISite,
 * and Dispose raises the Disposed event.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    public class C1CheckBox : View, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// Defaults to false. The nullable type also admits null as a value.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindablePropertyEx.Register<C1CheckBox, bool?>(nameof(IsChecked), false,
                (s, o, n) => s.OnIsCheckedPropertyChanged(o, n));
        public static readonly BindableProperty IsThreeStateProperty = BindablePropertyEx.Register<C1CheckBox, bool>(nameof(IsThreeState), false,
            (s, o, n) => s.OnIsThreeStateChanged(o, n));
        public static readonly BindableProperty IsReadOnlyProperty = BindablePropertyEx.Register<C1CheckBox, bool>(nameof(IsReadOnly), false,
            (s, o, n) => s.OnReadOnlyChanged(o, n));
        /// <summary>
        /// Color defaults to ThemeEx.AccentBackground; a change calls UpdateColor, which takes no
        /// arguments and so must read the current Color itself.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindablePropertyEx.Register<C1CheckBox, Color>(nameof(Color), ThemeEx.AccentBackground,
            (s, o, n) => s.UpdateColor());

        public C1CheckBox()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        private bool UIInitialized { get; set; }
        private void InitializeUI()
        {
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public bool IsThreeState
        {
            get { return (bool)GetValue(IsThreeStateProperty); }
            set { SetValue(IsThreeStateProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Tag is a plain CLR property, not a bindable one, so setting it runs no change callback
        /// and is not a data-binding target.
        /// </summary>
        public object Tag { get; set; }

        public event EventHandler Checked;

        /// <summary>
        /// Overrides decide whether Checked fires; one that skips the base call stops the event for
        /// every IsChecked change.
        /// </summary>
        protected virtual void OnChecked(System.EventArgs e)
        {
            Checked?.Invoke(this, e);
        }

        /// <summary>
        /// Runs through the callback registered on IsCheckedProperty and drops the old and new
        /// values, so Checked handlers must read IsChecked to learn the state, null included.
        /// </summary>
        void OnIsCheckedPropertyChanged(bool? oldValue, bool? newValue)
        {
            OnChecked(new System.EventArgs());
        }

        void UpdateColor()
        {

        }
        private void OnReadOnlyChanged(bool o, bool n)
        {
        }

        private void OnEnabledChanged(bool o, bool n)
        {

        }

        private void OnIsThreeStateChanged(bool o, bool n)
        {
        }

        public ISite Site { get; set; }

        public event EventHandler Disposed;

        /// <summary>
        /// Raises Disposed on every call, so a second call raises it again.
        /// </summary>
        public void Dispose()
        {
            Disposed?.Invoke(this, new System.EventArgs());
        }
    }
}

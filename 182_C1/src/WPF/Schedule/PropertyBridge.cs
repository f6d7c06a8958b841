/*
 * Mirrors a value between two dependency properties, Source and Target, on an invisible element so
 * that two separate bindings can be joined through it. A change on either side runs Synchronize
 * toward the other side. OnInitialized copies Source to Target once the element is initialized,
 * because changes made earlier are ignored. A flag stops a write on one side from echoing back, a
 * side bound OneWay is left alone, and values are converted to the type the receiving side
 * currently holds when that works.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Markup;

namespace C1.WPF.Schedule
{
    /// <summary>
    /// Keeps the <see cref="Source"/> and <see cref="Target"/> properties in sync, so that a value
    /// set or bound on one side is passed to the other side.
    /// </summary>
    /// <typeparam name="TPropType">Type of the property being bridged</typeparam>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class PropertyBridge<TPropType> : FrameworkElement
    {
        /// <summary>
        /// Identifies <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(TPropType), typeof(PropertyBridge<TPropType>), new FrameworkPropertyMetadata(default(TPropType), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSourceChanged));

        /// <summary>
        /// Identifies <see cref="Target"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(TPropType), typeof(PropertyBridge<TPropType>), new FrameworkPropertyMetadata(default(TPropType), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTargetChanged));

        /// <summary>
        /// Collapsed and not hit-testable by default, so the bridge can sit in a visual tree
        /// without drawing anything or taking input.
        /// </summary>
        static PropertyBridge()
        {
            UIElement.VisibilityProperty.OverrideMetadata(typeof(PropertyBridge<TPropType>), new FrameworkPropertyMetadata(Visibility.Collapsed));
            UIElement.IsHitTestVisibleProperty.OverrideMetadata(typeof(PropertyBridge<TPropType>), new FrameworkPropertyMetadata(false));
        }

        public PropertyBridge()
        {
        }

        public TPropType Source
        {
            get { return (TPropType) GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public TPropType Target
        {
            get { return (TPropType) GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        /// <summary>
        /// Changes made while markup is still setting properties were dropped by Synchronize, so
        /// Source wins here once, even if Target was also set.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            Synchronize(SourceProperty, TargetProperty);
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyBridge<TPropType>) d).Synchronize(SourceProperty, TargetProperty, e.NewValue);
        }

        private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PropertyBridge<TPropType>) d).Synchronize(TargetProperty, SourceProperty, e.NewValue);
        }

        /// <summary>
        /// True while a write is in progress. Example: Source becomes 5 and Target is set to 5.
        /// Target's callback reenters Synchronize, sees the flag and returns, so the value does not
        /// bounce back.
        /// </summary>
        private bool _isSynchronizing;

        private void Synchronize(DependencyProperty sourceProp, DependencyProperty targetProp)
        {
            Synchronize(sourceProp, targetProp, GetValue(sourceProp));
        }

        private void Synchronize(DependencyProperty sourceProp, DependencyProperty targetProp, object value)
        {
            if (_isSynchronizing || !IsInitialized)
            {
                return;
            }

            _isSynchronizing = true;

            try
            {
                // The binding inspected is the one on the side being written. With no binding, or
                // one that is neither Binding nor MultiBinding, TwoWay is assumed and the write
                // goes ahead.
                BindingBase binding = BindingOperations.GetBindingBase(this, targetProp);

                BindingMode bindingMode = BindingMode.TwoWay; 
                if(binding != null)
                {
                    Binding b = binding as Binding;
                    if(b != null)
                        bindingMode = b.Mode;
                    else
                    {
                        MultiBinding mb = binding as MultiBinding;
                        if (mb != null)
                            bindingMode = mb.Mode;
                    }
                }

                // A local SetValue on a OneWay-bound property would replace that binding, so that
                // side is not written. Every other mode, including Default, is written.
                if (bindingMode != BindingMode.OneWay)
                {
                    object val = value;
                    object targetVal = this.GetValue(targetProp);
                    // The conversion target is the runtime type of the current value, so nothing
                    // is converted while the receiving side is null.
                    Type pt = targetVal != null ? targetVal.GetType() : null;
                    // When TryConvertToType returns non-null, whatever it left in val is discarded
                    // and the original value is written.
                    if ((val != null) && (pt != null) && (DataValueUtils.TryConvertToType(ref val, pt, CultureInfo.InvariantCulture, false, false) != null))
                    {
                        val = value;
                    }

                    SetValue(targetProp, val);
                }
            }
            finally
            {
                // Reset in finally so that a throwing SetValue does not leave the bridge blocked
                // for good.
                _isSynchronizing = false;
            }
        }
    }
}

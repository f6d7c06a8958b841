/*
 * Copies a dependency property value from one object to another and keeps doing so as the value
 * changes. The constructor binds the private SourceSink property one way to the named property on
 * the source object. Each change of the sink runs ProcessSourceValueChanged, which reads the
 * source property directly and either sets it on the target or clears the target's local value.
 * Dispose removes that binding, after which the target keeps its last value.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace C1.WPF.Schedule
{
    internal class PropertyPropagator : DependencyObject
    {
        #region Fields

        #region Private

        private readonly DependencyObject _sourceObject;
        private readonly DependencyProperty _sourceProperty;
        private readonly DependencyObject _targetObject;
        private readonly DependencyProperty _targetProperty;
        private readonly string _sourcePropertyName;
        /// <summary>
        /// Exists only as a binding target. Its own value is never read; it serves purely as the
        /// change notification from the source.
        /// </summary>
        private static readonly DependencyProperty SourceSinkProperty = DependencyProperty.Register("SourceSink", typeof(object),
                                      typeof(PropertyPropagator), new PropertyMetadata(null, OnSourceSinkChanged));

        #endregion Private

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Every argument except sourcePropertyName is checked for null. The name drives the
        /// binding and sourceProperty drives the read, so both must name the same property for
        /// changes to be noticed and copied correctly.
        /// </summary>
        internal PropertyPropagator(
            DependencyObject sourceObject, DependencyProperty sourceProperty, string sourcePropertyName,
            DependencyObject targetObject, DependencyProperty targetProperty)
        {
            if (sourceObject == null)
            {
                throw new ArgumentNullException("sourceObject");
            }
            if (sourceProperty == null)
            {
                throw new ArgumentNullException("sourceProperty");
            }
            if (targetObject == null)
            {
                throw new ArgumentNullException("targetObject");
            }
            if (targetProperty == null)
            {
                throw new ArgumentNullException("targetProperty");
            }

            _sourceObject = sourceObject;
            _sourcePropertyName = sourcePropertyName;
            _sourceProperty = sourceProperty;
            _targetObject = targetObject;
            _targetProperty = targetProperty;

            Init();
        }

        #endregion Constructor

        #region IDisposable

        public void Dispose()
        {
            BindingOperations.ClearBinding(this, SourceSinkProperty);
        }

        #endregion IDisposable

        #region Methods

        #region Private

        private void Init()
        {
            Binding b = new Binding(_sourcePropertyName);
            // OneWay because the sink only listens; nothing is written back to the source.
            b.Mode = BindingMode.OneWay;
            b.Source = SourceObject;

            BindingOperations.SetBinding(this, SourceSinkProperty, b);
        }

        #endregion Private

        #endregion Methods

        #region Properties

        public DependencyObject SourceObject
        {
            get { return _sourceObject; }
        }

        public DependencyProperty SourceProperty
        {
            get { return _sourceProperty; }
        }

        public DependencyObject TargetObject
        {
            get { return _targetObject; }
        }

        public DependencyProperty TargetProperty
        {
            get { return _targetProperty; }
        }

        #endregion Properties

        #region EventHandlers

        private void ProcessSourceValueChanged()
        {
            object val = SourceObject.GetValue(SourceProperty);

            // The default comes from the metadata for the source object's runtime type, so
            // type-specific overrides count. It is compared by reference because both sides are
            // typed object.
            bool isDefault = (val == null) || (SourceProperty.GetMetadata(SourceObject.GetType()).DefaultValue == SourceObject.GetValue(SourceProperty));
            if (isDefault)
            {
                // keep binding after clearing the value, as setting a new value will not
                // trigger an update (but the attached dependency property is still alive 
                // because it is referenced as target value of the binding expression)
                TargetObject.ClearValue(TargetProperty);
            }
            else
            {
                // A non-default value is copied as a local value, which takes precedence over
                // styles and inherited values on the target.
                TargetObject.SetValue(TargetProperty, val);
            }
        }

        private static void OnSourceSinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PropertyPropagator pp = (PropertyPropagator)d;

            pp.ProcessSourceValueChanged();
        }

        #endregion EventHandlers
    }
}

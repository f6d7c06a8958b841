using System;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;

namespace C1.WPF.Localization
{
    /// <summary>
    /// Marks an element to be localized with a specified resource key.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    [ContentProperty("DefaultValue")]
    public class C1LocalizeExtension : MarkupExtension
    {
        private string _dictionary;
        private string _assembly;
        private string _key;
        private Collection<WeakReference> _targetObjects;
        private Assembly _currentAssembly;

        /// <summary>
        /// Creates a new instance of the <see cref="C1LocalizeExtension"/> class.
        /// </summary>
        public C1LocalizeExtension()
        {
            // Weak references let targets be collected while this extension instance still lists
            // them.
            _targetObjects = new Collection<WeakReference>();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1LocalizeExtension"/> class.
        /// </summary>
        /// <param name="key">The resource key.</param>
        public C1LocalizeExtension(string key) :
            this(key, "")
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1LocalizeExtension"/> class.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <param name="defaultValue">The default value, if localized value is not found.</param>
        public C1LocalizeExtension(string key, string defaultValue) :
            this()
        {
            // The default is stored before the key is parsed so both are set before ProvideValue
            // can run.
            _defaultValue = defaultValue;
            ParseKeyValue(key);
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            // Setting Key may also overwrite Assembly and Dictionary when the value holds
            // colon-separated parts.
            set { ParseKeyValue(value); }
        }

        private string _defaultValue;

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set {_defaultValue = value; }
        }

        /// <summary>
        /// Gets or sets the name of the assembly resource.
        /// </summary>
        public string Assembly
        {
            get { return _assembly ?? C1Localizer.DefaultAssembly; }
            // An empty value is stored as null so the getter falls back to the localizer default.
            set { _assembly = !String.IsNullOrEmpty(value) ? value : null; }
        }

        /// <summary>
        /// Gets or sets the current assembly.
        /// </summary>
        public Assembly CurrentAssembly
        {
            get => _currentAssembly;
            set => _currentAssembly = value;
        }

        /// <summary>
        /// Gets or sets the name of the dictionary resource.
        /// </summary>
        public string Dictionary
        {
            get { return _dictionary ?? C1Localizer.ResourcesName; }
            set { _dictionary = !String.IsNullOrEmpty(value) ? value : null; }
        }

        /// <summary>
        /// Gets the target property that is marked to be localized.
        /// </summary>
        private DependencyProperty TargetProperty { get; set; }

        /// <summary>
        /// This method is obsolete.
        /// </summary>
        [Obsolete("This method is obsolete. C1LocalizeExtension always uses " +
            "CultureInfo.CurrentUICulture.")]
        protected virtual CultureInfo DetermineCulture(DependencyObject target)
        {
            return C1Localizer.DefaultCulture;
        }

        /// <summary>
        /// Returns object that is set as the value of the target property for this markup extension.
        /// </summary>
        /// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
        /// <returns>
        /// The object value to set on the property where the extension is applied.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IProvideValueTarget service = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (service == null)
            {
                throw new InvalidOperationException("IProvideValueTarget service is unavailable");
            }

            // With no dependency property or object target, the extension itself is returned. This
            // happens inside templates and styles, where WPF re-evaluates it later per instance.
            object newValue = this;
            this.TargetProperty = service.TargetProperty as DependencyProperty;
            if (TargetProperty != null)
            {
                DependencyObject target = service.TargetObject as DependencyObject;
                if (target != null)
                {
                    // The target is tracked before lookup so SetNewValue can later refresh it.
                    this.AddObject(target);
                    newValue = C1Localizer.GetString(this.Assembly, this.Dictionary,
                                                     this.Key, this.DefaultValue, _currentAssembly);
                }
            }
            return newValue;
        }

        private void AddObject(DependencyObject target)
        {
            // The loop walks backwards so RemoveAt does not skip entries. It also prunes dead
            // references on every add.
            for (int i = _targetObjects.Count - 1; i >= 0; i--)
            {
                WeakReference weakReference = _targetObjects[i];

                if (!weakReference.IsAlive)
                {
                    _targetObjects.RemoveAt(i);
                }
                else if (weakReference.Target == target)
                {
                    // TargetObject already in collection; no need to add again
                    return;
                }
            }
            // The false argument means the reference does not track resurrection.
            _targetObjects.Add(new WeakReference(target, false));
        }

        private void ParseKeyValue(string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                // The split is limited to three parts, so "A:D:k:x" keeps "k:x" as the key.
                string[] array = value.Trim().Split(":".ToCharArray(), 3);

                //key contains all three: asssembly, dictionary, key.
                if (array.Length == 3)
                {
                    // Empty segments become null, so "::key" uses the default assembly and
                    // dictionary.
                    _assembly = (!String.IsNullOrEmpty(array[0]) ? array[0] : null);
                    _dictionary = (!String.IsNullOrEmpty(array[1]) ? array[1] : null);
                    _key = array[2];
                }

                //key contains only two: dictionary, key.
                else if (array.Length == 2)
                {
                    // With two parts, any previously set assembly is left unchanged.
                    _dictionary = (!String.IsNullOrEmpty(array[0]) ? array[0] : null);
                    _key = array[1];
                }

                //key contains only key.
                else if (array.Length == 1)
                {
                    _key = array[0];
                }
            }
        }

        /// <summary>
        /// Sets the new value of the target property on all tracked target objects.
        /// </summary>
        /// <param name="newValue">The new value to set.</param>
        protected void SetNewValue(object newValue)
        {
            // Nothing is done until ProvideValue has set a target property and recorded at least
            // one target.
            if (this._targetObjects.Count == 0 || this.TargetProperty == null)
            {
                return;
            }

            // The loop runs in reverse because dead entries are removed while iterating.
            for (int i = this._targetObjects.Count - 1; i >= 0; i--)
            {
                WeakReference weakReference = this._targetObjects[i];

                if (weakReference.IsAlive)
                {
                    DependencyObject target = weakReference.Target as DependencyObject;
                    Debug.Assert(target != null, "Target should be a DependencyObject.");
                    target.SetValue(TargetProperty, newValue);
                }
                else
                {
                    this._targetObjects.RemoveAt(i);
                }
            }
        }
    }
}

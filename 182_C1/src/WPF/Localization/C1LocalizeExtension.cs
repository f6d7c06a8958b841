using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Markup;

namespace C1.WPF.Localization
{
	/// <summary>
	/// Extension to provide the C1 localized strings for WPF applications.
	/// </summary>
	[MarkupExtensionReturnType(typeof(String))]
	[ContentProperty("DefaultValue")]
	public class C1LocalizeExtension : MarkupExtension
	{
		private string _dictionary;
		private string _assembly;
		private string _key;
		private Collection<WeakReference> _targetObjects;
		private string _defaultValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LocalizeExtension"/> class.
		/// </summary>
		public C1LocalizeExtension()
		{
			// Every constructor ends here, so the list is never null.
			_targetObjects = new Collection<WeakReference>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LocalizeExtension"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		public C1LocalizeExtension(string key)
			: this(key, "")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LocalizeExtension"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="defaultValue">The default value.</param>
		public C1LocalizeExtension(string key, string defaultValue)
			: this()
		{
			_defaultValue = defaultValue;
			ParseKeyValue(key);
		}

		/// <summary>
		/// Gets or sets the localized string key.
		/// </summary>
		/// <value>The key.</value>
		[ConstructorArgument("key")]
        public string Key
		{
            get
            {
                return _key;
            }
            set
            {
                ParseKeyValue(value);
            }
		}

		/// <summary>
		/// Gets or sets the default value of the localized string.
		/// </summary>
		/// <value>The default value.</value>
        public string DefaultValue
		{
            get
            {
                return _defaultValue;
            }
            set
            {
                _defaultValue = value;
            }
		}

		/// <summary>
		/// Gets or sets the assembly. extension only has a single property to indicate assembly name.
		/// so don't support multi properties from class way. in different assemblies, use defferent localize extension object 
		/// always indicate assesmbly name.
		/// </summary>
		/// <value>The assembly.</value>
		public string Assembly
		{
			// A null or empty assembly means the localizer's default assembly.
			get { return _assembly ?? C1Localizer.DefaultAssembly; }
			set { _assembly = string.IsNullOrEmpty(value) ? null : value; }
		}

		/// <summary>
		/// Gets or sets the dictionary. usually dictionary setting can be omited.
		/// omitted dictionary name means "Resources".
		/// </summary>
		/// <value>The dictionary.</value>
		public string Dictionary
		{
			// A null or empty dictionary means "Resources".
			get { return _dictionary ?? "Resources"; }
			set { _dictionary = string.IsNullOrEmpty(value) ? null : value; }
		}

        DependencyProperty TargetProperty { get; set; }

		/// <summary>
		/// Determines the culture.
		/// This method is no use anymore.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns></returns>
		[Obsolete("This method is obsolete. C1LocalizeExtension always uses CultureInfo.CurrentUICulture.")]
		protected virtual CultureInfo DetermineCulture(DependencyObject target)
		{
			return C1Localizer.DefaultCulture;
		}

		/// <summary>
		/// Provides the destination object in this platform.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">IProvideValueTarget service is unavailable</exception>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// if the target is not a dependency property of a dependency object, return this extension.
			object obj = this;   

			var pvt = serviceProvider.GetService(typeof(IProvideValueTarget))
				as IProvideValueTarget;
			if (pvt == null)
			{
				throw new InvalidOperationException("IProvideValueTarget service is unavailable");
			}

			// If the target is not a dependency property on a dependency object, the extension
			// itself is returned so the value can be provided again later, when the real target is
			// known.
			TargetProperty = pvt.TargetProperty as DependencyProperty;
			if (TargetProperty != null)
			{
                DependencyObject target = pvt.TargetObject as DependencyObject;
			    if (target != null)
                {
                    AddObject(target);
                    // The element is recorded before the lookup so a later SetNewValue reaches it
                    // even on its first use.
                    obj = C1Localizer.GetString(Assembly, Dictionary, Key, DefaultValue);
				}
			}
			return obj;
		}

		private void AddObject(DependencyObject target)
		{
			int cnt = _targetObjects.Count;
			// Walks backward so RemoveAt does not shift the entries still to be visited.
			for (int i = cnt - 1; i >= 0; i--)
			{
				WeakReference w = _targetObjects[i];
				if (!w.IsAlive)
				{
					_targetObjects.RemoveAt(i);
					continue;   //remove and continue.
				}
				// Compares by reference, so each element is tracked only once however often the
				// extension is applied to it.
				if (w.Target == target)  //exists? don't add again.
				{
					return;
				}
			}

            // Weak references let elements be collected while this extension still lists them;
            // dead entries are pruned on the next add or update.
            _targetObjects.Add(new WeakReference(target));
		}

		private void ParseKeyValue(string value)
		{
			// A null or empty key leaves the earlier assembly, dictionary and key as they were.
			if (!string.IsNullOrEmpty(value))
			{
				// Splits on at most three parts, so colons after the second stay in the key:
				// "Asm:Dict:a:b" gives assembly "Asm", dictionary "Dict", key "a:b". Empty
				// prefixes such as "::Key" fall back to the defaults.
				string[] ss = value.Trim().Split(":".ToCharArray(), 3);
				if (ss.Length == 3) //asm : dic : key
				{
					_assembly = string.IsNullOrEmpty(ss[0]) ? null : ss[0];
					_dictionary = string.IsNullOrEmpty(ss[1]) ? null : ss[1];
					_key = ss[2];
				}
				else if (ss.Length == 2) //dic : key
				{
					_dictionary = string.IsNullOrEmpty(ss[0]) ? null : ss[0];
					_key = ss[1];
				}
				else if (ss.Length == 1) //key
				{
					_key = ss[0];
				}
			}
		}

        protected void SetNewValue(object newValue)
        {
            // TargetProperty holds only the property from the latest ProvideValue, and every
            // tracked element is updated on that one property.
            if (_targetObjects.Count == 0 || TargetProperty == null)
                return;

            int cnt = _targetObjects.Count;
            for (int i = cnt - 1; i >= 0; i--)
            {
                WeakReference w = _targetObjects[i];
                if (!w.IsAlive)
                {
                    _targetObjects.RemoveAt(i);
                    continue;   //remove and continue.
                }

                // found it.
                DependencyObject o = w.Target as DependencyObject;
                o.SetValue(TargetProperty, newValue);
            }
        }

	}//end of class.
}//end of namespace.

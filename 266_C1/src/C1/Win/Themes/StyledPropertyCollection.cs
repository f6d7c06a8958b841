using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.Themes
{
    /// <summary>
    /// Keeps a property of a style class out of the styled properties its collection holds.
    /// Written from its uses in BaseStyle and BaseC1FrameworkStyle.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExcludeFromStyledPropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// Names a styled property, its type and its value while it is not set.
    /// </summary>
    public class StyledPropertyInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StyledPropertyInfo"/> class.
        /// </summary>
        public StyledPropertyInfo(string name, Type propertyType, object defaultValue = null)
        {
            Name = name;
            PropertyType = propertyType;
            DefaultValue = defaultValue;
        }

        /// <summary>Gets the property name.</summary>
        public string Name { get; }

        /// <summary>Gets the property type.</summary>
        public Type PropertyType { get; }

        /// <summary>Gets the value the property has while it is not set.</summary>
        public object DefaultValue { get; }
    }

    /// <summary>
    /// The base of the theme style classes: holds the styled properties of a style by name (the
    /// properties the style class declares, less those marked with ExcludeFromStyledProperty, and
    /// those given as <see cref="StyledPropertyInfo"/>), each set or not set, and raises
    /// PropertyChanged when one changes, also for the styles it holds. Written from its callers in
    /// BaseStyle, BaseC1FrameworkStyle and BaseThemeProvider (the member names are theirs).
    /// </summary>
    public abstract class StyledPropertyCollection : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// One styled property: its description (p_a), its value (bde) and whether it is set (aso).
        /// </summary>
        internal class b
        {
            internal readonly StyledPropertyInfo p_a;
            internal object bde;
            internal bool aso;

            internal b(StyledPropertyInfo info)
            {
                p_a = info;
            }

            /// <summary>
            /// Makes the property not set again.
            /// </summary>
            internal void rbz()
            {
                bde = null;
                aso = false;
            }
        }

        internal readonly Dictionary<string, b> p_a = new Dictionary<string, b>();
        private StyledPropertyCollection owner;
        private int updateCount;
        private bool changedInUpdate;

        /// <summary>
        /// Initializes a new instance of the <see cref="StyledPropertyCollection"/> class.
        /// </summary>
        /// <param name="props">Properties besides those the class declares.</param>
        protected StyledPropertyCollection(params StyledPropertyInfo[] props)
        {
            for (Type t = GetType(); t != typeof(StyledPropertyCollection); t = t.BaseType)
            {
                foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (pi.GetIndexParameters().Length == 0 && !pi.IsDefined(typeof(ExcludeFromStyledPropertyAttribute), true) && !p_a.ContainsKey(pi.Name))
                        p_a.Add(pi.Name, new b(new StyledPropertyInfo(pi.Name, pi.PropertyType)));
                }
            }
            if (props != null)
            {
                foreach (StyledPropertyInfo info in props)
                    p_a[info.Name] = new b(info);
            }
        }

        /// <summary>
        /// Gets the style name.
        /// </summary>
        [Browsable(false)]
        public string Name { get; protected set; }

        /// <summary>
        /// Gets the collection that holds this one as a property value.
        /// </summary>
        [Browsable(false)]
        public StyledPropertyCollection Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// Gets the style this one inherits from: the one that holds it.
        /// </summary>
        [Browsable(false)]
        public StyledPropertyCollection Parent
        {
            get { return owner; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is disposed.
        /// </summary>
        [Browsable(false)]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Determines whether the collection holds a property of this name.
        /// </summary>
        protected bool HasProperty(string name)
        {
            return p_a.ContainsKey(name);
        }

        /// <summary>
        /// Determines whether the property is set.
        /// </summary>
        protected bool IsInitialized(string name)
        {
            return p_a[name].aso;
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        protected internal object GetProperty(string name)
        {
            return m_c(p_a[name]);
        }

        internal object m_c(b v)
        {
            return v.aso ? v.bde : OnGetUninitializedProperty(v.p_a.Name);
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        protected internal void SetProperty(object value, string name)
        {
            m_d(value, p_a[name]);
        }

        internal void m_d(object value, b v)
        {
            if (IsDisposed || (v.aso && Equals(v.bde, value)))
                return;
            StyledPropertyCollection old = v.bde as StyledPropertyCollection;
            if (old != null && old != value)
            {
                old.PropertyChanged -= OnPropertyChanged;
                old.SetOwner(null);
            }
            v.bde = value;
            v.aso = true;
            StyledPropertyCollection spc = value as StyledPropertyCollection;
            if (spc != null && spc != old)
            {
                spc.SetOwner(this);
                spc.PropertyChanged += OnPropertyChanged;
            }
            OnPropertyChanged(this, new PropertyChangedEventArgs(v.p_a.Name));
        }

        private void SetOwner(StyledPropertyCollection value)
        {
            if (owner != value)
            {
                owner = value;
                OnOwnerChanged();
            }
        }

        /// <summary>
        /// Makes the property not set: it has its default value again.
        /// </summary>
        protected virtual void ResetProperty(string name)
        {
            p_a[name].rbz();
            OnPropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Returns the value of a property that is not set.
        /// </summary>
        protected virtual object OnGetUninitializedProperty(string name)
        {
            StyledPropertyInfo info = p_a[name].p_a;
            if (info.DefaultValue != null || !info.PropertyType.IsValueType)
                return info.DefaultValue;
            return Activator.CreateInstance(info.PropertyType);
        }

        /// <summary>
        /// Called when the collection that holds this one changes.
        /// </summary>
        protected virtual void OnOwnerChanged()
        {
        }

        /// <summary>
        /// Delays PropertyChanged until <see cref="EndUpdate"/>.
        /// </summary>
        public void BeginUpdate()
        {
            updateCount++;
        }

        /// <summary>
        /// Raises one PropertyChanged for the changes made since <see cref="BeginUpdate"/>.
        /// </summary>
        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0 && changedInUpdate)
            {
                changedInUpdate = false;
                OnPropertyChanged(this, new PropertyChangedEventArgs(string.Empty));
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsDisposed)
                return;
            if (updateCount > 0)
                changedInUpdate = true;
            else
                PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Releases the styles the collection holds.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                IsDisposed = true;
                foreach (b v in p_a.Values)
                {
                    StyledPropertyCollection spc = v.bde as StyledPropertyCollection;
                    if (spc != null)
                    {
                        spc.PropertyChanged -= OnPropertyChanged;
                        spc.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Releases resources used by this collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

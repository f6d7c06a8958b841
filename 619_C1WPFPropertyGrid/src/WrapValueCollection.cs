/*
 * Presents a collection of plain values, such as numbers, enums or strings, as editable
 * WrapValue<T> objects so a property grid can change them and the changes reach the source.
 * WrappedValueCollection2 projects each source element into a WrapValue<T> and unwraps values
 * again on insert and replace. WrapValueCollection<T> caches those wrappers and subscribes to each
 * loaded wrapper's PropertyChanged, turning an edit of Value into a ReplaceAsync on the underlying
 * collection. PropertyWrapperFactory separately maps a boxed string or built-in numeric, bool or
 * char value to a matching PropertyWrapper<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using C1.DataCollection;
using C1.WPF.Core;

namespace C1.WPF.PropertyGrid
{
    internal class WrapValueCollection<T> : C1CacheDataCollection<object>
    {
        public WrapValueCollection( IEnumerable source ) 
            : base( new WrappedValueCollection2( source ) )
        {
            // Wrappers are watched only while the cache holds them: subscribing on load and
            // unsubscribing on unload ties the handler's lifetime to the cached item.
            this.ItemLoaded += this.OnItemLoaded;
            this.ItemUnloaded += this.OnItemUnloaded;
        }

        private void OnItemLoaded( object sender, CacheDataCollectionItemEventArgs<object> e )
        {
            if ( e.Item is INotifyPropertyChanged pc )
                pc.PropertyChanged += this.OnItemPropertyChanged;
        }

        private void OnItemUnloaded( object sender, CacheDataCollectionItemEventArgs<object> e )
        {
            if ( e.Item is INotifyPropertyChanged pc )
                pc.PropertyChanged -= this.OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged( object sender, PropertyChangedEventArgs e)
        {
            // Finds the edited wrapper's position and writes it back at that index. ReplaceAsync
            // below unwraps it, so the source receives the plain T value.
            var index = this.IndexOf( sender );
            (this.Source as WrappedValueCollection2).ReplaceAsync(index, sender);
        }

        internal class WrappedValueCollection2 : C1SelectDataCollection<object, WrapValue<T>>
        {
            public WrappedValueCollection2( IEnumerable source ) : base(source, WrappedValueCollection2.OnSelect)
            {
            }

            private static WrapValue<T> OnSelect( int index, object item )
            {
                // Each source element is cast to T. A source whose elements are not T makes this
                // cast throw when the item is projected.
                return new WrapValue<T>((T)item);
            }

            public override bool CanInsert(int index, object item)
            {
                return base.CanInsert(index, item);
            }

            public override Task<int> InsertAsync(int index, object item, CancellationToken cancellationToken = default(CancellationToken))
            {
                // Items coming from the editor are WrapValue<T>, so only the inner value is
                // inserted into the source.
                return base.InsertAsync(index, ((WrapValue<T>)item).Value, cancellationToken);
            }

            public override bool CanReplace(int index, object item)
            {
                // Reports every index as replaceable, so write-backs from OnItemPropertyChanged
                // are always permitted.
                return true;
            }

            public override Task<int> ReplaceAsync(int index, object item, CancellationToken cancellationToken = default(CancellationToken))
            {
                return base.ReplaceAsync(index, ((WrapValue<T>)item).Value, cancellationToken);
            }

            public override object CreateNewItem()
            {
                // Creates a default instance of the source's element type and wraps it, matching
                // what OnSelect produces for existing elements.
                var t = C1.Core.TypeEx.GetItemType(this.Source);
                var v = t.New();
                return new WrapValue<T>((T)v);

            }
        }
    }

    internal class WrapValue<T> : INotifyPropertyChanged
    {
        private T _value;

        public WrapValue( T value )
        {
            this.Value = value;
        }

        public T Value
        {
            get { return _value; }
            set
            {
                // PropertyChanged fires only when the value actually changes, so setting an equal
                // value causes no write-back to the source.
                if (!EqualityComparer<T>.Default.Equals(value, _value))
                {
                    _value = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public override int GetHashCode()
        {
            var v = this.Value;
            // Uses the wrapped value's hash, falling back to the reference-based hash when the
            // value is null.
            return v != null ? v.GetHashCode() : base.GetHashCode();
        }

        public override string ToString()
        {
            var v = this.Value;
            // A null value displays as an empty string.
            return v?.ToString() ?? "";
        }
    }

    internal static class PropertyWrapperFactory
    {
        public static object GetWrapper(object value)
        {
            // Matches on the exact runtime type, so the value must be non-null. Any type outside
            // the listed fourteen returns null.
            Type t = value.GetType();
            if (t == typeof(string))
                return new PropertyWrapper<string>(value);
            else if (t == typeof(bool))
                return new PropertyWrapper<bool>(value);
            else if (t == typeof(byte))
                return new PropertyWrapper<byte>(value);
            else if (t == typeof(char))
                return new PropertyWrapper<char>(value);
            else if (t == typeof(decimal))
                return new PropertyWrapper<decimal>(value);
            else if (t == typeof(double))
                return new PropertyWrapper<double>(value);
            else if (t == typeof(float))
                return new PropertyWrapper<float>(value);
            else if (t == typeof(int))
                return new PropertyWrapper<int>(value);
            else if (t == typeof(long))
                return new PropertyWrapper<long>(value);
            else if (t == typeof(sbyte))
                return new PropertyWrapper<sbyte>(value);
            else if (t == typeof(short))
                return new PropertyWrapper<short>(value);
            else if (t == typeof(uint))
                return new PropertyWrapper<uint>(value);
            else if (t == typeof(ulong))
                return new PropertyWrapper<ulong>(value);
            else if (t == typeof(ushort))
                return new PropertyWrapper<ushort>(value);
            else
                return null;
        }

        /// <summary>
        /// Returns a wrapper holding the zero or empty default for each type GetWrapper knows, for
        /// example 0 for int and string.Empty for string; any other type gives null.
        /// </summary>
        public static object GetDefaultWrapper(Type type)
        {
            if (type == typeof(string))
                return GetWrapper(string.Empty);
            else if (type == typeof(bool))
                return GetWrapper(false);
            else if (type == typeof(byte))
                return GetWrapper((byte)0);
            else if (type == typeof(char))
                return GetWrapper('\0');
            else if (type == typeof(decimal))
                return GetWrapper(decimal.Zero);
            else if (type == typeof(double))
                return GetWrapper(0.0d);
            else if (type == typeof(float))
                return GetWrapper(0.0f);
            else if (type == typeof(int))
                return GetWrapper(0);
            else if (type == typeof(long))
                return GetWrapper(0L);
            else if (type == typeof(sbyte))
                return GetWrapper((sbyte)0);
            else if (type == typeof(short))
                return GetWrapper((short)0);
            else if (type == typeof(uint))
                return GetWrapper(0u);
            else if (type == typeof(ulong))
                return GetWrapper(0ul);
            else if (type == typeof(ushort))
                return GetWrapper((ushort)0);
            else
                return null;
        }
    }
}

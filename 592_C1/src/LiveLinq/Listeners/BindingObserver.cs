/*
 * Turns a WPF data binding into a change callback. The constructor binds the observer's own Value
 * dependency property to the binding, so every value the binding pushes runs OnChanged, which
 * raises Changed unless the observer has been disposed. The Subscribe helpers build a Binding from
 * a source and property path when needed, then attach a handler that either passes the new Value,
 * cast to T, or only signals that a change happened. Dispose silences the callbacks and removes
 * the binding.
 */
using System;
using SmartAssembly.Attributes;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace C1.LiveLinq.Listeners
{
	[Obfuscation(Exclude = true, ApplyToMembers = false),
	DoNotObfuscate,
	DoNotPrune]
	internal class BindingObserver : DependencyObject, IDisposable
	{
		/// <summary>
		/// Starts with an empty delegate so OnChanged can raise it without a null check.
		/// </summary>
		public event EventHandler Changed = delegate { };

		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
			typeof(object),
			typeof(BindingObserver), new PropertyMetadata(OnChanged));

		public object Value
		{
			get { return GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		public BindingObserver(Binding binding)
		{
			BindingOperations.SetBinding(this, ValueProperty, binding);
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// The flag is set before ClearValue because clearing a bound property can change its
			// value and run OnChanged; the flag keeps that last change from reaching subscribers.
			_disposed = true;
			ClearValue(ValueProperty);
		}

		private bool _disposed;

		private static void OnChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var observer = sender as BindingObserver;
			if (observer != null && !observer._disposed)
			{
				observer.Changed(observer, EventArgs.Empty);
			}
		}

		public static BindingObserver Subscribe<T>(DependencyObject source, string propertyPath, Action<T> onNext)
		{
			return Subscribe<T>(new Binding(propertyPath) { Source = source }, onNext);
		}

		public static BindingObserver Subscribe<T>(Binding binding, Action<T> onNext)
		{
			var observer = new BindingObserver(binding);
			// The cast runs on every change, so a Value that is not a T, such as null when T is a
			// value type, throws inside the handler.
			observer.Changed += (sender, e) => onNext((T)observer.Value);
			return observer;
		}

		[Obfuscation(Exclude = true),
		DoNotObfuscate,
		DoNotPrune]
		public static BindingObserver Subscribe(DependencyObject source, string propertyPath, Action onChanged)
		{
			return Subscribe(new Binding(propertyPath) { Source = source }, onChanged);
		}

		public static BindingObserver Subscribe(Binding binding, Action onChanged)
		{
			var observer = new BindingObserver(binding);
			observer.Changed += (sender, e) => onChanged();
			return observer;
		}
	}
}

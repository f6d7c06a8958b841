// Stand-in for the XAML behaviours library's Behavior<T> (Microsoft.Xaml.Behaviors.Wpf, not served by the
// package source here). Written from its caller, C1.WPF.Core.C1Behavior<T>: a behaviour is attached to one
// element, which it holds as AssociatedObject, and is told when it is attached and when it is detaching.
using System;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>The element the behaviour is attached to, or null.</summary>
        protected T AssociatedObject { get; private set; }

        /// <summary>Attaches the behaviour to an element of type T.</summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached to another element.");
            if (!(dependencyObject is T element))
                throw new InvalidOperationException("The behavior cannot be attached to an element of type " + dependencyObject?.GetType().Name + ".");
            AssociatedObject = element;
            OnAttached();
        }

        /// <summary>Detaches the behaviour from its element.</summary>
        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}

using System.Linq;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents C1Behavior base class. 
    /// </summary>
    public abstract class C1Behavior<T> : Behavior<T> 
         where T : FrameworkElement
    {
        #region V2 key internal members
        /// <summary>
        /// This member is an actual implementation of the protected OnAttached method in Microsoft.Xaml.Behaviors.Behavior{T}
        /// </summary>
        protected override void OnAttached()
        {
            // Forwards to the typed hook, passing AssociatedObject so derived behaviors receive
            // the element directly.
            this.OnAttachedTo(this.AssociatedObject);
        }

        /// <summary>
        /// This member is an actual implementation of the protected OnDetaching method in Microsoft.Xaml.Behaviors.Behavior{T}
        /// </summary>
        protected override void OnDetaching()
        {
            // AssociatedObject is still set at this point, so derived classes can unhook from the
            // element.
            this.OnDetachingFrom(this.AssociatedObject);
        }
        #endregion

        /// <summary>
        /// This method implements the behavior's custom behavior when it has been attached and an AssociatedObject is available.
        /// </summary>
        protected virtual void OnAttachedTo(T view)
        {

        }

        /// <summary>
        /// This method implements the behavior's custom behavior when detaching from an AssociatedObject.
        /// </summary>
        protected virtual void OnDetachingFrom(T view)
        {

        }
    }

}

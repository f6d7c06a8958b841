using C1.Win.Chart.Interaction;
using System;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;
namespace C1.Win.Chart.Design
{
    /// <summary>
    /// Collection editor for BehaviorCollection
    /// </summary>
    public class BehaviorCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorCollectionEditor"/> class.
        /// </summary>
        public BehaviorCollectionEditor() : base(typeof(Collection<IBehavior>))
        {
        }

        /// <summary>
        /// Gets the types supported by this instance.
        /// </summary>
        /// <returns></returns>
        protected override Type[] CreateNewItemTypes()
        {
            // Only these two behaviour types can be added from the editor.
            return new Type[] { typeof(ZoomBehavior), typeof(TranslateBehavior) };
        }
    }
}

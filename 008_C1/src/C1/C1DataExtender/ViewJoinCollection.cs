namespace C1.C1DataExtender
{
    using System;
    using System.Collections;

    /// <summary>
    ///  Represents a collection of <see cref="ViewJoin"/> objects.
    /// </summary>
    public class ViewJoinCollection :
        CollectionBase
    {
        #region Internal data

        private readonly ViewNode _viewNode;

        #endregion

        #region Internal API

        internal ViewJoinCollection(ViewNode viewNode)
        {
            if (viewNode == null)
                throw new ArgumentNullException();

            _viewNode = viewNode;
        }

        #endregion

        #region Public API

        #region Methods

        /// <summary>  
        /// Gets a <see cref="ViewJoin"/> object by its index. 
        /// </summary>
        public ViewJoin this[int index]
        {
            get
            {
                return (ViewJoin)InnerList[index];
            }
        }

        /// <summary>
        /// Adds a <see cref="ViewJoin"/> to the collection.
        /// </summary>
        /// <param name="join">
        /// A <see cref="ViewJoin"/> object to add.
        /// </param>
        /// <returns>
        /// An integer indicating the ordinal of the 
        /// specified <see cref="ViewJoin"/>.
        /// </returns>
        public int Add(ViewJoin join)
        {
            // Goes through IList so that OnValidate, OnInsert and OnInsertComplete run for every
            // addition.
            return ((IList)this).Add(join);
        }

        /// <summary>
        /// Removes a <see cref="ViewJoin"/> from the collection.
        /// </summary>
        /// <param name="join">
        /// A <see cref="ViewJoin"/> object to remove.
        /// </param>
        public void Remove(ViewJoin join)
        {
            ((IList)this).Remove(join);
        }
        
        /// <summary>
        /// Returns the specified join's index.
        /// </summary>
        /// <param name="join">
        /// The <see cref="ViewJoin"/> object to get index for.
        /// </param>
        /// <returns>
        /// An integer representing the index of the 
        /// join within the collection. 
        /// </returns>
        public int IndexOf(ViewJoin join)
        {
            return ((IList)this).IndexOf(join);
        }


        #endregion

        #region Overrides

        /// <summary>
        /// Intercepts changes to the list.  The <see cref="ViewJoinCollection"/> class 
        /// does not support setting new values at a particular collection ordinal.
        /// </summary>
        /// <param name="index">
        /// The value to check.
        /// </param>
        /// <param name="oldValue">
        /// The value that the item was set from, or null if the value is new.
        /// </param>
        /// <param name="newValue">
        /// The value that the item is set to, or null if this operation will 
        /// remove the value.
        /// </param>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            // Index assignment is refused, so parent links change only through insertion and
            // removal.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Validates the incoming value when setting.
        /// </summary>
        /// <param name="value">
        /// The object being set.
        /// </param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);

            if (!(value is ViewJoin))
                throw new ArgumentException();
        }


        /// <summary>
        /// Checks the incoming value and prevents collaterol damage.
        /// </summary>
        /// <param name="index">
        /// An integer indicating the index of the object
        /// being inserted.
        /// </param>
        /// <param name="value">
        /// The object being inserted.
        /// </param>
        protected override void OnInsert(int index, object value)
        {
            base.OnInsert(index, value);

            ViewJoin viewJoin = (ViewJoin)value;

            // A join that already hangs under a node is rejected. This runs before the item is
            // added, so the list is unchanged on failure.
            if (viewJoin.ParentNode != null)
                throw new ArgumentException();
        }


        /// <summary>
        /// Handles notification of the insertion of a new 
        /// <see cref="ViewJoin"/> object.
        /// </summary>
        /// <param name="index">
        /// An integer indicating the index in the collection where the 
        /// object is being inseted.
        /// </param>
        /// <param name="value">
        /// A <see cref="ViewJoin"/> object.
        /// </param>
        protected override void OnInsertComplete(int index, object value)
        {
            // The parent link is set before the refresh, so the rebuilt model already includes the
            // new join.
            base.OnInsertComplete(index, value);
            ((ViewJoin)value).ParentNode = this.ViewNode;
            ViewNode.RefreshViewModel();
        }

        /// <summary>
        /// Handles notification of the removal of a 
        /// <see cref="ViewJoin"/> object.
        /// </summary>
        /// <param name="index">
        /// An integer indicating where the object was
        /// removed from.
        /// </param>
        /// <param name="value">
        /// The <see cref="ViewJoin"/> object being removed.
        /// </param>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            ViewJoin viewJoin = (ViewJoin)value;
            // Must run before ParentNode is cleared. The child node finds its model through
            // ParentJoin.ParentNode, and once the link is gone it can no longer reach the model to
            // remove its columns.
            viewJoin.ChildNode.RegisterNode();
            viewJoin.ParentNode = null;
        }

        /// <summary>
        /// Detaches the joins before the <see cref="ViewJoinCollection"/> is cleared.
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();

            foreach (ViewJoin viewJoin in InnerList)
            {
                viewJoin.ChildNode.RegisterNode();
                viewJoin.ParentNode = null;
            }
        }
        #endregion

        #endregion

        #region Private implementation
        private ViewNode ViewNode
        {
            get { return _viewNode; }
        }
        #endregion
    }
}

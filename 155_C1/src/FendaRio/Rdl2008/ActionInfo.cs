/*
 * Holds the list of actions attached to a report item and exposes it to serialization, copying and
 * scripting setup. The Actions collection is created once in the constructor with this object as
 * its owner, so collection change notifications arrive here. ShouldSerialize, GetScriptHostOwners
 * and AssignFrom all work on that single collection.
 */
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Contains the actions defined for a report item.
    /// </summary>
    [C1ClassSerialization(true)]
    public class ActionInfo : ICollectionOwner
    {
        /// <summary>
        /// The owner link is fixed at creation. The collection is never replaced afterwards, so a
        /// reference obtained from Actions stays valid after AssignFrom.
        /// </summary>
        internal ActionInfo(IActionInfoOwner owner)
        {
            this._owner = owner;
            this._actions = new Actions(this);
        }

        internal bool ShouldSerialize()
        {
            // An empty collection means the element is left out when the report is serialized.
            return _actions.Count > 0;
        }

        internal void GetScriptHostOwners(List<IScriptHostOwner> owners)
        {
            // Appends to the caller's list without clearing it, so several owners can gather into
            // one list. Each Action is added itself; its Drillthrough is reached later through the
            // action's own GetChildren.
            foreach (Action action in _actions)
            {
                owners.Add(action);
            }
        }

        /// <summary>
        /// Assign properties from source object.
        /// </summary>
        public void AssignFrom(ActionInfo source)
        {
            this._actions.AssignFrom(source._actions);
        }

        /// <summary>
        /// Gets the collection of actions.
        /// </summary>
        public Actions Actions
        {
            get { return this._actions; }
        }

        #region ICollectionOwner
        /// <summary>
        /// These callbacks are empty, so inserting, removing or replacing actions triggers no extra
        /// work here.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {
        }
        void ICollectionOwner.OnClearComplete(object sender)
        {
        }
        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }
        #endregion

        [C1ParentReference]
        private IActionInfoOwner _owner;
        [XmlElement("Actions")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Actions _actions;
    }
}

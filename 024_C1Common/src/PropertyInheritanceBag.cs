/*
 * Keeps one flag per property of a provider, true while that property still inherits and false
 * once it is overridden, and links providers into a tree in which each child provider hangs from
 * one property index of its parent. The constructor registers the new bag with the parent's bag,
 * so the parent's InheritanceBag must already exist. IsInherited walks up through the ancestors,
 * Disinherit and Reinherit push changes down to the registered children, and GetState folds a bag
 * and its children into Inherited, Overriden or Mixed. While the provider reports Initializing,
 * queries answer false and changes are dropped.
 */
using System.Collections;
using System.ComponentModel;

namespace C1.Common
{
    /// <summary>
    /// The PropertyInheritanceBag represents group of properties of some propertyProvider.
    /// Property system is composed of:
    /// 1) PropertyProvider - object, which may provide it's properties.  PropertyProvider contains:
    ///    a) one PropertyInheritanceBag - bag of properties, which can express inheritance
    ///    b) one or several "free" properties, which doesn' express inheritance capabilities
    /// 2) PropertyInheritanceBag - helper object, which will group property values of Property provider.
    /// </summary>
    public class PropertyInheritanceBag
    {
        /// <summary>
        /// Provider of this heritance bag
        /// </summary>
        private IPropertyInheritanceProvider _provider;

        /// <summary>
        /// Parent provider
        /// </summary>
        private IPropertyInheritanceProvider _parentProvider;

        /// <summary>
        /// Property index in the parent
        /// </summary>
        private int _indexInParent;

        /// <summary>
        /// Properties providers, registered as children
        /// </summary>
        private ArrayList _childrenProviders;

        /// <summary>
        /// Inheritance info states, ordered by property index. TRUE - property wasn't overriden
        /// </summary>
        private bool[]	_states;

        /// <summary>
        /// indexInParent is the parent's property index this provider is attached to; it is ignored
        /// when parentProvider is null.
        /// </summary>
        public PropertyInheritanceBag(IPropertyInheritanceProvider provider, IPropertyInheritanceProvider parentProvider, int indexInParent)
        {
            _provider = provider;
            _indexInParent = indexInParent;
            // The array is sized once from PropertyNames and starts all false, so every property
            // counts as overridden until Reinherit runs or States is assigned.
            _states = new bool[_provider.PropertyNames.Length];
            _parentProvider = parentProvider;
            if (_parentProvider != null)
            {
                // Registration happens only here, and nothing in this class removes a child, so
                // the child stays in the parent's list.
                _parentProvider.InheritanceBag.AddChild(_provider);
            }
        }

        /// <summary>
        /// The list is created on the first child, which is why every reader checks
        /// _childrenProviders for null; duplicate children are not filtered.
        /// </summary>
        internal void AddChild(IPropertyInheritanceProvider childProvider)
        {
            if (_childrenProviders == null)
            {
                _childrenProviders = new ArrayList();
            }
            _childrenProviders.Add(childProvider);
        }

        /// <summary>
        /// This property will return indexed value from the States property
        /// </summary>
        /// <param name="propIndex"></param>
        /// <returns></returns>
        public bool IsInherited(int propIndex)
        {
            // A property counts as inherited only if its own flag is true and, recursively, the
            // parent's property this bag hangs from is inherited; if the parent's flag at
            // _indexInParent is false, every property here reports false whatever _states holds.
            if (_provider.Initializing)
            {
                return false;
            }
            if (_parentProvider != null)
            {
                if (!_parentProvider.InheritanceBag.IsInherited(_indexInParent))
                {
                    return false;
                }
            }
            return _states[propIndex];
        }

        /// <summary>
        /// An overridden property wins outright; otherwise the state of a child attached to that
        /// index is returned, and without such a child the property is Inherited.
        /// </summary>
        public PropertyInheritanceStateEnum GetState(string propName)
        {
            // Find prop. index first
            string[] propNames = _provider.PropertyNames;
            for (int i = 0; i < propNames.Length; i++)
            {
                if (propNames[i] == propName)
                {
                    // If property was overriden in this provider, nested providers do no matter
                    if (!_states[i])
                    {
                        return PropertyInheritanceStateEnum.Overriden;
                    }

                    if (_childrenProviders != null)
                    {
                        // look for the child provider attached to this property
                        foreach (IPropertyInheritanceProvider child in _childrenProviders)
                        {
                            // Only the first child attached at index i is consulted.
                            if (child.InheritanceBag.IndexInParent == i)
                            {
                                // This is the child we are lookinf for
                                return child.InheritanceBag.GetState();
                            }
                        }
                    }

                    return PropertyInheritanceStateEnum.Inherited;
                }
            }
            // An unknown property name yields Mixed rather than an error.
            return PropertyInheritanceStateEnum.Mixed;
        }

        /// <summary>
        /// Works in two passes: first over the children, counting a child as Overriden when its
        /// attachment property is overridden and as its own GetState otherwise, then over
        /// properties no child hangs from; any disagreement gives Mixed. Example: states
        /// [true,false,true] with an Inherited child at index 0 starts as Inherited, then index 1
        /// is false, so the result is Mixed.
        /// </summary>
        public PropertyInheritanceStateEnum GetState()
        {
            // Store props indicies
            bool[] indicies = new bool[_states.Length];

            // first records whether childState holds a real sample yet; with no children and no
            // properties the initial Inherited is returned.
            bool first = false;
            PropertyInheritanceStateEnum childState = PropertyInheritanceStateEnum.Inherited;
            // over children get state of each provider.
            if (_childrenProviders != null)
            {
                PropertyInheritanceStateEnum state;
                foreach (IPropertyInheritanceProvider child in _childrenProviders)
                {
                    int prop = child.InheritanceBag.IndexInParent;
                    // Marks indices covered by a child so the second pass skips them;
                    // IndexInParent must lie within _states or an IndexOutOfRangeException is
                    // thrown.
                    indicies[prop] = true;
                    // an overriden property overrides the whole child
                    if (!_states[prop])
                    {
                        state = PropertyInheritanceStateEnum.Overriden;
                    }
                    else
                    {
                        state = child.InheritanceBag.GetState();
                    }
                    // collect first value to comapre with others
                    if (!first)
                    {
                        childState = state;
                        first = true;
                    }
                    // compare
                    if (state != childState)
                    {
                        childState = PropertyInheritanceStateEnum.Mixed;
                        break;
                    }
                }
            }
            // Mixed can no longer change, so the property pass is skipped.
            if (childState == PropertyInheritanceStateEnum.Mixed)
            {
                return PropertyInheritanceStateEnum.Mixed;
            }

            // over properties map - and then rest
            for (int i = 0; i < _states.Length; i++)
            {
                if (!indicies[i])
                {
                    bool state = _states[i];
                    if (!first)
                    {
                        childState = (state) ? PropertyInheritanceStateEnum.Inherited : PropertyInheritanceStateEnum.Overriden;
                        first = true;
                    }

                    // The flag is compared with whether the running result is Inherited, so
                    // Overriden stands for false.
                    if (state != (childState == PropertyInheritanceStateEnum.Inherited))
                    {
                        childState = PropertyInheritanceStateEnum.Mixed;
                        break;
                    }
                }
            }
            return childState;
        }

        /// <summary>
        /// Linear search by exact string equality; the -1 for an absent name must be checked before
        /// passing the index to IsInherited, Disinherit or Reinherit.
        /// </summary>
        public int GetPropIndex(string propName)
        {
            for (int i = 0; i < _provider.PropertyNames.Length; i++)
            {
                if (_provider.PropertyNames[i] == propName)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first child attached at propIndex, or null when none is attached or no
        /// children exist.
        /// </summary>
        public IPropertyInheritanceProvider GetChildProvider(int propIndex)
        {
            if (_childrenProviders != null)
            {
                foreach (IPropertyInheritanceProvider child in _childrenProviders)
                {
                    if (child.InheritanceBag.IndexInParent == propIndex)
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clears one flag here but fully disinherits every registered child, whatever property it
        /// hangs from; the cascade recurses through grandchildren.
        /// </summary>
        public void Disinherit(int propIndex)
        {
            // Changes requested while the provider reports Initializing are dropped, not queued.
            if (_provider.Initializing)
            {
                return;
            }
            _states[propIndex] = false;
            if (_childrenProviders != null)
            {
                foreach (IPropertyInheritanceProvider child in _childrenProviders)
                {
                    child.InheritanceBag.Disinherit();
                }
            }
        }

        public void Disinherit()
        {
            if (_provider.Initializing)
            {
                return;
            }
            for (int i = 0; i < _states.Length; i++)
            {
                _states[i] = false;
            }
            if (_childrenProviders != null)
            {
                foreach (IPropertyInheritanceProvider child in _childrenProviders)
                {
                    child.InheritanceBag.Disinherit();
                }
            }
        }

        /// <summary>
        /// Mirror of Disinherit(int): sets one flag true and fully reinherits every registered
        /// child recursively.
        /// </summary>
        public void Reinherit(int propIndex)
        {
            if (_provider.Initializing)
            {
                return;
            }
            _states[propIndex] = true;
            if (_childrenProviders != null)
            {
                foreach (IPropertyInheritanceProvider child in _childrenProviders)
                {
                    child.InheritanceBag.Reinherit();
                }
            }
        }

        public void Reinherit()
        {
            if (_provider.Initializing)
            {
                return;
            }
            for (int i = 0; i < _states.Length; i++)
            {
                _states[i] = true;
            }
            if (_childrenProviders != null)
            {
                foreach (IPropertyInheritanceProvider child in _childrenProviders)
                {
                    child.InheritanceBag.Reinherit();
                }
            }
        }

        /// <summary>
        /// Content visibility makes the designer serialize the array's elements; the setter
        /// replaces the array reference, so later lookups use the assigned array's length.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool[] States
        {
            get
            {
                return _states;
            }
            set
            {
                _states = value;
            }
        }

        internal IPropertyInheritanceProvider Parent
        {
            get
            {
                return _parentProvider;
            }
        }

        internal int IndexInParent
        {
            get
            {
                return _indexInParent;
            }
        }

        /// <summary>
        /// Returns the live list, or null before the first AddChild.
        /// </summary>
        internal IList Children
        {
            get
            {
                return _childrenProviders;
            }
        }
    }

}

using System.ComponentModel;

namespace C1.Common
{
    /// <summary>
    /// Implemented by components whose settings can be taken from a parent; PropertyNames fixes the
    /// order used for property indexes.
    /// </summary>
    public interface IPropertyInheritanceProvider
    {
        /// <summary>
        /// Property names, handled by property provider
        /// </summary>
        string[] PropertyNames{get;}

        /// <summary>
        /// PropertyInheritanceBag object
        /// </summary>
        PropertyInheritanceBag InheritanceBag{get;}

        /// <summary>
        /// Indicator, whether this provider is initializing
        /// </summary>
        bool Initializing{get;}

        /// <summary>
        /// Owner, to extend own property by property from property provider
        /// </summary>
        IComponent Owner{get;}

        /// <summary>
        /// Caption for property provider editing dialog
        /// </summary>
        string DialogCaption{get;}

        /// <summary>
        /// Caption for CheckBox on property provider editing dialog
        /// </summary>
        string DialogCheckBoxCaption{get;}

        /// <summary>
        /// Label caption on the property provider editing dialog
        /// </summary>
        string DialogLabelCaption{get;}
    }
}

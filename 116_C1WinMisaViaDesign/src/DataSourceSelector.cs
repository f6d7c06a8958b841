/*
 * Tree that DataSourceEditor shows in its drop-down. It starts with two top-level nodes: a None
 * entry, and a list-instances parent that FillTreeWithData fills with the form's components. Value
 * holds the object the editor returns.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using SmartAssembly.Attributes;
using System.Resources;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class DataSourceSelector : ObjectSelectorEditor.Selector
    {
        #region ** fields
        ObjectSelectorEditor.SelectorNode _none;
        ObjectSelectorEditor.SelectorNode _form;
        object _value;
        #endregion ** fields

        public DataSourceSelector(ObjectSelectorEditor editor)
            : base(editor)
        {
            ShowLines = true;
            ShowRootLines = true;
            ShowPlusMinus = true;
            BorderStyle = BorderStyle.FixedSingle;

            // The editor recognises this node by identity and maps it to a null Value; the None
            // string given as its value is not used for that.
            _none = AddNode(Strings.DesignStrings.None, Strings.DesignStrings.None, null);
            // This parent node carries no value. On each fill its caption is replaced with the
            // root component's name followed by this string.
            _form = AddNode(Strings.DesignStrings.ListInstances, null, null);
        }

        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public ObjectSelectorEditor.SelectorNode NoneNode
        {
            get
            {
                return _none;
            }
        }

        public ObjectSelectorEditor.SelectorNode FormNode
        {
            get
            {
                return _form;
            }
        }
    }
}

using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents the ComboBox control in Microsoft UI Automation.
    /// </summary>
    public class UiaComboBox : UiaItem, IValueProvider, IExpandCollapseProvider
    {
        /// <summary>
        /// The UI Automation identifier that represents the type of control for an Automation element.
        /// </summary>
        protected override int UiaControlType => ControlType.ComboBox.Id;

        private IUiaExpandCollapseProvider _expandCollapseItem;
        /// <summary>
        /// Optional; when it is null the Value pattern is not offered and the value members return
        /// defaults.
        /// </summary>
        private IUiaValueProvider _valueItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaComboBox"/> class.
        /// </summary>
        public UiaComboBox(ISupportUia sourceItem, IUiaExpandCollapseProvider expandCollapseItem, ISupportUiaContainer sourceContainer,
            UiaItem uiaParent = null, IUiaValueProvider valueItem = null, string uiaName = null,
            Control rootControl = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _expandCollapseItem = expandCollapseItem;
            _valueItem = valueItem;
        }

        #region IRawElementProviderSimple
        /// <summary>
        /// Gets a control pattern that is supported by the automation element or helper provider.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            // ExpandCollapse is always offered, since an expand/collapse provider is expected at
            // construction.
            if ((patternId == ExpandCollapsePatternIdentifiers.Pattern.Id))
                return this;

            // The Value pattern is exposed only when a value provider was given, so clients never
            // get a pattern that does nothing.
            if (_valueItem != null && (patternId == ValuePatternIdentifiers.Pattern.Id))
                return this;

            return null;
        }
        #endregion

        #region ExpandCollapse Pattern

        /// <summary>
        /// Gets the expand collapse state.
        /// </summary>
        public ExpandCollapseState ExpandCollapseState => _expandCollapseItem.ExpandCollapseState;

        /// <summary>
        /// Expands this instance.
        /// </summary>
        public void Expand()
        {
            // Expand and Collapse go through the extension methods so the state-change event is
            // raised, and repeated calls in the same state do nothing.
            _expandCollapseItem.ExpandExt(this);
        }

        /// <summary>
        /// Collapses this instance.
        /// </summary>
        public void Collapse()
        {
            _expandCollapseItem.CollapseExt(this);
        }
        #endregion

        #region Value Pattern

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value => _valueItem?.Value;

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        public bool IsReadOnly => _valueItem?.IsReadOnly ?? false;

        /// <summary>
        /// Sets the value.
        /// </summary>
        public void SetValue(string value)
        {
            // Without a value provider the call is ignored rather than throwing.
            _valueItem?.SetValue(value);
        }

        #endregion
    }
}

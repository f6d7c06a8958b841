/*
 * Placeholder subclass that fills in every abstract member of StylePropertyEditorControlBase with
 * null, false or an empty setter.
 */
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.ToolboxItem(false)]
    internal sealed class StylePropertyEditorControlBaseStub : StylePropertyEditorControlBase
    {

        public override string TextPropertyValue { get { return null; } set { } }

        protected override InheritedStylePropertyStateBox StateBox { get { return null; } }
        protected override NumericUnitControl NumericUnitControl { get { return null; } }

        /// <summary>
        /// Always reports non-numeric, and the setter ignores values, so the default of false is
        /// always correct.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public override bool CanBeNumeric { get { return false; } set { } }

        protected override Control ControlToSetErrorFor { get { return null; } }
    }
}

/*
 * Splitter whose Visible setting is tracked in _picsvis through SetVisibleCore, so the designer's
 * ShouldSerializeVisible and ResetVisible pair persists Visible only when it is false and resets
 * it to true.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.C1PrintPreview
{
    [ToolboxItem(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FenleVelSplitter : Splitter
    {
        private bool _picsvis = true;

        protected override void SetVisibleCore(bool value)
        {
            _picsvis = value;
            base.SetVisibleCore(value);
        }
        
        protected internal bool ShouldSerializeVisible()
        {
            bool v_true = true;
            return (_picsvis != v_true);
        }
        
        protected internal void ResetVisible()
        {
            base.Visible = true;
            _picsvis = true;
        }
    }
}

/*
 * Defines the split type for the list control. The frame constructor keeps the frame in kq and
 * sets mb true only when the frame's SelectionMode is CheckBox. ClientRect is re-declared only to
 * carry designer serialization attributes. internalCols reads and writes kt directly.
 */
namespace C1.Win.C1List.ListBase
{
	using System.Windows.Forms;
	using C1.Win.C1List;

	internal class ListSplit : Split
    {
        internal ListSplit()
        {
        }

        internal ListSplit(Frame f)
            : base(f)
        {
            kq = f;

            // The cast through object compiles for any Frame, but it throws InvalidCastException
            // at run time when f is not a C1ListBase.
            C1ListBase tmp = (C1ListBase)(object)kq;
            mb = (tmp.SelectionMode == SelectionModeEnum.CheckBox) ? true : false;
        }

        internal ListSplit(View other)
            : base(other)
        {
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        internal override System.Drawing.Rectangle ClientRect
        {
            get
            {
                return base.ClientRect;
            }
            set
            {
                base.ClientRect = value;
            }
        }

        [C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1.Win.C1List.C1DisplayColumn))]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        internal override C1.Win.C1List.C1DisplayColumnCollection internalCols
        {
            get
            {
                return kt;
            }
            set
            {
                kt = value;
            }
        }
    }
}

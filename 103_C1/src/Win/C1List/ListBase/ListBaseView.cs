/*
 * Serves as the view of a C1ListBase, built on Split. When built from a frame, it shows the
 * record-selector column only if the list's SelectionMode is CheckBox. It re-exposes ClientRect
 * and the column collection with designer serialization attributes so the designer writes them
 * out.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1List;

namespace C1.Win.C1List.ListBase
{
	internal class ListBaseView : Split
	{
		internal ListBaseView()
		{
		}

		internal ListBaseView(Frame f) :base(f)
		{
			m_owner = f;
			// The cast throws InvalidCastException if the frame is not a C1ListBase, so this
			// constructor only suits list-box frames.
			C1ListBase lb = (C1ListBase)m_owner;
			bool recSel = lb.SelectionMode == SelectionModeEnum.CheckBox;
            this.m_recordSelectorVisible = recSel;
		}

		internal ListBaseView(View other) :base(other)
		{
		}

        /// <include file='Doc/Common.xml' path='doc/members[@name="ViewClientRect"]/ClientRect/*'/>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        internal override System.Drawing.Rectangle ClientRect
        {
            get { return base.ClientRect; }
            set { base.ClientRect = value; }
        }
        /// <include file='Doc/Common.xml' path='doc/members[@name="ViewColumns"]/Columns/*'/>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
        internal override C1DisplayColumnCollection internalCols
        {
            get { return m_columns; }
            set { m_columns = value; }
        }
	}
}

/*
 * Lets the Action collection be edited while cancel restores each action's earlier state.
 * EditValue first stores every item's ToString text, then opens the base editor. While that editor
 * is open, deserialization is switched off on the Interaction that owns the value.
 * OnCancelButtonClick writes the stored texts back with FromString.
 */
using System;

namespace C1.Win.DorviRo
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;
    using System.ComponentModel;

    /// <summary>
    /// Used for Action collections editing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
    public class ActionCollectionEditor : C1.Win.DorviRoBase.c1PreorderedReadOnlyCollectionEditor
	{
        private ActionCollection m_coll = null;
        private string[] m_ss = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionCollectionEditor"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public ActionCollectionEditor(Type type)
			: base(type)
		{
		}

        /// <exclude/>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // The value is the same collection object the editor changes in place, so a text
            // snapshot is the only way to undo edits.
            m_coll = value as ActionCollection;
            if (m_coll != null)
            {
                m_ss = new string[m_coll.Count];
                for (int i = 0; i < m_ss.Length; i++)
                {
                    m_ss[i] = m_coll[i].ToString();
                }
            }

            // canDeserialize is false only while base.EditValue runs and is set back to true once
            // it returns.
            Interaction item = context.Instance as Interaction;
            if (item != null)
            {
                item.canDeserialize = false;
            }
            
            object retValue = base.EditValue(context, provider, value);

            if (item != null)
            {
                item.canDeserialize = true;
            }

			return retValue;
		}

        /// <exclude/>
        protected override void OnCancelButtonClick(object sender, System.EventArgs e)
        {
            // Each action gets back the text stored at the same index, so the restore follows the
            // order from the snapshot.
            if (m_coll != null && m_ss != null)
            {
                for (int i = 0; i < m_ss.Length; i++)
                {
                    m_coll[i].FromString(m_ss[i]);
                }
            }

			// Clearing the snapshot means a later cancel without a new EditValue call restores
			// nothing.
			m_ss = null;
        }
	}
}

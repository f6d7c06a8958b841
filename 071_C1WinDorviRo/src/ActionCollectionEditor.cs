using System;
using System.ComponentModel;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Represents the collection editor for the <see cref="ActionCollection"/> class.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class ActionCollectionEditor : C1.Win.DorviRoBase.c1PreorderedReadOnlyCollectionEditor
    {
        private ActionCollection m_coll;
        private string[] m_ss;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionCollectionEditor"/> class using the 
        /// specified collection type.
        /// </summary>
        public ActionCollectionEditor(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Edits the value of the specified object using the specified service provider and context.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            m_coll = value as ActionCollection;
            if (m_coll != null)
            {
                // Snapshots each action as a string so Cancel can restore them in place.
                m_ss = new string[m_coll.Count];
                for (int i = 0; i < m_ss.Length; i++)
                    m_ss[i] = m_coll[i].ToString();
            }
            // Turns off deserialization on the owning Interaction while the dialog is open and
            // turns it back on afterwards.
            Interaction inter = context.Instance as Interaction;
            if (inter != null)
                inter.canDeserialize = false;
            object ret = base.EditValue(context, provider, value);
            if (inter != null)
                inter.canDeserialize = true;
            return ret;
        }

        /// <summary>
        /// Occurs when the Cancel button is clicked.
        /// </summary>
        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            if (m_coll != null && m_ss != null)
            {
                // Restores by index, assuming the collection still has at least the saved count;
                // the preordered read-only base is relied on for this.
                for (int i = 0; i < m_ss.Length; i++)
                    m_coll[i].ParseSettings(m_ss[i]);
            }
            // Cleared so a second Cancel or a later edit does not reapply stale strings.
            m_ss = null;
        }
    }
}

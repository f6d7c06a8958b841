/*
 * Binds two property editors to their drop-down controls: the report location editor opens a
 * resizable drop-down, and the credential editor keeps the base's fixed size.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.BeldaTor.Rest;

namespace C1.Win.BeldaTor.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SSRSReportLocationEditor : DropDownEditorBase
    {
        /// <summary>
        /// The base creates this type with Activator, so it needs a public parameterless
        /// constructor and must derive from DropDownEditorControlBase.
        /// </summary>
        protected override Type GetControlType()
        {
            return typeof(SSRSReportLocationEditorControl);
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NetworkCredentialEditor : DropDownEditorBase
    {
        protected override Type GetControlType()
        {
            return typeof(NetworkCredentialEditorControl);
        }
    }
}

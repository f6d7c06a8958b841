using System.Windows.Forms;

namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// Base type for all print document dialogs forms.
	/// </summary>
	public class C1BaseDialogForm : Form
	{
		C1BaseDialog m_OwnerDialog = null;
		
		/// <summary>
		/// Creates a new instance of C1BaseDialogFotm class.
		/// </summary>
		public C1BaseDialogForm()
		{
		}

		/// <summary>
		/// C1BaseDialog that owns this form. 
		/// </summary>
		public C1BaseDialog OwnerDialog
		{
			get
			{
				return m_OwnerDialog;
			}
			set
			{
				m_OwnerDialog = value;
			}
		}

		/// <summary>
		/// Names of options that can be set by user.
		/// </summary>
		public C1.Util.UIStrings UIStrings
		{
			get
			{
				if (OwnerDialog == null)
					return null;
		
				return OwnerDialog.UIStrings;
			}
		}
	}
}

using System.ComponentModel;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Win.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Summary description for ContactMappingControl.
	/// </summary>
	internal class ContactMappingControl : BaseObjectMappingControl<Contact>
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// DataForm uses this control twice, once for ContactStorage and once for OwnerStorage,
		/// since both hold Contact items.
		/// </summary>
		public ContactMappingControl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only a disposing call releases components; the base call runs on both paths.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}

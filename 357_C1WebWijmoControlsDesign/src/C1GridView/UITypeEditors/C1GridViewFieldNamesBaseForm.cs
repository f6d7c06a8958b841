// Written from its callers (C1GridViewFieldNamesForm and C1GridViewStringListForm): the grid's list editors'
// base dialog, which holds the string values being edited. A form starts with the values it was given and
// replaces them through SetEditValues when its OK button is clicked; the caller reads EditValues afterwards.
using System.Windows.Forms;

namespace C1.Web.Wijmo.Controls.Design.C1GridView.UITypeEditors
{
	internal class C1GridViewFieldNamesBaseForm : Form
	{
		private string[] _editValues;

		public C1GridViewFieldNamesBaseForm()
			: this(null)
		{
		}

		public C1GridViewFieldNamesBaseForm(string[] editValues)
		{
			_editValues = editValues ?? new string[0];
		}

		/// <summary>
		/// The values being edited: those given to the constructor until the dialog's OK sets new ones.
		/// </summary>
		public string[] EditValues
		{
			get { return _editValues; }
		}

		protected void SetEditValues(string[] editValues)
		{
			_editValues = editValues;
		}
	}
}

using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1ComboBox
{
	/// <summary>
	/// A simple web control that is to be the container of C1ComboBox item template.
	/// </summary>
	internal class C1ComboBoxTemplateContainer : WebControl
	{
		/// <summary>
		/// Set by whoever creates the container; nothing here checks it for null.
		/// </summary>
		private C1ComboBox _parentComboBox;

		/// <summary>
		/// Gets or sets the parent combobox of current template container.
		/// </summary>
		public C1ComboBox ParentComboBox
		{
			get { return _parentComboBox; }
			set { _parentComboBox = value; }
		}
	}
}

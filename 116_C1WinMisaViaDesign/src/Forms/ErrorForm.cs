// Written from its callers (501_C1WinMisaVia/src/Design/BaseDesigner.cs, ShowErrorMessage): the designers' error dialog
// for a value the property grid, a floatie form or a smart tag refused. It stood in no part.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>A modal dialog that names the component and tells what was wrong with the value given.</summary>
	internal class ErrorForm : Form
	{
		private readonly Label _message;

		/// <summary>A value that is no valid value of its type.</summary>
		public ErrorForm(string componentName, string value, Type type, string extraMessage)
			: this(componentName, Compose(string.Format("'{0}' is not a valid value for {1}.", value, type == null ? "" : type.Name), extraMessage))
		{
		}

		/// <summary>A value that the named property refused.</summary>
		public ErrorForm(string componentName, string value, string propertyName, string extraMessage)
			: this(componentName, Compose(string.Format("Property value '{0}' is not valid for '{1}'.", value, propertyName), extraMessage))
		{
		}

		/// <summary>An error told in a message.</summary>
		public ErrorForm(string componentName, string message)
		{
			Text = componentName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 120);
			_message = new Label();
			_message.SetBounds(12, 12, 336, 66);
			_message.Text = message;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(272, 86, 76, 24);
			Controls.Add(_message);
			Controls.Add(ok);
			AcceptButton = CancelButton = ok;
		}

		/// <summary>The text the dialog shows.</summary>
		internal string Message
		{
			get { return _message.Text; }
		}

		private static string Compose(string message, string extraMessage)
		{
			return string.IsNullOrEmpty(extraMessage) ? message : message + Environment.NewLine + extraMessage;
		}
	}
}

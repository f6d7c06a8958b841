/*
 * Builds a modal form at run time with one row per report parameter: a name label and the input
 * control made by that parameter's CreateControl. Each control is stored back into its parameter,
 * so the parameter's Value reads what the user entered. OK and Cancel buttons go below the rows,
 * and the client height is sized to fit them.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.TalleRen
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ReportParameterDialog : Form
	{
		protected Button btnOK;
		protected Button btnCancel;
		const int DLG_WIDTH = 400;
		const int DLG_SPACING = 8;

		ArrayList _parms;

		internal ReportParameterDialog(ArrayList parms)
		{
			_parms = parms;

			CreateDialog();
		}

		void CreateDialog()
		{
			this.SuspendLayout();
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = "ReportParameterDialog";
			StartPosition = FormStartPosition.CenterParent;
			Text = C1.FenleVel.Localization.Strings.TalleRen.ReportParametersDialog.Text;
			int rach = DLG_SPACING;
			int cx1 = 152;
			// Input width is 400 - 152 - 24 = 224 px, which leaves a gap at the left, one between
			// label and input, and one at the right.
			int cx2 = DLG_WIDTH - cx1 - (DLG_SPACING * 3);
			Size labelSize = new Size(cx1, 16);
			Size inputSize = new Size(cx2, 20);
			for (int i = 0; i < _parms.Count; i++)
			{
				// Add prompt label.
				ReportParameter parm = (ReportParameter)_parms[i];
				Label label = new Label();
				label.Location = new Point(DLG_SPACING, rach);
				label.Name = "label" + parm.Name;
				label.Size = labelSize;
				label.Text = parm.Name;
				Controls.Add(label);

				// Add control and save in the parm.
				Control ctl = parm.CreateControl();
				ctl.Location = new Point(label.Right + DLG_SPACING, rach - 2);
				ctl.Name = parm.Name;
				ctl.Size = inputSize;
				Controls.Add(ctl);
				// With Ctl set, ReportParameter.Value and UpdateValueFromControl read the entry
				// from this control rather than from the stored string.
				parm.Ctl = ctl;

				// Increment location.
				rach += (ctl.Height + (DLG_SPACING / 2));
			}
			rach += DLG_SPACING;

			// Add Ok/Cancel buttons horizontally.
			btnOK = new Button();
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(DLG_SPACING, rach);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(96, 24);
			btnOK.Text = C1.FenleVel.Localization.Strings.TalleRen.ReportParametersDialog.OkText;
			Controls.Add(btnOK);

			btnCancel = new Button();
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(btnOK.Right + DLG_SPACING, rach);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(96, 24);
			btnCancel.Text = C1.FenleVel.Localization.Strings.TalleRen.ReportParametersDialog.CancelText;
			Controls.Add(btnCancel);

			AcceptButton = btnOK;
			CancelButton = btnCancel;
			// Example with two parameters whose controls are 20 px high: rach = 8 + 24 + 24 + 8 =
			// 64, so the client height is 64 + 24 + 8 = 96.
			ClientSize = new Size(DLG_WIDTH, rach + btnOK.Height + DLG_SPACING);
			this.ResumeLayout(false);
		}

		void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Name = "ReportParameterDialog";
			this.ShowInTaskbar = false;
		}

		internal ReportParameterCollection Parameters
		{
			get
			{
				// The wrapper shares the same ArrayList, so it sees the parameters with their Ctl
				// already assigned.
				return new ReportParameterCollection(_parms);
			}
		}
	}
}

/*
 * Lets the user pick or type the full name of a RibbonControlHost subclass and, on OK, resolves it
 * into a type, its parameterless constructor and, unless only the type is wanted, a component
 * created through the designer host. The constructor fills the combo box with candidates found in
 * the loaded assemblies. The closing handler validates the typed name and keeps the dialog open on
 * any failure. The caller reads Result, ResultType and ConstructorInfo after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
	internal class ControlHostForm : Form
	{
		private IDesignerHost _designerHost;
		private RibbonControlHost _result;
		private Type _resultType;
		private ConstructorInfo _ci;
		private bool _getTypeOnly;

		private IContainer components;
		private Label label1;
		private ComboBox classesComboBox;
		private Button btnOK;
		private Button btnCancel;

		public ControlHostForm()
		{
			InitializeComponent();

			label1.Text = DesignStrings.MiscStrings.ClassNameOfControlHost;
			btnOK.Text = DesignStrings.MiscStrings.Ok;
			btnCancel.Text = DesignStrings.MiscStrings.Cancel;
			this.Text = DesignStrings.MiscStrings.AddingControlHost;
		}

		/// <summary>
		/// Scans every assembly loaded in the current application domain and lists each
		/// RibbonControlHost subclass that has a public parameterless constructor, by its full
		/// name.
		/// </summary>
		internal ControlHostForm(IDesignerHost designerHost, bool getTypeOnly)
			: this()
		{
			_designerHost = designerHost;
			_getTypeOnly = getTypeOnly;
			this.Font = SystemFonts.MessageBoxFont;
			ComboBox.ObjectCollection cbItems = classesComboBox.Items;
			Assembly[] loadedAssemblies = System.Threading.Thread.GetDomain().GetAssemblies();
			for (int i = 0; i < loadedAssemblies.Length; ++i)
			{
				// An assembly whose types cannot be loaded is skipped, so one failing assembly
				// does not stop the scan.
				try
				{
					Type[] types = loadedAssemblies[i].GetTypes();
					foreach (Type t in types)
					{
						if (t.IsSubclassOf(typeof(RibbonControlHost))) {
							ConstructorInfo ci = t.GetConstructor(Type.EmptyTypes);
							String name = t.ToString();
							// Checking Contains keeps a type name that appears in several
							// assemblies from being listed twice.
							if (ci != null && !cbItems.Contains(name))
							{
								cbItems.Add(name);
							}
						}
					}
				}
				catch {}
			}
		}

		internal RibbonControlHost Result
		{ get { return _result; }}

		internal Type ResultType
		{ get { return _resultType; }}

		internal ConstructorInfo ConstructorInfo
		{ get { return _ci; }}

		/// <summary>
		/// Runs only for an OK close, and checks in order: non-empty name, a namespace dot, an
		/// available resolution service, a found type, derivation, then a parameterless
		/// constructor; the first failure warns and cancels the close.
		/// </summary>
		private void ControlHostForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.DialogResult == DialogResult.OK)
			{
				string typeName = classesComboBox.Text;
				if (typeName.Length == 0)
				{
					Msg(e, DesignStrings.MiscStrings.ClassNameCantBeEmpty);
				}
				else if (typeName.IndexOf('.') < 0)
				{
					Msg(e, DesignStrings.MiscStrings.ClassNameMustIncludeNamespace);
				}
				else
				{
					// ITypeResolutionService позволяет понять как по имени класса получить требуемый нам тип
					ITypeResolutionService trs = (ITypeResolutionService)
						_designerHost.GetService(typeof(ITypeResolutionService));
					if (trs == null)
					{
						Msg(e, DesignStrings.MiscStrings.TypeResolutionNotAvailable);
					}
					else
					{
						// An exact-case lookup comes first; a case-insensitive one is tried only
						// if it finds nothing.
						_resultType = trs.GetType(typeName, false, false);
						if (_resultType == null)
						{
							_resultType = trs.GetType(typeName, false, true);
						}
						if (_resultType == null)
						{
							Msg(e, String.Format(DesignStrings.MiscStrings.TypeNotFound, typeName));
						}
						else if (!_resultType.IsSubclassOf(typeof(RibbonControlHost)))
						{
							Msg(e, DesignStrings.MiscStrings.TypeDoesntDeriveFromControlHost);
						}
						else
						{
							_ci = _resultType.GetConstructor(Type.EmptyTypes);
							if (_ci == null)
							{
								Msg(e, DesignStrings.MiscStrings.NoCtorWithoutParameters);
							}
							else if (!_getTypeOnly)
							{
								try
								{
									_result = (RibbonControlHost)_designerHost.CreateComponent(_resultType);
								} catch {}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Setting e.Cancel keeps the dialog open so the user can correct the name.
		/// </summary>
		private void Msg(System.Windows.Forms.FormClosingEventArgs e, string text)
		{
			MessageBox.Show(text, DesignStrings.MiscStrings.AddingControlHost, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			e.Cancel = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.classesComboBox = new ComboBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(10, 13);
			this.label1.Name = "label1";
			this.label1.Size = new Size(254, 13);
			this.label1.TabIndex = 0;
			// 
			// classesComboBox
			// 
			this.classesComboBox.FormattingEnabled = true;
			this.classesComboBox.Location = new Point(12, 38);
			this.classesComboBox.Name = "classesComboBox";
			this.classesComboBox.Size = new Size(333, 21);
			this.classesComboBox.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(189, 76);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(270, 76);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ControlHostForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(357, 111);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.classesComboBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ControlHostForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormClosing += new FormClosingEventHandler(this.ControlHostForm_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

/*
 * Provides a designer dialog in which the user picks or types the full name of an InputControlHost
 * subclass, and then creates a component of that type through the designer host. The constructor
 * fills the combo box with the names of loaded types that derive from InputControlHost and have a
 * public parameterless constructor. When the dialog closes with OK, HandleFormClosing checks the
 * typed name step by step. On the first failed check it shows a message and keeps the dialog open;
 * if every check passes it creates the component. Afterwards GetCreatedHost hands that component
 * back to the caller.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.GaldaZoPanel.Design
{
    internal class AddControlHostForm : Form
    {
        /// <summary>
        /// Set only by the internal constructor; the closing checks read the type resolution
        /// service from it and create the component with it.
        /// </summary>
        private IDesignerHost designerHost;
        /// <summary>
        /// Remains null unless OK passes every check and CreateComponent does not throw.
        /// </summary>
        private InputControlHost createdHost;

        public AddControlHostForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the controls exist before their texts
        /// are replaced with localized strings.
        /// </summary>
        internal AddControlHostForm(IDesignerHost host) : this()
        {
            this.designerHost = host;
            this.Font = SystemFonts.MessageBoxFont;

            this.classNameLabel.Text = C1.Win.GaldaZoPanel.Localization.Strings.ControlHostForm.ClassName;
            this.okButton.Text = C1.Win.GaldaZoPanel.Localization.Strings.ControlHostForm.OK;
            this.cancelButton.Text = C1.Win.GaldaZoPanel.Localization.Strings.ControlHostForm.Cancel;
            this.Text = C1.Win.GaldaZoPanel.Localization.Strings.ControlHostForm.AddingInputControlHost;

            ComboBox.ObjectCollection casses = this.classesComboBox.Items;
            // Scans every assembly loaded in the current application domain.
            Assembly[] asemblies = System.Threading.Thread.GetDomain().GetAssemblies();
            for (int i = 0; i < asemblies.Length; ++i)
            {
                try
                {
                    // GetTypes can throw for an assembly whose types cannot all be loaded; the
                    // catch below skips that assembly and the loop goes on with the next one.
                    foreach (Type t in asemblies[i].GetTypes())
                    {
                        if (t.IsSubclassOf(typeof(InputControlHost)))
                        {
                            // GetConstructor with an empty type array looks only for a public
                            // instance constructor taking no arguments; types without one are not
                            // listed.
                            ConstructorInfo ci = t.GetConstructor(new Type[0]);
                            string s = t.ToString();

                            // The name is the full type name, such as "Namespace.Class", and the
                            // Contains check lists it once even when several assemblies define a
                            // type with that name.
                            if ((ci != null) && (!casses.Contains(s)))
                                casses.Add(s);
                        }
                    }
                }
                catch { } // just ignore it
            }
        }

        /// <summary>
        /// Returns null if the dialog was cancelled or if creating the component failed.
        /// </summary>
        internal InputControlHost GetCreatedHost()
        {
            return this.createdHost;
        }

        /// <summary>
        /// Runs only for OK. Each failed check calls CancelWithMessage, which sets e.Cancel so the
        /// user can correct the name without reopening the dialog.
        /// </summary>
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                string s = this.classesComboBox.Text;

                if (s.Length == 0)
                {
                    this.CancelWithMessage(e, C1.Win.GaldaZoPanel.Localization.Strings.Misc.ClassNameIsEmpty);
                    return;
                }
                // A name without a namespace, such as "MyHost", is rejected, while "MyApp.MyHost"
                // passes this check.
                if (s.IndexOf('.') < 0)
                {
                    this.CancelWithMessage(e, C1.Win.GaldaZoPanel.Localization.Strings.Misc.ClassNameMustIncludeNamespace);
                    return;
                }

                ITypeResolutionService tr = (ITypeResolutionService)this.designerHost.GetService(typeof(ITypeResolutionService));
                if (tr == null)
                {
                    this.CancelWithMessage(e, C1.Win.GaldaZoPanel.Localization.Strings.Misc.TypeResolutionServiceNotAvailable);
                    return;
                }

                // Tries an exact-case lookup first and then, only if that finds nothing, a
                // case-insensitive one (the third argument).
                Type tp = tr.GetType(s, false, false);
                if (tp == null)
                {
                    tp = tr.GetType(s, false, true);
                }
                if (tp == null)
                {
                    this.CancelWithMessage(e, C1.Win.GaldaZoPanel.Localization.Strings.Misc.TypeNotFound + s);
                    return;
                }

                // Checked again because the user can type any type name, not only one from the
                // list.
                if (!tp.IsSubclassOf(typeof(InputControlHost)))
                {
                    this.CancelWithMessage(e, C1.Win.GaldaZoPanel.Localization.Strings.Misc.NotDerivedFromControlHost);
                    return;
                }

                if (tp.GetConstructor(new Type[0]) == null)
                {
                    this.CancelWithMessage(e, C1.Win.GaldaZoPanel.Localization.Strings.Misc.NoPublicConstructor);
                    return;
                }

                // If CreateComponent throws, the exception is swallowed and the dialog still
                // closes with OK, leaving createdHost null.
                try
                {
                    this.createdHost = (InputControlHost)this.designerHost.CreateComponent(tp);
                }
                catch { } // just ignore it

            }
        }

        private void CancelWithMessage(FormClosingEventArgs e, string message)
        {
            MessageBox.Show(message, C1.Win.GaldaZoPanel.Localization.Strings.Misc.AddingInputControlHost, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The OK and Cancel buttons carry DialogResult values, so clicking either closes the form,
        /// and AcceptButton and CancelButton map Enter and Esc to them; HandleFormClosing is
        /// attached at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.classNameLabel = new System.Windows.Forms.Label();
            this.classesComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.classNameLabel.AutoSize = true;
            this.classNameLabel.Location = new System.Drawing.Point(10, 13);
            this.classNameLabel.Name = "label1";
            this.classNameLabel.Size = new System.Drawing.Size(254, 13);
            this.classNameLabel.TabIndex = 0;
            this.classNameLabel.Text = "The class name of an InputControlHost to be added:";
            this.classesComboBox.FormattingEnabled = true;
            this.classesComboBox.Location = new System.Drawing.Point(12, 38);
            this.classesComboBox.Name = "classesComboBox";
            this.classesComboBox.Size = new System.Drawing.Size(333, 21);
            this.classesComboBox.TabIndex = 1;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(171, 73);
            this.okButton.Name = "btnOK";
            this.okButton.Size = new System.Drawing.Size(84, 26);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(261, 73);
            this.cancelButton.Name = "btnCancel";
            this.cancelButton.Size = new System.Drawing.Size(84, 26);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(357, 111);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.classesComboBox);
            this.Controls.Add(this.classNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlHostForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Adding InputControlHost";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // Fields
        private IContainer components;
        private Label classNameLabel;
        private ComboBox classesComboBox;
        private Button okButton;
        private Button cancelButton;
    }
}

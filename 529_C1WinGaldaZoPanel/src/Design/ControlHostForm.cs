/*
 * Shows a dialog where the user picks or types the full name of an InputControlHost subclass, then
 * creates that component through the designer host. The constructor fills the combo box from every
 * assembly loaded in the current app domain and from the assembly of the designed root type. It
 * lists each subclass that has a public parameterless constructor once. When the dialog closes
 * with OK, the closing handler checks and resolves the typed name, and any failed check shows a
 * message and cancels the close. Callers read Result after the dialog ends; it stays null unless
 * creation succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel.Design
{
    partial class ControlHostForm : Form
    {
        /// <summary>
        /// Designer host used to resolve the root type, get services and create the chosen
        /// component.
        /// </summary>
        private IDesignerHost _designerHost;
        private InputControlHost _result;

        public ControlHostForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the parameterless constructor first so the controls exist before their texts are
        /// replaced with localized strings.
        /// </summary>
        internal ControlHostForm(IDesignerHost designerHost)
            : this()
        {
            this._designerHost = designerHost;

            Font = SystemFonts.MessageBoxFont;
            label1.Text = DesignStrings.ControlHostForm.ClassName;
            btnOK.Text = DesignStrings.ControlHostForm.OK;
            btnCancel.Text = DesignStrings.ControlHostForm.Cancel;
            Text = DesignStrings.ControlHostForm.AddingInputControlHost;

            ComboBox.ObjectCollection items = this.classesComboBox.Items;

            // Type.GetType gives null when the root class name can't be resolved, and the
            // null-conditional then leaves asmx null.
            Assembly asmx = Type.GetType(_designerHost.RootComponentClassName)?.Assembly;

            List<Assembly> toScan = new List<Assembly>(Thread.GetDomain().GetAssemblies());
            // Adds the root type's assembly only when it is not already loaded, so it isn't
            // scanned twice.
            if (asmx != null && toScan.IndexOf(asmx) == -1)
            {
                toScan.Add(asmx);
            }

            for (int a = 0; a < toScan.Count; a++)
            {
                try
                {
                    // If GetTypes throws for an assembly, the catch below skips that whole
                    // assembly and the scan goes on with the next.
                    foreach (Type type in toScan[a].GetTypes())
                    {
                        if (type.IsSubclassOf(typeof(InputControlHost)))
                        {   // the obj must be concrete
                            ConstructorInfo cinfo = type.GetConstructor(new Type[] { });
                            string typeName = type.ToString();

                            // Contains keeps each full type name once even if it shows up in more
                            // than one scanned assembly.
                            bool toAdd = cinfo != null
                                && !items.Contains(typeName);
                            if (toAdd)
                            {
                                items.Add(typeName);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Some assemblies cannot be scanned
                }
            }
        }

        /// <summary>
        /// Null when the dialog was cancelled or component creation threw.
        /// </summary>
        internal InputControlHost Result
        {
            get { return _result; }
        }

        private void ControlHostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel closes without any checks.
            if (DialogResult == DialogResult.OK)
            {
                string className = classesComboBox.Text;

                if (className.Length == 0)
                {
                    Msg(e, DesignStrings.Misc.ClassNameIsEmpty);
                    return;
                }

                // A name without a dot is refused: "MyHost" fails, while "Sample.MyHost" goes on
                // to the resolver.
                if (className.IndexOf('.') < 0)
                {
                    Msg(e, DesignStrings.Misc.ClassNameMustIncludeNamespace);
                    return;
                }

                ITypeResolutionService resolver = (ITypeResolutionService)_designerHost.GetService(typeof(ITypeResolutionService));
                if (resolver == null)
                {
                    Msg(e, DesignStrings.Misc.TypeResolutionServiceNotAvailable);
                    return;
                }

                // Tries an exact-case lookup first and only then a case-insensitive one; neither
                // throws on a miss.
                Type type = resolver.GetType(className, false, false);
                if (type == null)
                {
                    type = resolver.GetType(className, false, true);
                }

                if (type == null)
                {
                    Msg(e, DesignStrings.Misc.TypeNotFound + className);
                    return;
                }

                if (!type.IsSubclassOf(typeof(InputControlHost)))
                {
                    Msg(e, DesignStrings.Misc.NotDerivedFromControlHost);
                    return;
                }

                // Applies the same public parameterless constructor rule as the list filter to a
                // typed name.
                if (type.GetConstructor(new Type[] { }) == null)
                {
                    Msg(e, DesignStrings.Misc.NoPublicConstructor);
                    return;
                }

                // create the component using the designer
                InputControlHost result;
                try
                {
                    // CreateComponent adds the new component to the designer's container; if it
                    // throws, _result stays null and the dialog still closes.
                    result = (InputControlHost)_designerHost.CreateComponent(type);
                    this._result = result;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Cancelling the close keeps the dialog open so the user can fix the name.
        /// </summary>
        private void Msg(FormClosingEventArgs e, string text)
        {
            MessageBox.Show(text, DesignStrings.Misc.AddingInputControlHost,
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            e.Cancel = true;
        }
    }
}

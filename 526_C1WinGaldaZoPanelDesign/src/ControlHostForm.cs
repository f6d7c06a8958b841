/*
 * Lets the user pick or type the full class name of an InputControlHost subclass, then creates
 * that class through the designer host. The constructor lists each loaded subclass that has a
 * public parameterless constructor. On an OK close, the FormClosing handler checks the name,
 * resolves it through ITypeResolutionService and creates the component; any failed check shows a
 * warning and keeps the form open. The caller reads the new instance from Result.
 */
using C1.Win.GaldaZoPanel.Localization;
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel.Design
{
    partial class ControlHostForm : Form
    {
        #region ctor

        public ControlHostForm()
        {
            InitializeComponent();
        }

        internal ControlHostForm(IDesignerHost designerHost)
            : this()
        {
            _designerHost = designerHost;
            Font = SystemFonts.MessageBoxFont;
            label1.Text = Strings.ControlHostForm.ClassName;
            btnOK.Text = Strings.ControlHostForm.OK;
            btnCancel.Text = Strings.ControlHostForm.Cancel;
            Text = Strings.ControlHostForm.AddingInputControlHost;

            ComboBox.ObjectCollection items = classesComboBox.Items;
            // When GetTypes throws for an assembly, only that assembly is skipped, because the try
            // sits inside the loop.
            Assembly[] assemblies = Thread.GetDomain().GetAssemblies();
            for (int i = 0; i < assemblies.Length; ++i)
                try
                {
                    foreach (Type type in assemblies[i].GetTypes())
                    {
                        if (type.IsSubclassOf(typeof(InputControlHost)))
                        {
                            // An empty type array asks for a public instance constructor with no
                            // parameters, the same rule that is checked again before creation.
                            ConstructorInfo ci = type.GetConstructor(new Type[0]);
                            string tn = type.ToString();
                            if (ci != null && !items.Contains(tn))
                                items.Add(tn);
                        }
                    }
                }
                catch {};
        }
        #endregion

        #region internals

        /// <summary>
        /// Null until an OK close creates the component, and still null if CreateComponent throws.
        /// </summary>
        internal InputControlHost Result
        {
            get { return _result; }
        }

        #endregion

        #region privates

        private IDesignerHost _designerHost;
        private InputControlHost _result;

        /// <summary>
        /// Checks run only when DialogResult is OK, which btnOK or the Enter key sets; Cancel and
        /// the close box skip them.
        /// </summary>
        private void ControlHostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                string className = classesComboBox.Text;
                if (className.Length == 0)
                {
                    Msg(e, Strings.Misc.ClassNameIsEmpty);
                    return;
                }
                // For example, 'MyHost' is rejected, while 'MyApp.MyHost' passes on to type
                // resolution.
                if (className.IndexOf('.') < 0)
                {
                    Msg(e, Strings.Misc.ClassNameMustIncludeNamespace);
                    return;
                }

                // find type

                ITypeResolutionService ts = (ITypeResolutionService)_designerHost.GetService(typeof(ITypeResolutionService));
                if (ts == null)
                {
                    Msg(e, Strings.Misc.TypeResolutionServiceNotAvailable);
                    return;
                }

                // Tries a case-sensitive match first, then retries ignoring case; neither call
                // throws when no type is found.
                Type type = ts.GetType(className, false, false);
                if (type == null)
                    type = ts.GetType(className, false, true);
                if (type == null)
                {
                    Msg(e, Strings.Misc.TypeNotFound + className);
                    return;
                }

                // IsSubclassOf is false for InputControlHost itself, so the base class is
                // rejected.
                if (!type.IsSubclassOf(typeof(InputControlHost)))
                {
                    Msg(e, Strings.Misc.NotDerivedFromControlHost);
                    return;
                }

                if (type.GetConstructor(new Type[0]) == null)
                {
                    Msg(e, Strings.Misc.NoPublicConstructor);
                    return;
                }

                try
                {
                    _result = (InputControlHost)_designerHost.CreateComponent(type);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Setting e.Cancel keeps the dialog open after the warning.
        /// </summary>
        private void Msg(FormClosingEventArgs e, string text)
        {
            MessageBox.Show(text, Strings.Misc.AddingInputControlHost, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            e.Cancel = true;
        }
        #endregion
    }
#pragma warning restore 1591 // restores warning CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'
#pragma warning restore 1573 // restores warning CS1573: Parameter 'Parameter' has no matching param tag in the XML comment for 'Parameter'
}

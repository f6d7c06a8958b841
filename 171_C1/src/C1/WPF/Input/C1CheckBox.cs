namespace C1.WPF.Input
{
    using System;
    using System.Windows;
    using System.ComponentModel;
    using C1.WPF.Core;
    using System.Windows.Controls;
    using System.Windows.Input;

    [C1.CodeGeneration.C1Control(SetDefaultStyleKey = false)]
    public class C1CheckBox : CheckBox, IDependencyObject
    {
        bool _isTemplateApplied;

        void C1CheckBox_TouchDown(object sender, TouchEventArgs e)
        {
            // Marking the press handled stops the routed TouchDown event from reaching ancestor
            // elements.
            e.Handled = true;
        }

        #region IDependencyObject

        /// <summary>
        /// Reference to a Site that implements ISite, IDesignerHost interfaces at design time. 
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Event that is raised when the control is disposed. 
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Disposes the control. 
        /// </summary>
        public void Dispose()
        {
            // Disposed is raised only when there are subscribers. Nothing else is released, and
            // the TouchDown handler stays attached.
            if (Disposed != null)
                Disposed(this, new EventArgs());
        }

        internal ThemeEx Theme { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckBox"/> class.
        /// </summary>
        public C1CheckBox()
        {
            // Assign the theme before InitializeModel runs, because that method reads
            // AccentBackground from it.
            this.Theme = ThemeEx.ApplicationTheme;
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1CheckBox), this);
            this.InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The flag is set only after the base template has been applied.
            _isTemplateApplied = true;
            this.InitializeUI();
        }

        private void InitializeModel()
        {
            // The accent colour is copied into Foreground once, at construction, so a later theme
            // change does not update it here.
            Foreground = this.Theme.AccentBackground;

            this.TouchDown += C1CheckBox_TouchDown;
        }

        private void InitializeUI()
        {
        }
    }
}

/*
 * A dialog for editing one expression. An expression editor docks at the top, a panel of
 * insertable items linked to that editor fills the middle, and OK, Cancel and Apply buttons sit in
 * a row at the bottom. Expression, DataSource and DataMember pass straight through to the inner
 * editor. OK and Cancel set DialogResult and close the dialog, while Apply only raises the Apply
 * event. Themes are applied lazily: ThemeChanged records the theme, and UpdateTheme applies it
 * either at once if the form is visible or later in OnShown.
 */
using C1.Util.Licensing;
using C1.Win.C1Themes.Shared;
using C1.Win.ExpressionEditor.Localization;
using C1.Win.ExpressionEditor.UI;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor
{
    ///<summary>
    /// Represents a dialog that allows a user to edit an expression.
    ///</summary>
    public class ExpressionEditorForm : Form, IC1ThemeControl
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionEditorForm"/> class.
        /// </summary>
        public ExpressionEditorForm()
            : this(true)
        {}

        /// <summary>
        /// Initializes the object with the runtime key for licensing.
        /// </summary>
        /// <param name="runtimeKey">
        /// Runtime key specific to this product.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ExpressionEditorForm(string runtimeKey)
            : this(false)
        {
            // Checks the runtime key against the C1ExpressionEditor type and the calling assembly.
            // The chained constructor received false, which makes the hosted panel skip its own
            // licence check.
            ProviderInfo.Validate(typeof(C1ExpressionEditor) , this, Assembly.GetCallingAssembly(), runtimeKey);
        }

        internal ExpressionEditorForm(bool validating)
        {
            // This must be assigned before InitializeComponent, because InitializeComponent passes
            // it to the constructors of the editor and the panel.
            _validating = validating;
            InitializeComponent();

            // Runs after InitializeComponent so that the controls it localizes already exist.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, "Forms.ExpressionEditorForm");
        }

        #endregion

        #region Methods
        #region Events
        #region Subscribed
        /// <summary>
        /// ShowDialog returns the DialogResult set here, so a caller can tell OK apart from Cancel
        /// or closing the window.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Leaves the dialog open, so Apply handlers can read Expression and the user can keep
        /// editing.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            OnApply();
        }
        #endregion
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a string value indicating the expression to be used in the editor.
        /// </summary>
        public string Expression
        {
            get { return c1ExpressionEditor1.Expression; }
            set { c1ExpressionEditor1.Expression = value; }
        }


        /// <summary>
        /// Gets or sets the datasource for the control.
        /// </summary>
        public object DataSource
        {
            get { return c1ExpressionEditor1.DataSource; }
            set { c1ExpressionEditor1.DataSource = value; }
        }

        /// <summary>
        /// Gets or sets the datamember.
        /// </summary>
        public string DataMember
        {
            get { return c1ExpressionEditor1.DataMember; }
            set { c1ExpressionEditor1.DataMember = value; }
        }

        /// <summary>
        /// Gets or sets value for showing the apply button.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowApplyButton
        {
            // Control.Visible reports whether the button is actually displayed. Before the form is
            // shown, the getter returns false even after it was set to true.
            get { return button3.Visible; }
            set { button3.Visible = value; }
        }

        /// <summary>
        /// Represents the location of where the dialog will be placed when it's showing.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal Point? OpenLocation
        {
            // Null keeps the default placement; otherwise OnShown positions the dialog around this
            // point.
            get;
            set;
        }        
        #endregion

        #region Events
        #region *** Event: Apply
        /// <summary>
        /// Occurs when Apply button is clicked
        /// </summary>
        public event EventHandler Apply;
        /// <summary>
        /// Raises the <see cref="Apply"/> event.
        /// </summary>
        protected void OnApply()
        {
            if (Apply != null)
            {
                Apply(this, EventArgs.Empty);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Resets this dialog.
        /// </summary>
        public void Reset()
        {
            // Puts the dialog back to a blank state so it can be reused. The Apply button is
            // visible again and the expression and data binding are cleared.
            Editor.ResetEngine();

            Text = "";
            ShowApplyButton = true;
            Expression = null;
            DataMember = null;
            DataSource = null;
        }
        #region IC1ThemeControl members
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme) 
        {
            // The setter raises _themeChanged only when the theme differs from the current one. A
            // hidden form therefore defers applying it until OnShown.
            Theme = theme;

            if (this.Visible)
                UpdateTheme();
        }
        #endregion
        #region Private Members

        internal C1ExpressionEditor Editor
        {
            get { return c1ExpressionEditor1; }
        }
        
        private void UpdateTheme()
        {
            // Skips all work when nothing has changed since the last time a theme was applied.
            if (!_themeChanged)
                return;

            C1ThemeProxy proxy = null;
            Color formBackColor = SystemColors.Control;
            if (Theme != null)
            {
                proxy = new C1ThemeProxy(Theme);
                // Uses the color only when the theme gives a solid brush for the button panel
                // background; anything else yields Transparent, and the line below then falls back
                // to SystemColors.Control.
                formBackColor = (ThemeBrushHelper.CreateThemeBrush(proxy, "C1ExpressionEditor\\C1ExpressionEditorPanelStyles\\ButtonPanel\\Background", null) as C1.Win.C1Themes.ThemeSolidBrush)?.Color ?? Color.Transparent;
                if (proxy.HasValue("BaseThemeProperties\\DefaultFont"))
                    Font = proxy.GetFont("BaseThemeProperties\\DefaultFont");
                else
                    ResetFont();
                this.BackColor = formBackColor != Color.Transparent ? formBackColor : SystemColors.Control;
                proxy.Theme.ApplyThemeToObject(panel1);
                proxy.Theme.ApplyThemeToObject(button1);
                proxy.Theme.ApplyThemeToObject(button2);
                proxy.Theme.ApplyThemeToObject(button3);
                proxy.Theme.ApplyThemeToObject(splitter1);
                proxy.Theme.ApplyThemeToObject(splitter2);
            }
            else
            {
                // With no theme, font, fore color and back color return to their ambient defaults.
                ResetControlTheme(this);
                ResetControlTheme(panel1);
                ResetControlTheme(button1);
                ResetControlTheme(button2);
                ResetControlTheme(button3);
                ResetControlTheme(splitter1);
                ResetControlTheme(splitter2);
            }
            // The hosted controls get the theme even when it is null. For null, the panel
            // refreshes its element after reloading its scroll bar theme.
            c1ExpressionEditor1.ThemeChanged(Theme);
            c1ExpressionEditorPanel1.ThemeChanged(Theme);

            // Cleared only after the hosted controls have been updated.
            _themeChanged = false;
        }

        private void ResetControlTheme(Control c)
        {
            c.ResetFont();
            c.ResetForeColor();
            c.ResetBackColor();
        }

        private object Theme
        {
            get { return _theme; }
            set
            {
                if (_theme != value)
                {
                    _theme = value;
                    _themeChanged = true;
                }
            }
        }

        #endregion
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (this.OpenLocation != null)
            {
                // Places the dialog up and to the left of OpenLocation, then clamps it to the
                // primary screen. Example: a 450x325 form opened at (100, 50) gives (100-150,
                // 50-81) = (-50, -31), which clamps to (0, 0). On a 1920-wide screen, X = 1900
                // gives 1750; since 1750+450 > 1920, X becomes 1470.
                var s = Screen.PrimaryScreen.Bounds.Size;
                var p = new Point(this.OpenLocation.Value.X - this.Width / 3, this.OpenLocation.Value.Y - this.Height / 4 );
                if (p.X < 0) p.X = 0;
                if (p.Y < 0) p.Y = 0;
                if (p.X + this.Width > s.Width)  p.X = s.Width - this.Width;
                if (p.Y + this.Height > s.Height) p.Y = s.Height - this.Height;
                Location = p;
            }
            // Keyboard input goes to the expression text first.
            Editor.Focus();
            // Applies a theme that arrived while the form was hidden.
            if (_themeChanged)
                UpdateTheme();
        }
        private bool _themeChanged;
        private object _theme;
        private bool _validating;

        #region Windows Form Designer generated code

        private IContainer components;
        private C1ExpressionEditor c1ExpressionEditor1;
        private Splitter splitter1;
        private Panel panel1;
        private Button button2;
        private Button button1;
        private Splitter splitter2;
        private C1ExpressionEditorPanel c1ExpressionEditorPanel1;
        private Button button3;

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Children are added in reverse because WinForms docks the last-added control first. From
        /// the top, this gives the editor, splitter1, the item panel, splitter2 and the button row.
        /// Setting ExpressionEditor on the panel hands it the editor's view model.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1ExpressionEditor1 = new C1ExpressionEditor(_validating);
            this.splitter1 = new Splitter();
            this.panel1 = new Panel();
            this.button3 = new Button();
            this.button2 = new Button();
            this.button1 = new Button();
            this.splitter2 = new Splitter();
            this.c1ExpressionEditorPanel1 = new C1ExpressionEditorPanel(_validating);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1ExpressionEditor1
            // 
            this.c1ExpressionEditor1.DataSource = null;
            this.c1ExpressionEditor1.Dock = DockStyle.Top;
            this.c1ExpressionEditor1.Location = new Point(0, 0);
            this.c1ExpressionEditor1.Name = "c1ExpressionEditor1";
            this.c1ExpressionEditor1.Size = new Size(420, 60);
            this.c1ExpressionEditor1.TabIndex = 0;
            this.c1ExpressionEditor1.Text = "c1ExpressionEditor1";
            // 
            // splitter1
            // 
            this.splitter1.Dock = DockStyle.Top;
            this.splitter1.Location = new Point(0, 60);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(420, 3);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 250);
            this.panel1.MinimumSize = new Size(0, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(436, 36);
            this.panel1.TabIndex = 2;
            this.panel1.TabStop = false;
            // 
            // button3
            // 
            this.button3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button3.FlatStyle = FlatStyle.Flat;
            this.button3.Location = new Point(196, 9);
            this.button3.Name = "button3";
            this.button3.Size = new Size(75, 23);
            this.button3.TabIndex = 2;
            this.button3.Text = DesignStrings.Apply;
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Location = new Point(358, 9);
            this.button2.Name = "button2";
            this.button2.Size = new Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = DesignStrings.Cancel;
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(277, 9);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = DesignStrings.OK;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // splitter2
            // 
            this.splitter2.Dock = DockStyle.Bottom;
            this.splitter2.Enabled = false;
            this.splitter2.Location = new Point(0, 247);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new Size(420, 3);
            this.splitter2.TabIndex = 3;
            this.splitter2.TabStop = false;
            // 
            // c1ExpressionEditorPanel1
            // 
            this.c1ExpressionEditorPanel1.Dock = DockStyle.Fill;
            this.c1ExpressionEditorPanel1.ExpressionEditor = this.c1ExpressionEditor1;
            this.c1ExpressionEditorPanel1.Location = new Point(0, 63);
            this.c1ExpressionEditorPanel1.Name = "c1ExpressionEditorPanel1";
            this.c1ExpressionEditorPanel1.Size = new Size(420, 184);
            this.c1ExpressionEditorPanel1.TabIndex = 4;
            this.c1ExpressionEditorPanel1.Text = "c1ExpressionEditorPanel1";
            // 
            // ExpressionEditorForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(420, 286);
            this.Controls.Add(this.c1ExpressionEditorPanel1);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.c1ExpressionEditor1);
            this.MinimumSize = new Size(450, 325);
            this.Name = "ExpressionEditorForm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * A labelled style property editor that pairs a text box with a unit editor and a state icon.
 * Every text change is committed at once. Unit editor changes refresh from the editor, and state
 * icon changes revert to the original. In URL mode, the text box shows the plain URL. The CSS form
 * is only produced or parsed at the TextPropertyValue boundary, while PropertyValue reads and
 * writes the raw text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Util;

namespace C1.Win.NormeRel.Internal
{
   [ToolboxItem(true)]
   internal partial class TextBoxStylePropertyControl : NumericEditorBase
   {
      public TextBoxStylePropertyControl() : base()
      {
         // This only seeds the field; _panelTop is not touched until DisplayPropertyName is set.
         _displayPropertyName = true;
         InitializeComponent();
         InitializeStylePropertyEditorControl();
         // This runs last because it needs _panelRight and GetIsEditable. It hides the unit editor
         // when the value is not editable as a number.
         RefreshGUI();
      }

      public override string Caption
      {
         get { return _labelPropertyName.Text; }
         set { _labelPropertyName.Text = value; }
      }

      public bool DisplayPropertyName
      {
         get { return _displayPropertyName; }
         set 
         { 
            _displayPropertyName = value;
            _panelTop.Visible = _displayPropertyName;
         }
      }

      public TextBox TextBox
      {
         get { return _textBoxPropertyValue; }
      }

      public override bool CanBeNumeric
      {
         get { return _canBeNumeric; }
         // RefreshGUI shows or hides the unit editor panel to match the new setting.
         set { _canBeNumeric = value; RefreshGUI(); }
      }

      public bool IsURL
      {
         get { return _isURL; }
         set { _isURL = value; }
      }

      public override object PropertyValue
      {
         get
         {
            // URL mode bypasses the base value and returns the unconverted text box contents.
            if (_isURL)
            {
               return _textBoxPropertyValue.Text;
            }
            else
            {
               return (string)base.PropertyValue;
            }
         }
         set
         {
            // A false result from CheckReadOnly means the write is dropped silently.
            if (!CheckReadOnly())
            {
               return;
            }
            
            if (_isURL)
            {
               _textBoxPropertyValue.Text = value == null ? "" : (value as String);
               // The text box was changed directly, so the state icon must be resynchronised by
               // hand.
               UpdateState();
            }
            else
            {
               base.PropertyValue = value;
            }
         }
      }

      public override string TextPropertyValue
      {
         get
         {
            string textInTextBox = _textBoxPropertyValue.Text;
            // Empty text is returned unchanged, even in URL mode, so no empty CSS URL is produced.
            if (_isURL && (!string.IsNullOrEmpty(textInTextBox)))
            {
               return ValuesConverter.UrlToCssUrl(textInTextBox);
            }
            else
            {
               return textInTextBox;
            }
         }
         set
         {
            // The same check gates writes here as in PropertyValue: only a true result allows the
            // text box to change.
            if (CheckReadOnly())
            {
               if (_isURL && (!string.IsNullOrEmpty(value)))
               {
                  _textBoxPropertyValue.Text =
                     ValuesConverter.UrlFromCssUrl(value);
               }
               else
               {
                  // A null value becomes an empty text box.
                  _textBoxPropertyValue.Text = value ?? "";
               }
               UpdateState();
            }
         }
      }

      protected override ValueStateHost StateBox
      {
         get { return _inheritedStylePropertyStateBox; }
      }

      protected override UnitEditor NumericUnitControl
      {
         get { return _numericUnitControl; }
      }

      protected override Control ControlToSetErrorFor
      {
         get { return _textBoxPropertyValue; }
      }

      private void InitializeStylePropertyEditorControl()
      {
         _textBoxPropertyValue.KeyDown += new KeyEventHandler(HandleKeyDown);
         _textBoxPropertyValue.KeyPress += new KeyPressEventHandler(HandleKeyPress);
         // Setting Text from code also fires this event, so programmatic writes are committed as
         // well.
         _textBoxPropertyValue.TextChanged += new EventHandler((ce, ea) => CommitValue());
         _numericUnitControl.AddValueChanged(
            new EventHandler((cs, ea) => RefreshFromEditor()));
         _inheritedStylePropertyStateBox.AddStateChanged(
            new EventHandler((cs, ea) => RevertToOriginal()));
      }

      private void RefreshGUI()
      {
         // The unit editor panel is visible only when GetIsEditable returns true.
         _panelRight.Visible = GetIsEditable();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }

         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this._labelPropertyName = new System.Windows.Forms.Label();
         this._textBoxPropertyValue = new System.Windows.Forms.TextBox();
         this._numericUnitControl = new C1.Win.NormeRel.Internal.UnitEditor();
         this._panelCommon = new System.Windows.Forms.Panel();
         this._panelLeft = new System.Windows.Forms.Panel();
         this._panelRight = new System.Windows.Forms.Panel();
         this._panelTop = new System.Windows.Forms.Panel();
         this.panel2 = new System.Windows.Forms.Panel();
         this._inheritedStylePropertyStateBox = new C1.Win.NormeRel.Internal.ValueStateHost();
         this._panelCommon.SuspendLayout();
         this._panelLeft.SuspendLayout();
         this._panelRight.SuspendLayout();
         this._panelTop.SuspendLayout();
         this.panel2.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
         this.SuspendLayout();
         // _labelPropertyName
         this._labelPropertyName.AutoSize = true;
         this._labelPropertyName.Location = new System.Drawing.Point(18, 0);
         this._labelPropertyName.Name = "_labelPropertyName";
         this._labelPropertyName.Size = new System.Drawing.Size(115, 13);
         this._labelPropertyName.TabIndex = 0;
         this._labelPropertyName.Text = "__PROPERTY NAME:";
         // _textBoxPropertyValue
         this._textBoxPropertyValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this._textBoxPropertyValue.Location = new System.Drawing.Point(0, 0);
         this._textBoxPropertyValue.Name = "_textBoxPropertyValue";
         this._textBoxPropertyValue.Size = new System.Drawing.Size(98, 20);
         this._textBoxPropertyValue.TabIndex = 0;
         // _numericUnitControl
         this._numericUnitControl.AllowNegative = false;
         this._numericUnitControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this._numericUnitControl.Location = new System.Drawing.Point(0, 0);
         this._numericUnitControl.Name = "_numericUnitControl";
         this._numericUnitControl.Size = new System.Drawing.Size(124, 21);
         this._numericUnitControl.TabIndex = 0;
         // _panelCommon
         this._panelCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this._panelCommon.Controls.Add(this._panelLeft);
         this._panelCommon.Controls.Add(this._panelRight);
         this._panelCommon.Location = new System.Drawing.Point(21, 0);
         this._panelCommon.Name = "_panelCommon";
         this._panelCommon.Size = new System.Drawing.Size(222, 21);
         this._panelCommon.TabIndex = 1;
         // _panelLeft
         this._panelLeft.Controls.Add(this._textBoxPropertyValue);
         this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
         this._panelLeft.Location = new System.Drawing.Point(0, 0);
         this._panelLeft.Name = "_panelLeft";
         this._panelLeft.Size = new System.Drawing.Size(98, 21);
         this._panelLeft.TabIndex = 0;
         // _panelRight
         this._panelRight.Controls.Add(this._numericUnitControl);
         this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
         this._panelRight.Location = new System.Drawing.Point(98, 0);
         this._panelRight.Name = "_panelRight";
         this._panelRight.Size = new System.Drawing.Size(124, 21);
         this._panelRight.TabIndex = 1;
         // _panelTop
         this._panelTop.Controls.Add(this._labelPropertyName);
         this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
         this._panelTop.Location = new System.Drawing.Point(0, 0);
         this._panelTop.Name = "_panelTop";
         this._panelTop.Size = new System.Drawing.Size(243, 16);
         this._panelTop.TabIndex = 0;
         // panel2
         this.panel2.Controls.Add(this._inheritedStylePropertyStateBox);
         this.panel2.Controls.Add(this._panelCommon);
         this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panel2.Location = new System.Drawing.Point(0, 16);
         this.panel2.Name = "panel2";
         this.panel2.Size = new System.Drawing.Size(243, 22);
         this.panel2.TabIndex = 1;
         // _inheritedStylePropertyStateBox
         this._inheritedStylePropertyStateBox.StateImageC = global::C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
         this._inheritedStylePropertyStateBox.StateImageNone = null;
         this._inheritedStylePropertyStateBox.StateImageD = global::C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
         this._inheritedStylePropertyStateBox.StateImageB = global::C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
         this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point(3, 3);
         this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
         this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size(16, 16);
         this._inheritedStylePropertyStateBox.State = C1.Win.NormeRel.Internal.ValidationState.Normal2;
         this._inheritedStylePropertyStateBox.TabIndex = 0;
         this._inheritedStylePropertyStateBox.TabStop = false;
         // TextBoxStylePropertyControl
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.Controls.Add(this.panel2);
         this.Controls.Add(this._panelTop);
         this.Name = "TextBoxStylePropertyControl";
         this.Size = new System.Drawing.Size(243, 38);
         this._panelCommon.ResumeLayout(false);
         this._panelLeft.ResumeLayout(false);
         this._panelLeft.PerformLayout();
         this._panelRight.ResumeLayout(false);
         this._panelTop.ResumeLayout(false);
         this._panelTop.PerformLayout();
         this.panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
         this.ResumeLayout(false);
      }

   }

}

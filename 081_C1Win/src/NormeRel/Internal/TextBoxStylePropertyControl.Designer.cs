namespace C1.Win.NormeRel.Internal
{
  using System.ComponentModel;
  using System.Drawing;

  internal partial class TextBoxStylePropertyControl
  {
    #region Components
    private IContainer components;
    [C1.Win.Localization.EndUserLocalizeOptions( true )]
    private System.Windows.Forms.Label _labelPropertyName;
    private System.Windows.Forms.TextBox _textBoxPropertyValue;
    private NumericUnitControl _numericUnitControl;
    private System.Windows.Forms.Panel _panelCommon;
    private System.Windows.Forms.Panel _panelLeft;
    private System.Windows.Forms.Panel _panelRight;
    private System.Windows.Forms.Panel _panelTop;
    private System.Windows.Forms.Panel panel2;
    private InheritedStylePropertyStateBox _inheritedStylePropertyStateBox;
    #endregion

    #region Dispose
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion

    #region Component Designer generated code
    private void InitializeComponent()
    {
      this._labelPropertyName = new System.Windows.Forms.Label();
      this._textBoxPropertyValue = new System.Windows.Forms.TextBox();
      this._numericUnitControl = new NumericUnitControl();
      this._panelCommon = new System.Windows.Forms.Panel();
      this._panelLeft = new System.Windows.Forms.Panel();
      this._panelRight = new System.Windows.Forms.Panel();
      this._panelTop = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this._inheritedStylePropertyStateBox = new InheritedStylePropertyStateBox();
      this._panelCommon.SuspendLayout();
      this._panelLeft.SuspendLayout();
      this._panelRight.SuspendLayout();
      this._panelTop.SuspendLayout();
      this.panel2.SuspendLayout();
      ( ( System.ComponentModel.ISupportInitialize ) ( this ) ).BeginInit();
      this.SuspendLayout();
      // 
      // _labelPropertyName
      // 
      this._labelPropertyName.AutoSize = true;
      this._labelPropertyName.Location = new System.Drawing.Point( 18, 0 );
      this._labelPropertyName.Name = "_labelPropertyName";
      this._labelPropertyName.Size = new System.Drawing.Size( 115, 13 );
      this._labelPropertyName.TabIndex = 0;
      this._labelPropertyName.Text = "__PROPERTY NAME:";
      // 
      // _textBoxPropertyValue
      // 
      this._textBoxPropertyValue.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._textBoxPropertyValue.Location = new System.Drawing.Point( 0, 0 );
      this._textBoxPropertyValue.Name = "_textBoxPropertyValue";
      this._textBoxPropertyValue.Size = new System.Drawing.Size( 98, 20 );
      this._textBoxPropertyValue.TabIndex = 0;
      // 
      // _numericUnitControl
      // 
      this._numericUnitControl.AllowNegativeNumbers = false;
      this._numericUnitControl.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._numericUnitControl.Location = new System.Drawing.Point( 0, 0 );
      this._numericUnitControl.Name = "_numericUnitControl";
      this._numericUnitControl.Size = new System.Drawing.Size( 124, 21 );
      this._numericUnitControl.TabIndex = 0;
      // 
      // _panelCommon
      // 
      this._panelCommon.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._panelCommon.Controls.Add( this._panelLeft );
      this._panelCommon.Controls.Add( this._panelRight );
      this._panelCommon.Location = new System.Drawing.Point( 21, 0 );
      this._panelCommon.Name = "_panelCommon";
      this._panelCommon.Size = new System.Drawing.Size( 222, 21 );
      this._panelCommon.TabIndex = 1;
      // 
      // _panelLeft
      // 
      this._panelLeft.Controls.Add( this._textBoxPropertyValue );
      this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this._panelLeft.Location = new System.Drawing.Point( 0, 0 );
      this._panelLeft.Name = "_panelLeft";
      this._panelLeft.Size = new System.Drawing.Size( 98, 21 );
      this._panelLeft.TabIndex = 0;
      // 
      // _panelRight
      // 
      this._panelRight.Controls.Add( this._numericUnitControl );
      this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
      this._panelRight.Location = new System.Drawing.Point( 98, 0 );
      this._panelRight.Name = "_panelRight";
      this._panelRight.Size = new System.Drawing.Size( 124, 21 );
      this._panelRight.TabIndex = 1;
      // 
      // _panelTop
      // 
      this._panelTop.Controls.Add( this._labelPropertyName );
      this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
      this._panelTop.Location = new System.Drawing.Point( 0, 0 );
      this._panelTop.Name = "_panelTop";
      this._panelTop.Size = new System.Drawing.Size( 243, 16 );
      this._panelTop.TabIndex = 0;
      // 
      // panel2
      // 
      this.panel2.Controls.Add( this._inheritedStylePropertyStateBox );
      this.panel2.Controls.Add( this._panelCommon );
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point( 0, 16 );
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size( 243, 22 );
      this.panel2.TabIndex = 1;
      // 
      // _inheritedStylePropertyStateBox
      // 
      this._inheritedStylePropertyStateBox.ImageInherited = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
      this._inheritedStylePropertyStateBox.ImageNone = null;
      this._inheritedStylePropertyStateBox.ImageOverridden = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
      this._inheritedStylePropertyStateBox.ImageSpecified = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
      this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point( 3, 3 );
      this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
      this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size( 16, 16 );
      this._inheritedStylePropertyStateBox.State = InheritedStylePropertyStateBoxState.None;
      this._inheritedStylePropertyStateBox.TabIndex = 0;
      this._inheritedStylePropertyStateBox.TabStop = false;
      // 
      // TextBoxStylePropertyControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add( this.panel2 );
      this.Controls.Add( this._panelTop );
      this.Name = "TextBoxStylePropertyControl";
      this.Size = new System.Drawing.Size( 243, 38 );
      this._panelCommon.ResumeLayout( false );
      this._panelLeft.ResumeLayout( false );
      this._panelLeft.PerformLayout();
      this._panelRight.ResumeLayout( false );
      this._panelTop.ResumeLayout( false );
      this._panelTop.PerformLayout();
      this.panel2.ResumeLayout( false );
      ( ( System.ComponentModel.ISupportInitialize ) ( this ) ).EndInit();
      this.ResumeLayout( false );

    }
    #endregion
  }
}

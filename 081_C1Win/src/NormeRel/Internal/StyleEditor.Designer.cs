namespace C1.Win.NormeRel.Internal
{
  using System.ComponentModel;
  using System.Drawing;

  internal partial class StyleEditor
  {
    #region Components
    private IContainer components;
    private CollapsibleGroupBox _gbxStyle;
    private System.Windows.Forms.Button _btnEditStyle;
    private System.Windows.Forms.TextBox _tbStyle;
    private System.Windows.Forms.Label _lblValue;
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
      this._gbxStyle = new CollapsibleGroupBox();
      this._btnEditStyle = new System.Windows.Forms.Button();
      this._tbStyle = new System.Windows.Forms.TextBox();
      this._lblValue = new System.Windows.Forms.Label();
      this._gbxStyle.SuspendLayout();
      this.SuspendLayout();
      // 
      // _gbxStyle
      // 
      this._gbxStyle.AutoSizeParent = true;
      this._gbxStyle.Controls.Add( this._btnEditStyle );
      this._gbxStyle.Controls.Add( this._tbStyle );
      this._gbxStyle.Controls.Add( this._lblValue );
      this._gbxStyle.Dock = System.Windows.Forms.DockStyle.Top;
      this._gbxStyle.Location = new System.Drawing.Point( 0, 0 );
      this._gbxStyle.Name = "_gbxStyle";
      this._gbxStyle.Size = new System.Drawing.Size( 427, 57 );
      this._gbxStyle.TabIndex = 7;
      this._gbxStyle.TabStop = false;
      this._gbxStyle.Text = "Style";
      // 
      // _btnEditStyle
      // 
      this._btnEditStyle.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._btnEditStyle.Location = new System.Drawing.Point( 337, 22 );
      this._btnEditStyle.Name = "_btnEditStyle";
      this._btnEditStyle.Size = new System.Drawing.Size( 79, 23 );
      this._btnEditStyle.TabIndex = 5;
      this._btnEditStyle.Text = "Edit...";
      this._btnEditStyle.UseVisualStyleBackColor = true;
      // 
      // _tbStyle
      // 
      this._tbStyle.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this._tbStyle.Location = new System.Drawing.Point( 86, 22 );
      this._tbStyle.Name = "_tbStyle";
      this._tbStyle.Size = new System.Drawing.Size( 244, 20 );
      this._tbStyle.TabIndex = 4;
      // 
      // _lblValue
      // 
      this._lblValue.AutoSize = true;
      this._lblValue.Location = new System.Drawing.Point( 20, 25 );
      this._lblValue.Name = "_lblValue";
      this._lblValue.Size = new System.Drawing.Size( 37, 13 );
      this._lblValue.TabIndex = 0;
      this._lblValue.Text = "Va&lue:";
      // 
      // StyleEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this._gbxStyle );
      this.Name = "StyleEditor";
      this.Size = new System.Drawing.Size( 427, 66 );
      this._gbxStyle.ResumeLayout( false );
      this._gbxStyle.PerformLayout();
      this.ResumeLayout( false );

    }
    #endregion
  }
}

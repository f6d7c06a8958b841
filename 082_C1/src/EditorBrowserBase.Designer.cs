using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

// --------------------------------------------------------------

partial class EditorBrowserBase : UserControl
{
     private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        // Designer-created components are released only on explicit disposal, never from a
        // finalizer.
        if( disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose( disposing );
    }

	#region Component Designer generated code
	/// <summary>
	/// Designer supported method - do not modify it.
	/// </summary>
	private void InitializeComponent()
	{
        this.components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }

    #endregion

}

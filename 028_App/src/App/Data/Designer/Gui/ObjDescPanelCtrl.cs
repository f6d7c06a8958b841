/*
 * Shows a small header line and a read-only multiline text box for whatever object is assigned to
 * SelectedObject. Assigning an object looks up a public "Description" property on it by reflection
 * and shows that value in the text box. Consts.NoneText is shown instead when the object is null,
 * has no such property, or the property returns null. The header shows the object's name and type
 * only when the Description property exists.
 */
namespace C1.Data.Designer.Gui
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Reflection;

	public class ObjDescPanelCtrl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.TextBox DescriptionTextBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ObjDescPanelCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ObjDescPanelCtrl));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.DescriptionTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.Image = (System.Drawing.Bitmap)resources.GetObject("pictureBox1.Image");
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.label1.Location = new System.Drawing.Point(32, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(256, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "(None)";
			// 
			// DescriptionTextBox
			// 
			this.DescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.DescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DescriptionTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.DescriptionTextBox.Location = new System.Drawing.Point(0, 32);
			this.DescriptionTextBox.Multiline = true;
			this.DescriptionTextBox.Name = "textDesc";
			this.DescriptionTextBox.ReadOnly = true;
			this.DescriptionTextBox.Size = new System.Drawing.Size(296, 168);
			this.DescriptionTextBox.TabIndex = 2;
			this.DescriptionTextBox.Text = "(None)";
			// 
			// ObjDescPanelCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.DescriptionTextBox,
																		  this.label1,
																		  this.pictureBox1});
			this.Name = "ObjDescPanelCtrl";
			this.Size = new System.Drawing.Size(296, 200);
			this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Holds the object being described and refreshes both controls on every assignment, even
        /// when the same object is assigned again.
        /// </summary>
        internal object SelectedObject
        {
            get 
            {
                return _Value;
            }
            set
            {
                _Value = value;

                if (_Value == null)
                {
                    label1.Text = Consts.NoneText;
                    DescriptionTextBox.Text = Consts.NoneText;
                }
                else
                {
                    // The header is ToString plus the short type name. For example, an object
                    // whose ToString is "Orders" and whose type is TableView gives "Orders:
                    // TableView".
                    label1.Text = _Value.ToString() + ": " + _Value.GetType().Name;

                    Type type = _Value.GetType();
                    // Matches only public properties named exactly "Description", so an object
                    // without one falls through to the branch that clears both controls.
                    PropertyInfo propInfo = type.GetProperty("Description");
                    if (propInfo != null)
                    {
                        object propValue = propInfo.GetValue(_Value, null);
                        if (propValue != null)
                        {
                            DescriptionTextBox.Text = propValue.ToString();
                        }
                        else
                        {
                            DescriptionTextBox.Text = Consts.NoneText;
                        }
                    }
                    else
                    {
                        // This overwrites the header set above, so objects without a Description
                        // show no name at all.
                        label1.Text = Consts.NoneText;
                        DescriptionTextBox.Text = Consts.NoneText;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the assigned object even when the controls show Consts.NoneText, so the getter
        /// returns what was set, not what is displayed.
        /// </summary>
        private object _Value;

	}
}

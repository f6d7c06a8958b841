namespace C1.Win.CalviNix.Design
{
	partial class DockingTabAppearanceForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.NumericUpDown nudSplitterWidth;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbBorderStyle;
		private System.Windows.Forms.CheckBox chkTabAreaBorder;
		private System.Windows.Forms.GroupBox groupBox1;
		private C1.Util.Design.ColorPicker cpicTabAreaBackColor;
		private C1.Util.Design.ColorPicker cpicForeColor;
		private C1.Util.Design.ColorPicker cpicBackColor;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ComboBox cmbImageList;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbBackgroundImageLayout;
		private C1.Util.Design.ImagePicker ipicBackgroundImage;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label7;
		private C1.Util.Design.FontPicker fpicFont;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox cmbVisualStyle;
	}
}

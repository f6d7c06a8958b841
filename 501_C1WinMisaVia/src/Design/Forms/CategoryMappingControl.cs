using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Win.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Summary description for CategoryMappingControl.
	/// </summary>
	internal class CategoryMappingControl : BaseObjectMappingControl<Category>
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Adds no behavior of its own; the mapping logic comes from
		/// BaseObjectMappingControl&lt;Category&gt;, with the item type fixed to Category.
		/// </summary>
		public CategoryMappingControl() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only a disposing call releases components; the base call runs on both paths.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CategoryMappingControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CategoryMappingControl";
			this.ResumeLayout(false);

		}
		#endregion
	}
}

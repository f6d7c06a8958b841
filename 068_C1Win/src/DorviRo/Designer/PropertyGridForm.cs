/*
 * Topmost drop-down form holding a toolbar-less PropertyGrid that fills it and edits EditedObject.
 * CanClose returns true only while the cursor is outside the form.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRo.Designer
{
	internal class PropertyGridForm : DropDownForm
	{
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		public PropertyGridForm():base(null)
		{
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.propertyGrid1.Dock=System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.ToolbarVisible=false;
			this.Controls.Add(propertyGrid1);
			this.TopMost=true;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		internal DialogResult ShowEditor()
		{
			// The result of ShowAndWait is discarded, and the form's DialogResult property is
			// returned instead.
			ShowAndWait();
			return DialogResult;
		}
		/// <summary>
		/// Object shown in the property grid.
		/// </summary>
		public object EditedObject
		{
			get{return propertyGrid1.SelectedObject;}
			set{propertyGrid1.SelectedObject=value;}
		}
		#region Service
		protected override bool CanClose
		{
			get
			{
				return !IsCursorInside();
			}
		}
		#endregion Service
	}
}

/*
 * Pairs a drop-down list of diagram objects with a PropertyGrid that edits the chosen object.
 * Callers push an object into both controls through SelectedObject, and an ArrayList puts the grid
 * into multi-object editing. Each time the list opens, it is rebuilt from TheDiagram's table views
 * and relations. A user's pick is reported through SelectedValueChanged, and grid edits mark the
 * schema designer dirty before PropertyValueChanged is re-raised. The _settingObjFlag field
 * suppresses SelectedValueChanged while this code changes the selection itself.
 */
namespace C1.Data.Designer.Gui
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Collections;
	using System.Windows.Forms;
    using C1.Util.Localization;
	using C1.Data;
	using C1.Data.SchemaObjects;

	public class ObjectInspectorCtrl : System.Windows.Forms.UserControl
	{
		internal System.Windows.Forms.ComboBox ObjectList;
		private System.Windows.Forms.PropertyGrid pgdProps;
		private System.ComponentModel.Container components = null;
		private	Diagram myTheDiagram;

		/// <summary>
		/// Set to true for the duration of SelectedObject assignments and list rebuilds, so that
		/// selection changes made by code are not reported as user choices.
		/// </summary>
		private	bool	_settingObjFlag = false;

        public event EventHandler SelectedValueChanged;

        public event PropertyValueChangedEventHandler PropertyValueChanged;

		public ObjectInspectorCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            ResourceLocalizer.LocalizeControl(this, components);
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
			this.ObjectList = new System.Windows.Forms.ComboBox();
			this.pgdProps = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// ObjectList
			// 
			this.ObjectList.Dock = System.Windows.Forms.DockStyle.Top;
			this.ObjectList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ObjectList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ObjectList.Name = "listObjects";
			this.ObjectList.Size = new System.Drawing.Size(288, 21);
			this.ObjectList.TabIndex = 0;
			this.ObjectList.DropDown += new System.EventHandler(this.listObjects_DropDown);
			this.ObjectList.SelectedIndexChanged += new System.EventHandler(this.listObjects_SelectedIndexChanged);
			this.ObjectList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listObjects_DrawItem);
			// 
			// pgdProps
			// 
			this.pgdProps.CommandsVisibleIfAvailable = true;
			this.pgdProps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgdProps.ImeMode = System.Windows.Forms.ImeMode.On;
			this.pgdProps.LargeButtons = false;
			this.pgdProps.LineColor = SystemColors.ScrollBar;
			this.pgdProps.Location = new System.Drawing.Point(0, 21);
			this.pgdProps.Name = "pgdProps";
			this.pgdProps.Size = new System.Drawing.Size(288, 291);
			this.pgdProps.TabIndex = 1;
			this.pgdProps.Text = "propertyGrid1";
			this.pgdProps.ViewBackColor = SystemColors.Window;
			this.pgdProps.ViewForeColor = SystemColors.WindowText;
			this.pgdProps.PropertyValueChanged += new PropertyValueChangedEventHandler(this.pgdProps_PropertyValueChanged);
			// 
			// ObjectInspectorCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pgdProps,
																		  this.ObjectList});
			this.Name = "ObjectInspectorCtrl";
			this.Size = new System.Drawing.Size(288, 312);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Owner-draws each entry as its ToString in bold, followed by the full type name in the
		/// regular font. The type name starts 20 pixels past the bold text's width, so bold text 60
		/// pixels wide puts the type name at x = 80.
		/// </summary>
		private void listObjects_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();

			System.Drawing.Brush myBrush = null;
			if(Focused)
				e.DrawFocusRectangle();
	
			//Set the Brush to ComboBox ForeColor to maintain any ComboBox color settings
			//Assumes Brush is solid
			myBrush = new SolidBrush(e.ForeColor);

			//Draw the Content part
			if (e.Index >= 0)
			{
				Font myFont = new Font(e.Font, FontStyle.Bold);
				object [] objs = {ObjectList.Items[e.Index]};
				e.Graphics.DrawString(objs[0].ToString(), myFont, myBrush, e.Bounds.Left + 1, e.Bounds.Top + 1  );
				SizeF stringSize = e.Graphics.MeasureString(objs[0].ToString(), myFont);
				e.Graphics.DrawString(objs[0].GetType().ToString(), e.Font, myBrush, stringSize.Width + 20, e.Bounds.Top + 1  );
			}		
		}

		/// <summary>
		/// The selected item itself is passed as the event sender, not this control.
		/// </summary>
		private void listObjects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_settingObjFlag && SelectedValueChanged != null)
			{
				SelectedValueChanged(ObjectList.SelectedItem, new EventArgs());
			}
		}

		#region object interface

		public virtual object SelectedObject
		{
			get {return pgdProps.SelectedObject;}
			set 
			{
                _settingObjFlag = true;

                if (value != null)
                {
                    // An ArrayList is treated as a multi-selection: the list's selection is
                    // cleared, and the grid receives all the items as an array.
                    if (value is ArrayList)
                    {
                        ObjectList.SelectedItem = null;

                        // tranfer the ArrayList into a one-dimension Array
                        ArrayList list = (ArrayList)value;
                        object[] arrayToSet = new object[list.Count];
                        for (int i = 0; i < list.Count; i++)
                            arrayToSet[i] = list[i];

                        pgdProps.SelectedObjects = arrayToSet;
                    }
                    else
                    {
                        // An object not yet in the list is appended so that it can be shown as
                        // selected. It stays there until the next drop-down rebuild clears the
                        // list.
                        if (!ObjectList.Items.Contains(value))
                            ObjectList.Items.Add(value);

                        ObjectList.SelectedItem = value;
                        pgdProps.SelectedObject = value;
                    }
                }
                else
                {
                    ObjectList.SelectedItem = null;
                    pgdProps.SelectedObject = null;
                }

                _settingObjFlag = false;
			}
		}
		#endregion

		/// <summary>
		/// Rebuilds the list each time it opens, adding table views first and then relations. The
		/// previous selection is restored only if it is still among them; otherwise the grid keeps
		/// the object it was showing.
		/// </summary>
		private void listObjects_DropDown(object sender, System.EventArgs e)  
		{
			_settingObjFlag = true;

			object selectedItem = ObjectList.SelectedItem;
			ObjectList.Items.Clear();
            if (TheDiagram != null)
            {
                for (int i = 0; i < TheDiagram.TableViews.Count; i++)
                {
                    ObjectList.Items.Add(TheDiagram.TableViews[i]);
                }
                for (int i = 0; i < TheDiagram.ViewRelations.Count; i++)
                {
                    ObjectList.Items.Add(TheDiagram.ViewRelations[i]);
                }			
            }
			if (selectedItem != null && ObjectList.Items.Contains(selectedItem))
			{
				ObjectList.SelectedItem = selectedItem;
				pgdProps.SelectedObject = selectedItem;
			}

			_settingObjFlag = false;
		}

        private void pgdProps_PropertyValueChanged(object s,System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // Every grid edit marks the designer as modified, even when no one is listening to
            // PropertyValueChanged.
            Gui.MainForm.SchemaDesigner.SetDirtyFlag(true);

            if (PropertyValueChanged != null)
            {
                // Re-raised with this control as the sender, not the grid.
                PropertyValueChanged(this, e);
            }
        }

		/// <summary>
		/// Supplies the table views and relations listed on drop-down. While it is null, opening
		/// the list leaves it empty.
		/// </summary>
		public Diagram TheDiagram
		{
			get {return myTheDiagram;}
			set {myTheDiagram = value;}
		}
	}
}

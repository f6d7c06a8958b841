/*
 * Builds and shows a three-level sort dialog for a RenvaLin view and applies the chosen sort to
 * that view. Each combo lists a None entry, a fixed set of Task properties found through
 * TypeDescriptor, and the view's custom field columns that have both a name and a caption. On
 * construction the lists are built first, then preselected from the view's current comparer when
 * it is a TaskComparer; custom-field descriptors are matched by name. OK turns the levels, in
 * order and up to the first None, into a new TaskComparer and runs a SortCommand on the view.
 * Reset returns every level to None and Ascending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Summary description for SortForm.
	/// </summary>
	internal class SortForm : Form
	{
		/// <summary>
		/// One combo entry: Name is shown, PropertyDescriptor is the value handed to the comparer.
		/// </summary>
		private class SortOption
		{
			private string name;
			private SortField field;
			private PropertyDescriptor propertyDescriptor;

			public SortOption(SortField field, string name, PropertyDescriptor propertyDescriptor)
			{
				this.field = field;
				this.name = name;
				this.propertyDescriptor = propertyDescriptor;
			}

			public string Name
			{
				get	{return name; }
				set { name = value; }
			}

			public SortField SortField
			{
				get { return field;	}
				set {field = value;	}
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get { return propertyDescriptor; }
				set {propertyDescriptor = value; }
			}
		}

		/// <summary>
		/// The view supplies the font, the columns scanned for custom fields and the comparer used
		/// for preselection, and it is the target of the sort command.
		/// </summary>
		private RenvaLin view;

		private IContainer components;
		/// <summary>
		/// Three levels, each a group box holding a field combo and an Ascending/Descending pair;
		/// because each pair sits in its own group box, checking one button unchecks the other.
		/// </summary>
		private GroupBox gbFirst;
		private RadioButton rbFirstDescending;
		private RadioButton rbFirstAscending;
		private ComboBox cbFirstComparer;
		private GroupBox gbSecond;
		private RadioButton rbSecondDescending;
		private RadioButton rbSecondAscending;
		private ComboBox cbSecondComparer;
		private GroupBox gbThird;
		private RadioButton rbThirdDescending;
		private RadioButton rbThirdAscending;
		private ComboBox cbThirdComparer;
		private Button btnReset;
		private Button btnOk;
		private Button btnCancel;

		public SortForm(RenvaLin view)
		{
			InitializeComponent();

			// Set after InitializeComponent so that the controls already exist and inherit this
			// font unless they set their own.
			Font = view.CreateDefaultFont();

			// Replaces the designer's fixed English texts with localized strings.
			InitializeResources();

			// The view is set before InitCbComparer because building the lists reads view.Columns.
			this.view = view;
			InitCbComparer();
			InitComponentBySortedView();
			// Gives the first combo focus, so the dialog opens on the "Sort by" level.
			cbFirstComparer.Select();
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			// Index 0 is always the None entry, because GetSortFieldsList adds it first to every
			// list.
			cbFirstComparer.SelectedIndex = 0;
			cbSecondComparer.SelectedIndex = 0;
			cbThirdComparer.SelectedIndex = 0;
			// Only the Ascending buttons are set; the paired Descending buttons clear themselves
			// because they share a group box.
			rbFirstAscending.Checked = true;
			rbSecondAscending.Checked = true;
			rbThirdAscending.Checked = true;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Levels are added in order and each needs the one before it, so a field chosen below
			// a None level is ignored.
			TaskComparer comparer = new TaskComparer();
			// The cast yields null both for the None entry and for a fixed entry whose Task
			// property was not found.
			PropertyDescriptor firstComparerPropertyDescriptor = cbFirstComparer.SelectedValue as PropertyDescriptor;
			if (firstComparerPropertyDescriptor != null)
			{
				ListSortDirection firstDirection = rbFirstAscending.Checked ? ListSortDirection.Ascending : ListSortDirection.Descending;
				comparer.AddPropertyComparerInfo(firstComparerPropertyDescriptor, firstDirection);

				PropertyDescriptor secondComparerPropertyDescriptor = cbSecondComparer.SelectedValue as PropertyDescriptor;
				if (secondComparerPropertyDescriptor != null)
				{
					ListSortDirection secondDirection = rbSecondAscending.Checked ? ListSortDirection.Ascending : ListSortDirection.Descending;
					comparer.AddPropertyComparerInfo(secondComparerPropertyDescriptor, secondDirection);

					PropertyDescriptor thirdComparerPropertyDescriptor = cbThirdComparer.SelectedValue as PropertyDescriptor;
					if (thirdComparerPropertyDescriptor != null)
					{
						ListSortDirection thirdDirection = rbThirdAscending.Checked ? ListSortDirection.Ascending : ListSortDirection.Descending;
						comparer.AddPropertyComparerInfo(thirdComparerPropertyDescriptor, thirdDirection);
					}
				}
                // Runs only when the first level has a field. For example, with First = Start
                // descending, Second = None and Third = Name, the comparer holds only Start
                // descending.
                new SortCommand(view, comparer).Execute();
			}
			else
			{
				// Without a first field nothing is sorted and DialogResult stays unset, so the
				// dialog remains open.
				MessageBox.Show(Strings.Sort.ErrorMsg_FirstPropertyDescriptorIsNull, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Set only after the sort command ran; on a modal dialog this closes it.
			this.DialogResult = DialogResult.OK;
		}

		private void InitializeResources()
		{
			// The second and third group boxes share the same "then by" label.
			this.Text = Strings.Sort.Title_Sort;
			gbFirst.Text = Strings.Sort.GroupBox_SortBy;
			gbSecond.Text = Strings.Sort.ThenBy;
			gbThird.Text = Strings.Sort.ThenBy;

			rbFirstAscending.Text = Strings.Common.Ascending;
			rbFirstDescending.Text = Strings.Common.Descending;
			rbSecondAscending.Text = Strings.Common.Ascending;
			rbSecondDescending.Text = Strings.Common.Descending;
			rbThirdAscending.Text = Strings.Common.Ascending;
			rbThirdDescending.Text = Strings.Common.Descending;

			this.btnReset.Text = Strings.Common.Reset;
			this.btnOk.Text = Strings.Common.OK;
			this.btnCancel.Text = Strings.Common.Cancel;
		}

		private void InitCbComparer()
		{
			// Each combo gets its own list from a separate call; bound to one shared list they
			// would share a currency position and change selection together.
			cbFirstComparer.DataSource = GetSortFieldsList();
			cbFirstComparer.DisplayMember = "Name";
			// SelectedValue yields the descriptor, which is null for the None entry; btnOk_Click
			// treats null as "no field".
			cbFirstComparer.ValueMember = "PropertyDescriptor";
			cbSecondComparer.DataSource = GetSortFieldsList();
			cbSecondComparer.DisplayMember = "Name";
			cbSecondComparer.ValueMember = "PropertyDescriptor";
			cbThirdComparer.DataSource = GetSortFieldsList();
			cbThirdComparer.DisplayMember = "Name";
			cbThirdComparer.ValueMember = "PropertyDescriptor";
		}

		/// <summary>
		/// The view's comparer may hold a custom-field descriptor that is a different instance from
		/// the one in the lists, so the match is made by name against the first combo's items and
		/// that item's descriptor is returned for SelectedValue to select. With no item starting
		/// with the name, the view's own descriptor comes back unchanged.
		/// </summary>
		private PropertyDescriptor GetCorrectPropertyDescriptor(PropertyComparerInfo propertyInfo)
		{
			CustomTaskPropertyDescriptor customTaskPropertyDescriptor = propertyInfo.PropertyDescriptor as CustomTaskPropertyDescriptor;
			if (customTaskPropertyDescriptor != null)
			{
				// FindString searches the items after startIndex for a shown name that starts with
				// the given text, ignoring case, and wraps to the start of the list. The
				// foundIndex > startIndex check ends the loop once the search wraps.
				int startIndex = -1;
				int foundIndex;
				string name = customTaskPropertyDescriptor.Name;
				while (-1 != (foundIndex = cbFirstComparer.FindString(name, startIndex)) && foundIndex > startIndex)
				{
					startIndex = foundIndex;
					// A fixed entry whose localized name starts with the same text is skipped
					// here. For example, if a custom column is called "Start", the search first
					// finds the built-in Start entry, whose descriptor is not custom, and then
					// continues past it.
					CustomTaskPropertyDescriptor matchDescriptor = ((SortOption)cbFirstComparer.Items[startIndex]).PropertyDescriptor as CustomTaskPropertyDescriptor;
					if (null != matchDescriptor)
					{
						return matchDescriptor;
					}
				}
				// Returned as-is when no custom item matches. Assigning it to SelectedValue then
				// selects no item in the list.
				return customTaskPropertyDescriptor;
			}
			return propertyInfo.PropertyDescriptor;
		}

		/// <summary>
		/// Must run after InitCbComparer, because it selects items in the lists that method binds.
		/// </summary>
		private void InitComponentBySortedView()
		{
			// Only a TaskComparer restores choices; otherwise every level keeps None and
			// Ascending. Levels past the third are not shown.
			TaskComparer comparer = view.CurrentComparer as TaskComparer;
			if (comparer != null)
			{
				List<PropertyComparerInfo> propertyInfoCollection = comparer.Properties;
				int count = propertyInfoCollection.Count;
				if (count > 0)
				{
					// Selecting by value compares against each item's PropertyDescriptor, which is
					// why custom fields go through GetCorrectPropertyDescriptor first.
					cbFirstComparer.SelectedValue = GetCorrectPropertyDescriptor(propertyInfoCollection[0]);

					// Any direction other than Ascending is shown as Descending.
					bool isFirstAscending = propertyInfoCollection[0].Direction == ListSortDirection.Ascending;
					// Both buttons are set so the dialog shows the stored direction whatever was
					// checked before.
					rbFirstAscending.Checked = isFirstAscending;
					rbFirstDescending.Checked = !isFirstAscending;
				}
				// Each level is restored independently of the others, so with count 2 only the
				// first two levels change.
				if (count > 1)
				{
					cbSecondComparer.SelectedValue = GetCorrectPropertyDescriptor(propertyInfoCollection[1]);

					bool isSecondAscending = propertyInfoCollection[1].Direction == ListSortDirection.Ascending;
					rbSecondAscending.Checked = isSecondAscending;
					rbSecondDescending.Checked = !isSecondAscending;
				}
				if (count > 2)
				{
					cbThirdComparer.SelectedValue = GetCorrectPropertyDescriptor(propertyInfoCollection[2]);

					bool isThirdAscending = propertyInfoCollection[2].Direction == ListSortDirection.Ascending;
					rbThirdAscending.Checked = isThirdAscending;
					rbThirdDescending.Checked = !isThirdAscending;
				}
			}
		}

		/// <summary>
		/// Returns a new list on each call, which lets every combo get its own currency position.
		/// The return type is object because the result is only ever used as a DataSource.
		/// </summary>
		private object GetSortFieldsList()
		{
			// The descriptors describe the Task type, not any particular task instance.
			PropertyDescriptorCollection devDescriptors = TypeDescriptor.GetProperties(typeof(Task));
			List<SortOption> sortFieldsList = new List<SortOption>();
			// None must stay at index 0: btnReset_Click selects index 0 to clear a level.
			sortFieldsList.Add(new SortOption(SortField.None, Strings.Common.None, null));
			// Find ignores case and returns null when Task has no such property, so that entry
			// acts like None.
			sortFieldsList.Add(new SortOption(SortField.Name, Strings.TaskProperty.TaskName, devDescriptors.Find("Name", true)));
			sortFieldsList.Add(new SortOption(SortField.Mode, Strings.TaskProperty.TaskMode, devDescriptors.Find("Mode", true)));
			sortFieldsList.Add(new SortOption(SortField.Duration, Strings.TaskProperty.Duration, devDescriptors.Find("Duration", true)));
			sortFieldsList.Add(new SortOption(SortField.DurationUnits, Strings.TaskProperty.DurationUnits, devDescriptors.Find("DurationUnits", true)));
			sortFieldsList.Add(new SortOption(SortField.Start, Strings.TaskProperty.Start, devDescriptors.Find("Start", true)));
			sortFieldsList.Add(new SortOption(SortField.Finish, Strings.TaskProperty.Finish, devDescriptors.Find("Finish", true)));
			sortFieldsList.Add(new SortOption(SortField.PercentComplete, Strings.TaskProperty.PercentComplete, devDescriptors.Find("PercentComplete", true)));
			sortFieldsList.Add(new SortOption(SortField.ConstraintType, Strings.TaskProperty.ConstraintType, devDescriptors.Find("ConstraintType", true)));
			sortFieldsList.Add(new SortOption(SortField.ConstraintDate, Strings.TaskProperty.ConstraintDate, devDescriptors.Find("ConstraintDate", true)));
			sortFieldsList.Add(new SortOption(SortField.ResourceNames, Strings.TaskProperty.ResourceNames, devDescriptors.Find("ResourceNames", true)));
			sortFieldsList.Add(new SortOption(SortField.OutlineLevel, Strings.TaskProperty.OutlineLevel, devDescriptors.Find("OutlineLevel", true)));
			sortFieldsList.Add(new SortOption(SortField.Deadline, Strings.TaskProperty.Deadline, devDescriptors.Find("Deadline", true)));

			// Custom fields follow the fixed entries, in the view's column order.
			foreach (BaseColumn column in view.Columns)
			{
				if (column is CustomFieldColumn)
				{
					CustomFieldColumn customColumn = column as CustomFieldColumn;
					// A custom column is offered only when it has both a name and a caption; it is
					// listed under its name.
					if (!String.IsNullOrEmpty(customColumn.Name) && !String.IsNullOrEmpty(customColumn.Caption))
					{
						// The column's own descriptor is stored, and its name is used as the shown
						// text. GetCorrectPropertyDescriptor later matches on this text.
						sortFieldsList.Add(new SortOption(SortField.CustomeField, customColumn.Name, customColumn.PropertyDescriptor));
					}
				}
			}
			return sortFieldsList;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal; the base call then
			// disposes the form and its child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbFirst = new System.Windows.Forms.GroupBox();
			this.rbFirstDescending = new System.Windows.Forms.RadioButton();
			this.rbFirstAscending = new System.Windows.Forms.RadioButton();
			this.cbFirstComparer = new System.Windows.Forms.ComboBox();
			this.gbSecond = new System.Windows.Forms.GroupBox();
			this.rbSecondDescending = new System.Windows.Forms.RadioButton();
			this.rbSecondAscending = new System.Windows.Forms.RadioButton();
			this.cbSecondComparer = new System.Windows.Forms.ComboBox();
			this.gbThird = new System.Windows.Forms.GroupBox();
			this.rbThirdDescending = new System.Windows.Forms.RadioButton();
			this.rbThirdAscending = new System.Windows.Forms.RadioButton();
			this.cbThirdComparer = new System.Windows.Forms.ComboBox();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbFirst.SuspendLayout();
			this.gbSecond.SuspendLayout();
			this.gbThird.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbFirst
			// 
			this.gbFirst.Controls.Add(this.rbFirstDescending);
			this.gbFirst.Controls.Add(this.rbFirstAscending);
			this.gbFirst.Controls.Add(this.cbFirstComparer);
			this.gbFirst.Location = new System.Drawing.Point(13, 13);
			this.gbFirst.Name = "gbFirst";
			this.gbFirst.Size = new System.Drawing.Size(410, 73);
			this.gbFirst.TabIndex = 0;
			this.gbFirst.TabStop = false;
			this.gbFirst.Text = "Sort by";
			// 
			// rbFirstDescending
			// 
			this.rbFirstDescending.AutoSize = true;
			this.rbFirstDescending.Location = new System.Drawing.Point(296, 48);
			this.rbFirstDescending.Name = "rbFirstDescending";
			this.rbFirstDescending.Size = new System.Drawing.Size(87, 19);
			this.rbFirstDescending.TabIndex = 1;
			this.rbFirstDescending.Text = "Descending";
			this.rbFirstDescending.UseVisualStyleBackColor = true;
			// 
			// rbFirstAscending
			// 
			this.rbFirstAscending.AutoSize = true;
			this.rbFirstAscending.Checked = true;
			this.rbFirstAscending.Location = new System.Drawing.Point(296, 22);
			this.rbFirstAscending.Name = "rbFirstAscending";
			this.rbFirstAscending.Size = new System.Drawing.Size(81, 19);
			this.rbFirstAscending.TabIndex = 1;
			this.rbFirstAscending.TabStop = true;
			this.rbFirstAscending.Text = "Ascending";
			this.rbFirstAscending.UseVisualStyleBackColor = true;
			// 
			// cbFirstComparer
			// 
			this.cbFirstComparer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFirstComparer.FormattingEnabled = true;
			this.cbFirstComparer.Location = new System.Drawing.Point(6, 22);
			this.cbFirstComparer.Name = "cbFirstComparer";
			this.cbFirstComparer.Size = new System.Drawing.Size(284, 23);
			this.cbFirstComparer.TabIndex = 0;
			// 
			// gbSecond
			// 
			this.gbSecond.Controls.Add(this.rbSecondDescending);
			this.gbSecond.Controls.Add(this.rbSecondAscending);
			this.gbSecond.Controls.Add(this.cbSecondComparer);
			this.gbSecond.Location = new System.Drawing.Point(13, 92);
			this.gbSecond.Name = "gbSecond";
			this.gbSecond.Size = new System.Drawing.Size(410, 73);
			this.gbSecond.TabIndex = 0;
			this.gbSecond.TabStop = false;
			this.gbSecond.Text = "Then by";
			// 
			// rbSecondDescending
			// 
			this.rbSecondDescending.AutoSize = true;
			this.rbSecondDescending.Location = new System.Drawing.Point(296, 48);
			this.rbSecondDescending.Name = "rbSecondDescending";
			this.rbSecondDescending.Size = new System.Drawing.Size(87, 19);
			this.rbSecondDescending.TabIndex = 1;
			this.rbSecondDescending.Text = "Descending";
			this.rbSecondDescending.UseVisualStyleBackColor = true;
			// 
			// rbSecondAscending
			// 
			this.rbSecondAscending.AutoSize = true;
			this.rbSecondAscending.Checked = true;
			this.rbSecondAscending.Location = new System.Drawing.Point(296, 22);
			this.rbSecondAscending.Name = "rbSecondAscending";
			this.rbSecondAscending.Size = new System.Drawing.Size(81, 19);
			this.rbSecondAscending.TabIndex = 1;
			this.rbSecondAscending.TabStop = true;
			this.rbSecondAscending.Text = "Ascending";
			this.rbSecondAscending.UseVisualStyleBackColor = true;
			// 
			// cbSecondComparer
			// 
			this.cbSecondComparer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSecondComparer.FormattingEnabled = true;
			this.cbSecondComparer.Location = new System.Drawing.Point(6, 22);
			this.cbSecondComparer.Name = "cbSecondComparer";
			this.cbSecondComparer.Size = new System.Drawing.Size(284, 23);
			this.cbSecondComparer.TabIndex = 0;
			// 
			// gbThird
			// 
			this.gbThird.Controls.Add(this.rbThirdDescending);
			this.gbThird.Controls.Add(this.rbThirdAscending);
			this.gbThird.Controls.Add(this.cbThirdComparer);
			this.gbThird.Location = new System.Drawing.Point(13, 171);
			this.gbThird.Name = "gbThird";
			this.gbThird.Size = new System.Drawing.Size(410, 73);
			this.gbThird.TabIndex = 0;
			this.gbThird.TabStop = false;
			this.gbThird.Text = "Then by";
			// 
			// rbThirdDescending
			// 
			this.rbThirdDescending.AutoSize = true;
			this.rbThirdDescending.Location = new System.Drawing.Point(296, 48);
			this.rbThirdDescending.Name = "rbThirdDescending";
			this.rbThirdDescending.Size = new System.Drawing.Size(87, 19);
			this.rbThirdDescending.TabIndex = 1;
			this.rbThirdDescending.Text = "Descending";
			this.rbThirdDescending.UseVisualStyleBackColor = true;
			// 
			// rbThirdAscending
			// 
			this.rbThirdAscending.AutoSize = true;
			this.rbThirdAscending.Checked = true;
			this.rbThirdAscending.Location = new System.Drawing.Point(296, 22);
			this.rbThirdAscending.Name = "rbThirdAscending";
			this.rbThirdAscending.Size = new System.Drawing.Size(81, 19);
			this.rbThirdAscending.TabIndex = 1;
			this.rbThirdAscending.TabStop = true;
			this.rbThirdAscending.Text = "Ascending";
			this.rbThirdAscending.UseVisualStyleBackColor = true;
			// 
			// cbThirdComparer
			// 
			this.cbThirdComparer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbThirdComparer.FormattingEnabled = true;
			this.cbThirdComparer.Location = new System.Drawing.Point(6, 22);
			this.cbThirdComparer.Name = "cbThirdComparer";
			this.cbThirdComparer.Size = new System.Drawing.Size(284, 23);
			this.cbThirdComparer.TabIndex = 0;
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(12, 250);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(75, 25);
			this.btnReset.TabIndex = 1;
			this.btnReset.Text = "Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(267, 250);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 25);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(348, 250);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SortForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(435, 284);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.gbThird);
			this.Controls.Add(this.gbSecond);
			this.Controls.Add(this.gbFirst);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SortForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sort";
			this.gbFirst.ResumeLayout(false);
			this.gbFirst.PerformLayout();
			this.gbSecond.ResumeLayout(false);
			this.gbSecond.PerformLayout();
			this.gbThird.ResumeLayout(false);
			this.gbThird.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}

/*
 * Turns the designer's collection editor into one that edits existing items but never adds,
 * removes or reorders them. CreateCollectionForm hides those buttons, shows help in the property
 * grid and hooks Cancel. EditValue snapshots the chart as a string before the dialog opens, and
 * the Cancel handler reloads that snapshot; without m_chart set, nothing is saved or restored.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	public class c1PreorderedReadOnlyCollectionEditor : CollectionEditor
	{
		public c1PreorderedReadOnlyCollectionEditor(Type type)
			: base(type)
		{
		}

		protected internal PropertyGrid m_propGrid;
		protected baseChart m_chart;
		protected string m_savedChart = String.Empty;

		protected virtual string getFormCaption()
		{
			return null;
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm frm = base.CreateCollectionForm();

			PropertyGrid pg = null;
			string txt = getFormCaption();
			if (txt != null)
				frm.Text = txt;
			// Only the form's direct child controls are matched by name; names that do not match
			// are left as they are.
			foreach (Control control in frm.Controls)
			{
				switch (control.Name)
				{
					case "addButton":
					case "removeButton":
					case "upButton":
					case "downButton":
						control.Visible = false;
						break;
					case "propertyBrowser":
						pg = (PropertyGrid) control;
						pg.HelpVisible = true;
						break;
					case "cancelButton":
						control.Click += new EventHandler(OnCancelButtonClick);
						break;
				}
			}

			return frm;
		}

		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			// An empty snapshot means nothing was saved; clearing it afterwards stops a second
			// reload.
			if (m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image imgSave = null;
			if (m_chart != null)
			{
				m_savedChart = m_chart.SaveChartToString();
				// we do not save/restore backgroundImage, 
				// but we should
				// restore its properties
				imgSave = m_chart.BackgroundImage;
			}

			// The dialog runs here, after the snapshot.
			object ret = base.EditValue(context, provider, value);

			// for CancelButton restore BackgroundImage property
			if (m_chart != null && (m_chart.BackgroundImage != imgSave))
				m_chart.BackgroundImage = imgSave;

			return ret;
		}

		internal static void CollapseItem(object item)
		{
			try
			{
				System.Type type = item.GetType();
				System.Reflection.PropertyInfo prop = type.GetProperty("Expanded");
				// Items without an "Expanded" property are skipped, and any reflection error is
				// swallowed.
				if (null != prop) prop.SetValue(item, false, null);
			}
			catch { }
		}

		protected override bool CanRemoveInstance(object obj)
		{
			return false;
		}

		protected override object CreateInstance(Type type)
		{
			return null;
		}
	}
}

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Drawing.Text;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Collection editor for fixed collections: items cannot be added, removed or reordered, and
	/// Cancel restores the chart's saved state.
	/// </summary>
	public class c1PreorderedReadOnlyCollectionEditor : CollectionEditor
	{
		protected internal PropertyGrid m_propGrid;
		/// <summary>
		/// the parent chart that is affected by the editing
		/// </summary>
		protected baseChart m_chart;
		/// <summary>
		/// the character contents of the chart before the user modified it.
		/// when the user clicks Cancel, we use this to restore the original chart
		/// </summary>
		protected string m_savedChart = string.Empty;

		public c1PreorderedReadOnlyCollectionEditor(Type type)
			: base(type)
		{
		}

		protected virtual string getFormCaption()
		{
			return null;
		}

		/// <summary>
		/// Creates a new form to display and edit the current collection.
		/// </summary>
		/// <returns>A <see cref="CollectionForm" /> to provide as the user interface for editing the collection.</returns>
		protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();

			string caption = getFormCaption();

			if (caption != null)
			{
				form.Text = caption;
			}

			// The buttons are looked up by their control names inside the base form; setting a
			// button hidden depends on the first match being that button.
			Control[] ctrl = form.Controls.Find("addButton", true);
			if (ctrl != null)
				ctrl[0].Visible = false;
			ctrl = form.Controls.Find("removeButton", true);
			if (ctrl != null)
				ctrl[0].Visible = false;

			ctrl = form.Controls.Find("upButton", true);
			if (ctrl != null)
				ctrl[0].Visible = false;

			ctrl = form.Controls.Find("downButton", true);
			if (ctrl != null)
				ctrl[0].Visible = false;
			ctrl = form.Controls.Find("propertyBrowser", true);
			if (ctrl != null)
				((PropertyGrid)ctrl[0]).HelpVisible = true;
			ctrl = form.Controls.Find("cancelButton", true);
			// These handlers run in addition to the base form's own OK and Cancel handling.
			if (ctrl != null)
				ctrl[0].Click += new EventHandler(this.OnCancelButtonClick);
			ctrl = form.Controls.Find("okButton", true);
			if (ctrl != null)
				ctrl[0].Click += new EventHandler(this.OnOkButtonClick);
			return form;
		}

		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			if (m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				// Clearing the snapshot stops EditValue from loading it a second time after the
				// dialog closes.
				m_savedChart = string.Empty;
			}
		}

		protected virtual void OnOkButtonClick(object sender, EventArgs e)
		{
			if (m_chart != null && m_chart.m_isWeb)
				m_savedChart = m_chart.SaveChartToString();
		}


		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			Image savedBackgroundImage = null;
			if (m_chart != null)
			{
				// The whole chart is serialized before editing, and the background image is kept
				// separately so it can be put back after the dialog.
				m_savedChart = m_chart.SaveChartToString();
				savedBackgroundImage = m_chart.BackgroundImage;
				if (!m_chart.m_isWeb)
					m_chart.chartPropsEditorCount++;
			}
			object ret = base.EditValue(context, provider, value);
			if (m_chart != null)
			{
				if (savedBackgroundImage != m_chart.BackgroundImage)
					m_chart.BackgroundImage = savedBackgroundImage;
				if (m_chart.m_isWeb)
				{
					// In web mode the snapshot is reloaded here; after OK it holds the accepted
					// state, after Cancel it is already empty, so nothing is loaded twice.
					if (this.m_savedChart.Length > 0)
					{
						m_chart.LoadChartFromString(m_savedChart);
						m_savedChart = string.Empty;
						return ret;
					}
				}
				else
				{
					m_chart.chartPropsEditorCount--;
				}
			}
			return ret;
		}

        /// <summary>
		/// collapses the tree node by setting its Expanded property through reflection
		/// </summary>
		/// <param name="treeNode"></param>
        internal static void ResetExpanded(Object treeNode)
		{
			try
			{
				PropertyInfo pi = treeNode.GetType().GetProperty("Expanded");
				if (pi != null) pi.SetValue(treeNode, false, null);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Together with CreateInstance returning null, this keeps the collection's membership
		/// fixed.
		/// </summary>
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

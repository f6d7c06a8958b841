/*
 * Edits a VisualEffectsStyleCollection in a read-only, preordered dialog. Before the dialog opens,
 * the editor saves the collection's boxCollection as a string, and Cancel reloads that string. On
 * web charts it subscribes to the icc CollectionChanged event so that each change calls
 * OnChartChanged. After the dialog closes, it reloads the saved string and unsubscribes. On other
 * charts it raises chartPropsEditorCount while the dialog is open.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Text;
using C1.Win.DorviRoBase;
				
namespace C1.Win.DorviRo
{
	[ EditorBrowsable(EditorBrowsableState.Never)]
	public class VisualEffectsStyleCollectionEditor : c1PreorderedReadOnlyCollectionEditor
	{
		private VisualEffectsStyleCollection style;
		private C1.Win.DorviRo.DorviRo _chart;
		/// <summary>
		/// Holds the snapshot of boxCollection. On web charts, OK replaces it with the accepted
		/// state.
		/// </summary>
		string _saved = "";

		public VisualEffectsStyleCollectionEditor(Type type)
			: base(type)
		{
		}


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is VisualEffectsStyleCollection)
			{
				style = (VisualEffectsStyleCollection)value;
				if (style != null && style.boxCollection != null)
				{
					_saved = (string)(style.boxCollection).SaveToString();
					this._chart = style.boxCollection.chart;
					if (this._chart != null)
						if (this._chart.m_isWeb)
							style.boxCollection.icc.CollectionChanged += new EventHandler(icc_CollectionChanged);
						else
							this._chart.chartPropsEditorCount++;
				}

			}


			object ret = base.EditValue(context, provider, value);
			if (this._chart != null)
			{
				if (this._chart.m_isWeb)
				{
					if (style != null && style.boxCollection != null)
					{
						// On web charts the collection is restored here. It gets the pre-edit
						// state after Cancel, or the state captured at OK.
						if (_saved != null)
							style.boxCollection.LoadFromString(_saved);
						// A new delegate for the same method and target compares equal, so this
						// removes the handler that was added earlier.
						style.boxCollection.icc.CollectionChanged -= new EventHandler(icc_CollectionChanged);
						return ret;
					}
				}
				else
				{
					// This matches the increment made before the dialog for non-web charts.
					this._chart.chartPropsEditorCount--;
				}
			}
			return ret;
		}

		private void icc_CollectionChanged(object sender, EventArgs e)
		{
			// Each change to the collection on a web chart notifies the chart.
			if(this._chart!=null)
				this._chart.OnChartChanged();
		}


		protected override void OnOkButtonClick(object sender, EventArgs e)
		{
			base.OnOkButtonClick (sender, e);
			if(this._chart !=null && this._chart.m_isWeb)
				_saved = (string)style.boxCollection.SaveToString();
		}
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			base.OnCancelButtonClick (sender, e);
			if(style!=null && style.boxCollection!=null && _saved!=null)
				style.boxCollection.LoadFromString(_saved);
		}
	}
}

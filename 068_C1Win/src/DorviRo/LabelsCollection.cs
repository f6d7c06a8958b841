/*
 * Holds the public Label objects of one ChartLabels owner on top of CollectionBase. Additions made
 * through List run OnInsert, which gives each label its chart, a style derived from the owner's
 * default style and a unique generated name. Each insert, removal and clear tells the owner to
 * invalidate its labels. The nested editor routes designer create and delete through the
 * collection and restores chart images when editing is cancelled.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Util;
using C1.Win.DorviRo;
using C1.Win.DorviRo.Designer;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	[Editor(typeof(LabelsCollection.c1CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class LabelsCollection : System.Collections.CollectionBase
	{
		private ChartLabels m_Owner = null;
		#region instance members
		#region properties
		#region public properties
		#region CollectionBase members
		[RefreshProperties(RefreshProperties.All)]
		[Localization.Localized("Gets the specified label from the collection by numeric index")]
		public Label this[int index]
		{
			get
			{
				return (Label)List[index];
			}
		}

		[Localization.Localized("Gets the specified label from the collection by name")]
		public Label this[string name]
		{
			get
			{
				// Linear search by Name in which the first match wins and null is returned when
				// none matches, so a duplicate name hides later labels.
				int count = Count;
				for (int i = 0; i < count; ++i)
				{
					Label lbl = this[i];
					if (lbl.Name == name)
					{
						return lbl;
					}
				}
				return null;
			}
		}
		#endregion
		#endregion
		#region internal properties
		internal DorviRo _chart
		{
			get
			{
				if (m_Owner == null)
				{
					return null;
				}
				return m_Owner._chart;
			}
		}
		#endregion
		#endregion
		#region methods
		#region constructors
		public LabelsCollection()
			: base()
		{
		}
		/// <summary>
		/// Needs an owner: each source label is rebuilt for the owner's chart and default style,
		/// copied, wrapped anew and added through List so it runs the insert hooks.
		/// </summary>
		internal void CopyFrom(LabelsCollection A_0)
		{
			this.Clear();
            foreach (Label cdla in A_0)
            {
				ChartLabel cdlk = cdla._label.CreateForChart(m_Owner._chart, m_Owner._defaultLabelStyle);
				cdlk.CopyFrom(cdla._label);
				Label cdlb = new Label(cdlk);
				this.AddLabel(cdlb);
            }
		}

		public LabelsCollection(ChartLabels labels)
			: base()
		{
			m_Owner = labels;
		}
		#endregion
		#region internal methods
		internal void SetOwner(ChartLabels A_0)
		{
			m_Owner = A_0;
		}
		internal void NotifyOwner()
		{
			if (m_Owner != null)
			{
				m_Owner.InvalidateLabels();
			}
		}
		#endregion
		#region public methods
		/// <summary>
		/// Does nothing until the collection reaches a chart, then fills only the missing parts:
		/// chart, style, then name.
		/// </summary>
		internal void EnsureLabelDefaults(ChartLabel A_0)
		{
			if (this._chart != null)
			{
				if (A_0._chart == null)
				{
					A_0._chart = this._chart;
				}

				if (A_0.Style == null)
				{
					baseChartStyle cdls = m_Owner._defaultLabelStyle.a(null);
					A_0.StyleName = cdls.u();
					A_0.setStyle(cdls);
				}
				if (A_0.LabelName == null || A_0.LabelName.Length == 0)
				{
					// Names are tried as Label0, Label1, and so on, against existing names by hash
					// code; with Label0 and Label1 present the new label gets Label2. During
					// OnInsert the new label is not in the list yet, so it is never compared with
					// itself.
					int ll = 0;
					while (true)
					{
						string cdlk = "Label" + ll.ToString();
						long cdjh = cdlk.GetHashCode();
						bool cdla = true;
						foreach (Label l in this)
						{
							if (cdjh == l.Name.GetHashCode())
							{
								cdla = false;
								break;
							}
						}
						if (cdla)
						{
							A_0.LabelName = cdlk;
							return;
						}
						ll++;
					}
				}
			}
		}
		#endregion
		#region internal methods
		internal int AddLabel(Label A_0)
		{
			return List.Add(A_0);
		}
		internal void InsertLabel(int A_0, Label A_1)
		{
			List.Insert(A_0, A_1);
		}
		#endregion
		#endregion
		/// <summary>
		/// Uses InnerList, which skips OnInsert and OnInsertComplete, so defaults are applied here
		/// directly and the owner is not notified.
		/// </summary>
		public Label AddNewLabel()
		{
			Label cdlk = new Label(new ChartLabel());
			this.EnsureLabelDefaults(cdlk._label);
			this.InnerList.Add(cdlk);
			return cdlk;
		}
		public Label InsertNewLabel(int index)
		{
			Label cdlk = new Label(new ChartLabel());
			this.EnsureLabelDefaults(cdlk._label);
			this.InnerList.Insert(index, cdlk);
			return cdlk;
		}
		public void Remove(Label label)
		{
			this.List.Remove(label);
		}
		public void RemoveAll()
		{
			// Clear does not run OnRemove, so each label is disposed here first; Clear's
			// OnClearComplete notifies the owner, and the call after it does so again.
			for (int ll = Count - 1; ll >= 0; --ll)
				this[ll].Dispose();
			Clear();
			NotifyOwner();
		}

		#region CollectionBase members
		public int IndexOf(Label lbl)
		{
			return this.List.IndexOf(lbl);
		}
		protected override void OnInsert(int index, object value)
		{
			// Applies defaults before the base insert, so a label added through List is complete
			// when it lands in the list.
			this.EnsureLabelDefaults(((Label)value)._label);
            base.OnInsert(index, value);
		}
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            this.NotifyOwner();
        }
		protected override void OnRemove(int index, object value)
		{
			// Runs for Remove and other List removals, disposing the label before it leaves the
			// list.
			Label cdla = (Label)value;
			cdla.Dispose();
			this.NotifyOwner();
		}

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.NotifyOwner();
        }
        #endregion
		#endregion
		#region special classes
		#region c1CollectionEditor
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public class c1CollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
		{
			private Image[] savedImages;
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance(inst);
				Label lbl = (Label)inst;
				if (lbl != null && m_value != null)
				{
					LabelsCollection al = m_value as LabelsCollection;
					if (al != null)
					{
						al.Remove(lbl);
					}
				}
			}

			protected override object CreateInstance(Type type)
			{
				// Labels requested by the editor are created through AddNewLabel, so they already
				// sit in the collection with defaults; DestroyInstance removes them again.
				if (type.Equals(typeof(Label)) && m_value != null)
				{
					LabelsCollection al = m_value as LabelsCollection;
					if (al != null)
					{
						return al.AddNewLabel();
					}
				}
				return base.CreateInstance(type);
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				// Keeps the chart and a snapshot of its images before the edit so that a cancel
				// can put them back.
				if (value is LabelsCollection)
				{
					LabelsCollection al = (LabelsCollection)value;
					m_chart = al._chart;
					//save the state of images in controls
					savedImages = ChartDesignerUtilities.GetChartImages((DorviRo)m_chart);
				}
				return base.EditValue(context, provider, value);
			}

			protected override void OnEditObjectChanged(object value)
			{
				//prepare the collection
				if (value != null && value is LabelsCollection)
				{
					LabelsCollection al = (LabelsCollection)value;
					al.NotifyOwner();
				}
			}

			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				base.OnCancelButtonClick(sender, e);
                //restore the states of images in controls
				if (savedImages != null && m_chart != null)
				{
					ChartDesignerUtilities.SetChartImages((DorviRo)m_chart, savedImages);
				}
			}
		}
		#endregion
		#endregion
	}
}

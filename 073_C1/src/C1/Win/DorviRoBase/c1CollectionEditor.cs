namespace C1.Win.DorviRoBase
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;

	/// <summary>
	/// UI type editor for classes representing values.
	/// gets/restores values when edit form is displayed/closed.
	/// </summary>
	public class c1CollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Constructor.
		/// Saves the type of items that the collection is to store.
		/// </summary>
		/// <param name="type"></param>
		public c1CollectionEditor(Type type) : base(type)
		{
		}


		#region Collection form
		/// <summary>
		/// Gets form caption.
		/// </summary>
		/// <returns></returns>
		protected virtual string getFormCaption()
		{
			return null;
		}
		/// <summary>
		/// Invoked when the specified object is changed
		/// (a series, an axis or a label was added/removed/restored).
		/// </summary>
		protected virtual void OnEditObjectChanged(object value)
		{
		}


		/// <summary>
		/// Create modified collection form.
		/// </summary>
		/// <returns></returns>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			PropertyGrid grid = null;
			string text = this.getFormCaption();
			if(text!=null) form.Text = text;
			foreach(Control ctrl in form.Controls)
				switch(ctrl.Name)
				{
					case "cancelButton":
						ctrl.Click+=new EventHandler(OnCancelButtonClick);
						break;
					case "propertyBrowser":
						grid = (PropertyGrid)ctrl;
						grid.HelpVisible = true;
						break;
				}
			return form;
		}
		#endregion


		#region UI Editors
		/// <summary>
		/// The value being edited.
		/// </summary>
		protected object m_value;
		/// <summary>
		/// The chart this form belongs to.
		/// </summary>
		protected baseChart m_chart;
		/// <summary>
		/// The collection items computed when edit form is opened.
		/// </summary>
		protected object[] m_objs;
		/// <summary>
		/// The saved chart contents as a string.
		/// </summary>
		protected string m_savedChart = string.Empty;

		/// <summary>
		/// Updates layout and collects the values. To be implemented in derived classes.
		/// Invoked before editing values is performed.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image img = null;
			if(m_chart!=null)
			{
				m_savedChart = m_chart.SaveChartToString();
				img = m_chart.BackgroundImage;
			}
			m_value = value;

			object rval = base.EditValue (context, provider, value);

			OnEditObjectChanged(m_value);
			if(m_chart!=null && !ReferenceEquals(img, m_chart.BackgroundImage))
				m_chart.BackgroundImage = img;
			return rval;
		}

		/// <summary>
		/// Destroys the specified instance of the object.
		/// </summary>
		/// <param name="inst">The object to destroy.</param>
		protected override void DestroyInstance(object inst)
		{
			try
			{
				base.DestroyInstance(inst);
			}
			catch(ArgumentException)
			{
				// Unable to get the variable to destroy.
			}
			OnEditObjectChanged(m_value);
		}

		/// <summary>
		/// Manages pressing the "Cancel" button.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">Additional information about the event</param>
		protected virtual void OnCancelButtonClick(object sender, System.EventArgs e)
		{
			if(m_chart!=null && m_savedChart.Length>0)
			{
				// restore chart layout/properties
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}

		/// <summary>
		/// Saves the items of the collection.
		/// </summary>
		protected virtual void SaveItems(object value)
		{
			IList list = value as IList;
			if(list!=null)
			{
				int cnt = list.Count;
				m_objs = new object[list.Count];
				for(int i=0; i<cnt; i++)
				{
					ICloneable item = list[i] as ICloneable;
					m_objs[i] = item!=null ? item.Clone() : list[i];
				}
			}
			else
				m_objs = null;
		}
		/// <summary>
		/// Restores items in the collection using backup.
		/// </summary>
		protected virtual void RestoreItems(object value)
		{
			if(m_objs!=null)
			{
				IList list = value as IList;
				if(list!=null)
				{
					list.Clear();
					int cnt = m_objs.Length;
					for(int i=0; i<cnt; i++) if(m_objs[i]!=null) list.Add(m_objs[i]);
				}
				m_objs = null;
			}
		}
		#endregion
	}

}

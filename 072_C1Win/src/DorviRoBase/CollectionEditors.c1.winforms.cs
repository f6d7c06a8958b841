using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Collection editor that snapshots the chart as a string before editing and reloads it when
	/// the form's Cancel button is clicked. Derived editors set m_chart; while it is null, no
	/// snapshot is taken and Cancel restores nothing.
	/// </summary>
	public class c1CollectionEditor : CollectionEditor
    {
        protected object		m_value = null;
        protected baseChart		m_chart = null;
		protected string		m_savedChart = string.Empty;
        protected CollectionEditor.CollectionForm m_collectionForm = null;
        /// <summary>
        /// When true, items the form lists as removed are also taken out of the edited collection
        /// as soon as Remove is clicked.
        /// </summary>
        protected bool			m_removeOldItems = false;
		protected object[]		m_objs = null;

		public c1CollectionEditor(Type type) : base(type)
		{
		}

		protected virtual string getFormCaption() 
		{
			return null;
		}
		protected virtual void OnEditObjectChanged(object value)
		{
		}

		/// <summary>
		/// The form's child controls are found by their Windows Forms names, so these handlers
		/// attach only when the base form uses those names.
		/// </summary>
		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
            CollectionEditor.CollectionForm f = base.CreateCollectionForm();
            PropertyGrid grid = null;

			// set caption
			string s = getFormCaption();
			if (s != null)
			{
				f.Text = s;
			}

            // remove some stuff from the collection editor
            if (m_removeOldItems)
                m_collectionForm = f;
            foreach (Control c in f.Controls)
			{
                switch (c.Name)
				{
					case "cancelButton":
						c.Click += new System.EventHandler(OnCancelButtonClick);
						break;
					case "removeButton":
						if (m_removeOldItems)
                            c.Click += new System.EventHandler(OnRemoveButtonClickPrivate);
						break;
					case "propertyBrowser":
						grid = (PropertyGrid)c;
						grid.HelpVisible = true;
						break;
				}
			}
			return f;
		}

        /// <summary>
        /// The snapshot is taken before the form opens, so a Cancel inside base.EditValue can
        /// restore it.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // save chart state
            Image savedBackgroundImage = null;
            if (m_chart != null) 
			{
				m_savedChart = m_chart.SaveChartToString();
				savedBackgroundImage = m_chart.BackgroundImage;
			}
			
			// perfom edit
            m_value = value;
            // m_value is set before the form runs because DestroyInstance and the remove handler
            // read it during the edit.
            object v = base.EditValue(context, provider, value);

			// notify changes
			OnEditObjectChanged(m_value);

			// restore background image
			if (m_chart != null && savedBackgroundImage != m_chart.BackgroundImage)
			{
				m_chart.BackgroundImage = savedBackgroundImage;
			}

			return v;
		}

		/// <summary>
		/// An ArgumentException from destroying an instance is swallowed so the edit can continue;
		/// listeners are notified either way.
		/// </summary>
		protected override void DestroyInstance(object inst)
		{
			try 
			{
				// seems to choke if removing datasource that was added afterdesign time
				// will ignore for now
				base.DestroyInstance(inst);
			} 
			catch (ArgumentException)
			{
			}
			OnEditObjectChanged(m_value);
		}

		/// <summary>
		/// The snapshot is cleared after use, so a second Cancel in the same session does not
		/// reload it again.
		/// </summary>
		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			// restore, if given
			if (m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
        }
		protected virtual void OnOkButtonClick(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Only ICloneable items are copied; other items are saved as they are, so restore puts
        /// them back.
        /// </summary>
        protected virtual void SaveItems(object value)
        {
            // save item so we can remove ones not in edited collection later
            IList l = value as IList;
            if (l != null)
            {
                int n = l.Count;
                m_objs = new object[l.Count];
                for (int i = 0; i < n; i++)
                {
                    ICloneable c = l[i] as ICloneable;
                    m_objs[i] = c != null ? c.Clone() : l[i];
                }
            }
            else
                m_objs = null;
        }
        /// <summary>
        /// The list is cleared and refilled with the saved clones, so restored items are copies,
        /// not the original instances. Does nothing unless SaveItems ran first.
        /// </summary>
        protected virtual void RestoreItems(object value)
        {
            // remove new items added in collection editor
            if (m_objs != null)
            {
                IList l = value as IList;
                if (l != null)
                {
                    l.Clear();
                    int n = m_objs.Length;
                    for (int i = 0; i < n; i++)
                    {
                        if (m_objs[i] != null)
                            l.Add(m_objs[i]);
                    }
                }
                m_objs = null;
            }                    
        }

        #region private implementation
        /// <summary>
        /// Reads the form's non-public "removedItems" list through reflection. If that field is
        /// missing, fi is null and GetValue throws.
        /// </summary>
        private void OnRemoveButtonClickPrivate(object sender, EventArgs e)
        {
            if (m_removeOldItems && m_collectionForm != null)
            {
                FieldInfo fi = m_collectionForm.GetType().GetField("removedItems", BindingFlags.GetField | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ArrayList removedItems = (ArrayList)fi.GetValue(m_collectionForm);
                int pos = 0;
                CollectionBase l = null;
                if (removedItems != null && removedItems.Count > 0)
                {
                    // Throws InvalidCastException if the edited value is not a CollectionBase.
                    l = (CollectionBase)m_value;
                    if (l != null)
                    {
                        // NOTE: the IndexOf method fails for some reason, so we have to do it the 'hard' way
                        foreach (object o in removedItems)
                        {
                            // Linear search by Equals; pos equal to Count means no match, and
                            // nothing is removed then.
                            pos = 0;
                            foreach (object d in l)
                            {
                                if (d.Equals(o))
                                    break;
                                else
                                    pos++;
                            }
                            if (pos < l.Count)
                                l.RemoveAt(pos);
                        }
                        // The list is cleared and the field set to null so the base form does not
                        // process these removals a second time.
                        removedItems.Clear();
                        fi.SetValue(m_collectionForm, null);
                    }
                }
            }
        }
        #endregion 
	}

    /// <summary>
    /// Editor that lets items be edited and reordered but not added or removed: Add and Remove are
    /// hidden, CanRemoveInstance refuses and CreateInstance yields null.
    /// </summary>
    public class c1ReadOnlyCollectionEditor : CollectionEditor
    {
        protected internal Control m_upButton = null;
        protected internal Control m_downButton = null;
        protected internal PropertyGrid m_propGrid = null;
        protected internal Form m_form = null;
        protected baseChart m_chart = null;
		protected string m_savedChart = string.Empty;

        public c1ReadOnlyCollectionEditor(Type type)
            : base(type)
        {
        }

		protected virtual string getFormCaption() 
		{
			return null;
		}

		protected virtual void OnUpButtonClick(object sender, EventArgs e)
		{
		}
		protected virtual void OnDownButtonClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Forces Up and Down back on whenever something is selected, overriding the base form
		/// disabling them. Assumes both buttons were found, otherwise it throws
		/// NullReferenceException.
		/// </summary>
		protected virtual void OnEnabledChanged(object sender, EventArgs e)
		{
			object co = GetCurrentObject();
			if (co == null)
				return;
			if (!m_upButton.Enabled)
				m_upButton.Enabled = true;
			if (!m_downButton.Enabled)
				m_downButton.Enabled = true;
		}

		protected object GetCurrentObject()
		{
			object r = null;
			if (m_propGrid != null)
				r = m_propGrid.SelectedObject;
			return r;
		}
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm f = base.CreateCollectionForm();
			// set caption
			string s = getFormCaption();
			if (s != null)
			{
				f.Text = s;
			}
			// remove some stuff from the collection editor
			foreach (Control c in f.Controls)
			{
				switch (c.Name)
				{
					case "addButton":
					case "removeButton":
						c.Visible = false;
						break;
					case "upButton":
						m_upButton = c;
						c.EnabledChanged += new EventHandler(OnEnabledChanged);
						c.Click += new EventHandler(OnUpButtonClick);
						break;
					case "downButton":
						m_downButton = c;
						c.EnabledChanged += new EventHandler(OnEnabledChanged);
						c.Click += new EventHandler(OnDownButtonClick);
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)c;
						m_propGrid.HelpVisible = true;
                        m_propGrid.SelectedObjectsChanged += new EventHandler(OnSelectedObjectsChanged);
						break;
					case "cancelButton":
						c.Click += new EventHandler(OnCancelButtonClick);
						break;
				}
			}
			return f;
        }

        protected virtual void OnCancelButtonClick(object sender, EventArgs e)
        {
            // restore, if given
            if (m_chart != null && m_savedChart.Length > 0)
            {
                m_chart.LoadChartFromString(m_savedChart);
                m_savedChart = string.Empty;
            }
        }
        protected virtual void OnOkButtonClick(object sender, EventArgs e)
		{
		}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // save chart state
            Image savedBackgroundImage = null;
            if (m_chart != null)
            {
                m_savedChart = m_chart.SaveChartToString();
                savedBackgroundImage = m_chart.BackgroundImage;
            }

            object v = base.EditValue(context, provider, value);

            // restore background image
            if (m_chart != null && savedBackgroundImage != m_chart.BackgroundImage)
            {
                m_chart.BackgroundImage = savedBackgroundImage;
            }

            return v;
        }

        protected override bool CanRemoveInstance(object obj)
        {
            return false;
        }

        /// <summary>
        /// Up and Down are enabled only while the grid has a selected object.
        /// </summary>
        protected virtual void OnSelectedObjectsChanged(object sender, EventArgs e)
		{
			bool enable = GetCurrentObject() != null;
			if (m_upButton != null)
				m_upButton.Enabled = enable;
			if (m_downButton != null)
				m_downButton.Enabled = enable;
        }

        protected override object CreateInstance(Type type)
        {
            return null;
        }
    }

#if REPEATED_TYPE // built from 069_C1's copy
    /// <summary>
    /// Editor for a fixed, ordered collection: Add, Remove, Up and Down are all hidden, so only
    /// item properties can change.
    /// </summary>
    public class c1PreorderedReadOnlyCollectionEditor : CollectionEditor
    {
        protected internal PropertyGrid m_propGrid = null;
        protected baseChart m_chart = null;
        protected string m_savedChart = string.Empty;

        public c1PreorderedReadOnlyCollectionEditor(Type type)
            : base(type)
        {
        }

        protected virtual string getFormCaption() 
		{
			return null;
		}

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm f = base.CreateCollectionForm();
            PropertyGrid grid = null;
			// set caption
			string s = getFormCaption();
			if (s != null)
			{
				f.Text = s;
			}
            // remove some stuff from the collection editor
            foreach (Control c in f.Controls)
            {
                switch (c.Name)
                {
                    case "addButton":
                    case "removeButton":
                    case "upButton":
                    case "downButton":
                        c.Visible = false;
                        break;
                    case "propertyBrowser":
                        grid = (PropertyGrid)c;
                        grid.HelpVisible = true;
                        break;
                    case "cancelButton":
                        c.Click += new EventHandler(OnCancelButtonClick);
                        break;
                }
            }
            return f;
        }

        protected virtual void OnCancelButtonClick(object sender, EventArgs e)
        {
            // restore, if given
            if (m_chart != null && m_savedChart.Length > 0)
            {
                m_chart.LoadChartFromString(m_savedChart);
                m_savedChart = string.Empty;
            }
        }

        protected virtual void OnOkButtonClick(object sender, EventArgs e)
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // save chart state
            Image savedBackgroundImage = null;
            if (m_chart != null)
            {
                m_savedChart = m_chart.SaveChartToString();
                savedBackgroundImage = m_chart.BackgroundImage;
            }

            object v = base.EditValue(context, provider, value);

            // restore background image
            if (m_chart != null && savedBackgroundImage != m_chart.BackgroundImage)
            {
                m_chart.BackgroundImage = savedBackgroundImage;
            }

            return v;
        }
        // Collapses a grid entry through reflection, since Expanded is not reachable otherwise.
        internal static void CollapseGridEntry(Object ge)
        {
            // Any failure, including a null ge, is ignored, leaving the entry as it was.
            try
            {
                Type t = ge.GetType();
                PropertyInfo pe = t.GetProperty("Expanded");
                if (pe != null)
                    pe.SetValue(ge, false, null);
            }
            catch
            { }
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
#endif
}

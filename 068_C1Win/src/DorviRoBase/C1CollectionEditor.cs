/*
 * Three CollectionEditor subclasses adapt the designer's collection dialog for chart collections.
 * When the form is created, each finds its child controls by Name, takes the caption from
 * getFormCaption, shows the property grid's help pane and hooks Cancel. Around each edit,
 * EditValue saves the chart to a string and remembers its background image. Cancel reloads that
 * string, and the image is put back after the dialog closes if it changed. The general editor can
 * also take removed items out of the list itself and snapshot or restore item copies. The two
 * read-only variants hide Add and Remove, refuse removal and create no items, and one also hides
 * the reorder buttons.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Reflection;
using System.Drawing;
using System.Data;

namespace C1.Win.DorviRoBase
{
	#region c1CollectionEditor
	///<summary>
	///The <see cref="c1CollectionEditor"/> is the base class for series editors, axes collection editors and so on.
	///</summary>
	public class c1CollectionEditor : CollectionEditor
	{
		public c1CollectionEditor(Type type) : base( type )
		{
		}

		/// <summary>
		/// Returning null keeps the caption CollectionEditor assigns; a subclass returns a string
		/// to replace it.
		/// </summary>
		protected virtual string getFormCaption()
		{ 
			return null;
		}

		/// <summary>
		/// The collection under edit, stored by EditValue and used by OnEditObjectChanged and
		/// OnRemoveButtonClick.
		/// </summary>
		protected object m_value = null;

		/// <summary>
		/// Hook run after the dialog closes and after each DestroyInstance, with the edited
		/// collection; empty here.
		/// </summary>
		protected virtual void OnEditObjectChanged( object value )
		{
		}

		/// <summary>
		/// Stays null unless a subclass assigns it; while it is null, EditValue and Cancel leave
		/// the chart alone.
		/// </summary>
		protected baseChart m_chart = null;

		/// <summary>
		/// Chart state saved at the start of EditValue; empty means there is nothing to restore.
		/// </summary>
		protected string m_savedChart = string.Empty;

		protected CollectionForm m_collectionForm = null;

		/// <summary>
		/// Must be set before the form is created; it decides whether the form is kept and whether
		/// Remove clicks are hooked.
		/// </summary>
		protected bool m_removeOldItems = false;

		protected override CollectionForm CreateCollectionForm()
		{
			var collectionForm = base.CreateCollectionForm();

			PropertyGrid propGrid = null;
			string text = getFormCaption();
			if(text != null)
			{
				collectionForm.Text = text;
			}

			if(m_removeOldItems)
			{
				m_collectionForm = collectionForm;
			}

			// Controls are matched by the names CollectionForm gives them; a name that is not
			// found simply leaves that hook unset.
			foreach (Control c1 in collectionForm.Controls)
			{
				switch(c1.Name)
				{
					case "cancelButton":
						c1.Click += new EventHandler(OnCancelButtonClick);
						break;
					case "removeButton":
						if(m_removeOldItems)
						{
							c1.Click += new EventHandler(OnRemoveButtonClick);
						}
						break;
					case "propertyBrowser":
						propGrid = (PropertyGrid)c1;
						propGrid.HelpVisible = true;
						break;
				}
			}

			return collectionForm;
		}

		/// <summary>
		/// The snapshot is taken before base.EditValue, which returns only when the modal dialog
		/// closes, so OnEditObjectChanged sees the final list.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image saveImage = null;
			if(m_chart != null)
			{
				m_savedChart = m_chart.SaveChartToString();
				saveImage = m_chart.BackgroundImage;
			}
			m_value = value;
			object result = base.EditValue(context, provider, value);
			OnEditObjectChanged(m_value);
			// This is a reference comparison, so any different image object, including null, is
			// reverted to the one saved before editing.
			if(m_chart != null && saveImage != m_chart.BackgroundImage)
			{
				m_chart.BackgroundImage = saveImage;
			}
			return result;
		}

		protected override void DestroyInstance(object inst)
		{
			// An ArgumentException from the base destroy is swallowed so the change hook below
			// still runs.
			try
			{
				base.DestroyInstance(inst);
			}
			catch(ArgumentException)
			{}
			OnEditObjectChanged(m_value);
		}

		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Restores only once: clearing m_savedChart makes a later Cancel, or one with no
			// snapshot, do nothing.
			if(m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}

		private void OnRemoveButtonClick(object sender, EventArgs e)
		{
			if ( m_removeOldItems && m_collectionForm != null )
			{
				// Reads CollectionForm's non-public removedItems list through reflection.
				FieldInfo fi = m_collectionForm.GetType().GetField( "removedItems", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField ); 
				ArrayList removedItems = (ArrayList)fi.GetValue( m_collectionForm );
				if ( removedItems != null && removedItems.Count > 0 )
				{
					// The edited value is cast to CollectionBase; a null value skips the removal,
					// and any other type throws InvalidCastException.
					var t = ( CollectionBase )m_value;
					if ( t != null )
					{
						foreach ( object obj in removedItems )
						{
							// Linear search with Equals, where i stops at the first match or
							// reaches Count. Removing B from [A,B,C] gives i=1, and RemoveAt(1)
							// leaves [A,C]. Removing D gives i=3, which is not below Count, so
							// nothing is removed.
							int i = 0;
							foreach ( object o in t )
							{
								if ( o.Equals( obj ) )
									break;
								i ++;
							}
							if ( i < t.Count )
							{
								t.RemoveAt( i );
							}
						}
						
						// Emptying the list and setting the field to null leaves the form with no
						// record of these removals.
						removedItems.Clear();
						fi.SetValue( m_collectionForm, null );
					}
				}
			}
		}

		protected virtual void OnOkButtonClick(object sender, EventArgs e)
		{}

		/// <summary>
		/// Filled by SaveItems and used up by RestoreItems; null means there is no snapshot.
		/// </summary>
		protected object[] m_objs = null;

		/// <summary>
		/// ICloneable items are cloned so that later edits to the live items do not alter the
		/// snapshot; a value that is not an IList clears the snapshot.
		/// </summary>
		protected virtual void SaveItems(object value)
		{
			var ilist = value as IList;
			if(ilist != null)
			{
				int count = ilist.Count;
				// Items that are not ICloneable are saved as they are, so restore puts them back.
				m_objs = new object[ilist.Count];
				for(int i = 0; i < count; i++)
				{
					var icloneable = ilist[i] as ICloneable;
					m_objs[i] = icloneable != null ? icloneable.Clone() : ilist[i];
				}
			}
			else
			{
				m_objs = null;
			}
		}

		/// <summary>
		/// Replaces the list's contents with the snapshot, skipping null entries, so a snapshot
		/// [A', null, C'] restores two items. The snapshot is then dropped even when the value is
		/// not an IList, so a second call does nothing.
		/// </summary>
		protected virtual void RestoreItems(object value)
		{
			if(m_objs != null)
			{
				var ilist = value as IList;
				if(ilist != null)
				{
					ilist.Clear();
					for(int i = 0, count = m_objs.Length; i < count; i++)
					{
						if(m_objs[i] != null)
						{
							ilist.Add(m_objs[i]);
						}
					}
				}
				m_objs = null;
			}
		}
	}
	#endregion

	#region c1ReadOnlyCollectionEditor
	///<summary>
	///The <see cref="c1ReadOnlyCollectionEditor"/> is the base class for read-only collection editors.
	///</summary>
	public class c1ReadOnlyCollectionEditor : CollectionEditor
	{
		public c1ReadOnlyCollectionEditor(Type type) : base(type)
		{
		}

		protected virtual string getFormCaption()
		{ 
			return null;
		}

		protected internal Control m_upButton = null;

		protected internal Control m_downButton = null;

		protected internal PropertyGrid m_propGrid = null;

		protected internal Form m_form = null;

		protected virtual void OnUpButtonClick(object sender, EventArgs e)
		{}

		protected virtual void OnDownButtonClick(object sender, EventArgs e)
		{}

		/// <summary>
		/// While an item is selected, both move buttons are forced back on whenever either changes
		/// enabled state. Each is set only if disabled, so the EnabledChanged this raises finds it
		/// already enabled and stops.
		/// </summary>
		protected virtual void OnEnabledChanged(object sender, EventArgs e)
		{
			if( GetCurrentObject() == null )
			{
				return;
			}

			if( !m_upButton.Enabled )
			{
				m_upButton.Enabled = true;
			}

			if( !m_downButton.Enabled )
			{
				m_downButton.Enabled = true;
			}
		}

		/// <summary>
		/// Returns null until CreateCollectionForm has found the property grid.
		/// </summary>
		protected object GetCurrentObject()
		{
			object result = null;
			if( m_propGrid != null )
			{
				result = m_propGrid.SelectedObject;
			}
			return result;
		}

		protected override CollectionForm CreateCollectionForm()
		{
			var collectionForm = base.CreateCollectionForm();

			string text = getFormCaption();
			if(text != null)
			{
				collectionForm.Text = text;
			}

			foreach(Control ctrl in collectionForm.Controls)
			{
				switch(ctrl.Name)
				{
					// Hiding Add and Remove leaves only reordering and editing of the existing
					// items.
					case "addButton":
					case "removeButton":
						ctrl.Visible = false;
						break;
					case "upButton":
						m_upButton = ctrl;
						ctrl.EnabledChanged += new EventHandler(OnEnabledChanged);
						ctrl.Click += new EventHandler(OnUpButtonClick);
						break;
					case "downButton":
						m_downButton = ctrl;
						ctrl.EnabledChanged += new EventHandler(OnEnabledChanged);
						ctrl.Click += new EventHandler(OnDownButtonClick);
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)ctrl;
						m_propGrid.HelpVisible = true;
						m_propGrid.SelectedObjectsChanged += new EventHandler(OnSelectedObjectsChanged);
						break;
					case "cancelButton":
						ctrl.Click += new EventHandler(OnCancelButtonClick);
						break;
				}
			}
			return collectionForm;
		}

		protected baseChart m_chart = null;

		protected string m_savedChart = string.Empty;

		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			if(m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}

		protected virtual void OnOkButtonClick(object sender, EventArgs e)
		{}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image saveImage = null;
			if(m_chart != null)
			{
				m_savedChart = m_chart.SaveChartToString();
				saveImage = m_chart.BackgroundImage;
			}
			object result = base.EditValue(context, provider, value);
			if(m_chart != null && saveImage != m_chart.BackgroundImage)
			{
				m_chart.BackgroundImage = saveImage;
			}
			return result;
		}

		/// <summary>
		/// Returning false for every object keeps items from being removed.
		/// </summary>
		protected override bool CanRemoveInstance(object obj)
		{
			return false;
		}

		/// <summary>
		/// Both move buttons are enabled exactly when the grid shows a selection.
		/// </summary>
		protected virtual void OnSelectedObjectsChanged(object sender, EventArgs e)
		{
			bool enabled = ( GetCurrentObject() != null );
			if( m_upButton != null )
				m_upButton.Enabled = enabled;
			if( m_downButton != null )
				m_downButton.Enabled = enabled;
		}

        /// <summary>
        /// Returns null for any type, so the dialog makes no new items.
        /// </summary>
        protected override object CreateInstance(Type type)
        {
            return null;
        }
    }
	#endregion

	#region c1PreorderedReadOnlyCollectionEditor
	///<summary>
	///The <see cref="c1PreorderedReadOnlyCollectionEditor"/> is the base class for read-only collection editors with collapsable items.
	///</summary>
	public class c1PreorderedReadOnlyCollectionEditor : CollectionEditor
	{
		public c1PreorderedReadOnlyCollectionEditor(Type type) : base(type)
		{
		}

		protected virtual string getFormCaption()
		{ 
			return null;
		}

		protected internal PropertyGrid m_propGrid = null;

		protected override CollectionForm CreateCollectionForm()
		{
			var collectionForm = base.CreateCollectionForm();

			PropertyGrid propGrid = null;
			string text = getFormCaption();
			if(text != null)
			{
				collectionForm.Text = text;
			}

			// All four list buttons are hidden, so items keep their order. The grid is configured
			// but not stored, so m_propGrid stays null in this class.
			foreach(Control ctrl in collectionForm.Controls)
			{
				switch(ctrl.Name)
				{
					case "addButton":
					case "removeButton":
					case "upButton":
					case "downButton":
						ctrl.Visible = false;
						break;
					case "propertyBrowser":
						propGrid = (PropertyGrid)ctrl;
						propGrid.HelpVisible = true;
						break;
					case "cancelButton":
						ctrl.Click += new EventHandler(OnCancelButtonClick);
						break;
				}
			}
			return collectionForm;
		}

		protected baseChart m_chart = null;

		protected string m_savedChart = string.Empty;

		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			if(m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}

		protected virtual void OnOkButtonClick(object sender, EventArgs e)
		{}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Image saveImage = null;
			if(m_chart != null)
			{
				m_savedChart = m_chart.SaveChartToString();
				saveImage = m_chart.BackgroundImage;
			}
			object result = base.EditValue(context, provider, value);
			if(m_chart != null && saveImage != m_chart.BackgroundImage)
			{
				m_chart.BackgroundImage = saveImage;
			}
			return result;
		}

		/// <summary>
		/// Sets a public Expanded property to false by reflection. Items without the property are
		/// left alone, and exceptions, including one from a null item at GetType, are swallowed.
		/// </summary>
		internal static void CollapseItem( object item )
		{
			try
			{
				Type type = item.GetType();
				var prop = type.GetProperty("Expanded");
				if ( prop != null )
				{
					prop.SetValue(item, false, null);
				}
			}
			catch{}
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
	#endregion
}

using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Win.C1List;
using System.Drawing.Design;
using System.Drawing.Text;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Provides the UI for editing collection of <see cref="C1.Win.C1List.C1DataColumn"/>.
	/// </summary>
	internal class C1DataColumnCollectionEditor : CollectionEditor
	{
		#region Constructors & Destructor
		/// <summary>
		/// Initializes a new instance of the C1DataColumnCollectionEditor class using the specified type.
		/// </summary>
		/// <param name="type"></param>
		public C1DataColumnCollectionEditor(Type type): base(type)
		{
		}
		#endregion
		
		#region Fields
		private C1.Win.C1List.ListBase.Frame m_owner;
		private bool m_dirty;
		/// <summary>
		/// The PropertyGrid of CollectionForm.
		/// </summary>
		protected PropertyGrid m_propGrid;
		#endregion

		#region Overrides
		/// <summary>
		/// Indicates whether the specified column at it's index can be removed.
		/// </summary>
		/// <param name="inst"></param>
		/// <returns></returns>
		protected override bool CanRemoveInstance(Object inst)
		{
			// If it's possible to remove an element of collection, than we can supose that the collection is changed and need update
			m_dirty = true;

			// Obtain owner
			C1DataColumn column = inst as C1DataColumn;
			if (column != null)
				m_owner = column.m_owner;
				
			// Every data column may be removed; the frame view is cleaned up in DestroyInstance.
			return true;
		}

		/// <summary>
		/// Create an instance of the collection editor form.
		/// </summary>
		/// <returns></returns>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();

			// Search controls and subscribe event OK
			foreach(Control c in cf.Controls) 
			{
				switch(c.Name)
				{
					case "okButton":
						c.Click += new EventHandler(OnOK);
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)c;
						break;
				}
			}
			return cf;
		}
		#endregion

		#region Event Handling

		/// <summary>
		/// Refreshes the owner's layout and notifies about the column change.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnOK(Object sender, EventArgs e)
		{
			// Set on every OK, so a full layout is requested whenever an owner was recorded.
			m_dirty = true;
			if (m_owner == null && m_propGrid.SelectedObject is C1DataColumn)
				m_owner = ((C1DataColumn)m_propGrid.SelectedObject).m_owner;

			//refresh layout
			if (m_dirty && m_owner != null)
			{
				// Full layout makes the list rebuild its layout after column changes.
				m_owner.m_layout = LayoutEnum.Full;
			}

			//calls changed event
			object column = m_propGrid.SelectedObject;
			// Only the selected column is notified; other edited columns get no OnChanged call.
			if (column is C1DataColumn)
				((C1DataColumn)column).OnChanged();
		}
		/// <summary>
		/// Creates an instance of the specified data type.
		/// </summary>
		/// <param name="itemType"></param>
		/// <returns></returns>
		protected override Object CreateInstance(Type itemType)
		{
			Object o = base.CreateInstance(itemType);
			m_dirty = true;
			return o;
		}

		/// <summary>
		/// Destroys the specified instance of the object.
		/// </summary>
		/// <param name="inst"></param>
		protected override void DestroyInstance(Object inst)
		{
			C1DataColumn column = inst as C1DataColumn;
			C1.Win.C1List.ListBase.Frame frame  = column.m_owner;
			try 
			{
				// Built-in columns can make the base removal throw ArgumentException; the display
				// column is still removed below.
				base.DestroyInstance (inst);
			} 
			catch (ArgumentException) 
			{ 
				// Ignore errors when removing built-in columns
			} 
			// Runs even if the base call failed, so no display column is left for a removed data
			// column.
			frame.m_views.RemoveDisplayCol(column);
		}
		#endregion
	}
}

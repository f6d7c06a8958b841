/*
 * Edits the alarm zones of a chart in a collection editor. New zones come from the collection's
 * own AddNewZone, and zones the editor destroys are removed from that collection. Before editing,
 * EditValue stores the chart's label images. If the user cancels, those images are put back after
 * the base cancel handling has run. Every change to the edited collection ends in a NotifyChanges
 * call.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Util;
using System.Drawing;
using C1.Win.DorviRo.Designer;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Editor of the AlarmZonesCollection for Smart Designer
	/// </summary>
	/// <include file='doc/AlarmZonesCollectionEditor.uex' path='docs/ClassDoc/*'/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class AlarmZonesCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
	{
		/// <summary>
		/// Label images taken by SaveLabelsImages in EditValue, kept so a cancel can put them back.
		/// </summary>
		Image[] _lblImages;

		/// <summary>
		/// Constructs an editor that can edit a collection of AlarmZone
		/// </summary>
		/// <param name="type">The type of collection you want to edit.</param>
		/// <exclude/>
		public AlarmZonesCollectionEditor(Type type)
			: base(type)
		{
			// m_removeOldItems is a base-class flag, set to true for every instance of this
			// editor.
			m_removeOldItems = true;
		}

		/// <exclude/>
		protected override void DestroyInstance(object inst)
		{
			base.DestroyInstance(inst);
			// The base destroy runs first; the zone is then taken out of the collection being
			// edited, if there is one.
			AlarmZone zone = (AlarmZone)inst;

			if (zone != null && m_value!=null )
			{
				AlarmZonesCollection coll = m_value as AlarmZonesCollection;
				if (coll != null)
					coll.Remove(zone);
			}
		}

		/// <exclude/>
		protected override object CreateInstance(Type type)
		{
			// Only AlarmZone requests go to AddNewZone, which returns a zone the collection
			// already holds; other types, or no edited value, use the base factory.
			if(type.Equals(typeof(AlarmZone)) && m_value!=null )
			{
				AlarmZonesCollection coll = m_value as AlarmZonesCollection;
				if (coll != null)
					return coll.AddNewZone();
			}

			return base.CreateInstance(type);
		}

		/// <exclude/>
		protected override void OnEditObjectChanged(object value)
		{
			if(value is AlarmZonesCollection)
				((AlarmZonesCollection)value).NotifyChanges();
		}

		 /// <exclude/>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(value is AlarmZonesCollection)
			{
				AlarmZonesCollection coll = (AlarmZonesCollection)value;
				// m_chart comes from the collection's parent, and the cancel handler needs it to
				// restore the label images.
				m_chart = coll._parent._chart;
				_lblImages = C1.Win.DorviRo.Designer.Utils.SaveLabelsImages((DorviRo)m_chart);
			}
			return base.EditValue(context, provider, value);
		}

		/// <exclude/>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Images are restored only if EditValue saved them and a chart is known.
			base.OnCancelButtonClick(sender,e);
			if (_lblImages != null && m_chart != null)
				C1.Win.DorviRo.Designer.Utils.RestoreLabelsImages((DorviRo)m_chart, _lblImages);
		}
	}
}

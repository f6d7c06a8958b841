/*
 * Edits a chart's visual effects style collection, with cancel undoing the changes. EditValue
 * serializes the collection's owner to _saved before editing. For web charts it forwards the
 * owner's _sp.Changed events to the chart while editing; for other charts it raises changing_dt.
 * OK and Cancel update or reload _saved, and for web charts EditValue reloads _saved once the
 * dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Util;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Used for VisiualEffectsStyle collection editing.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VisualEffectsStyleCollectionEditor : C1.Win.DorviRoBase.c1PreorderedReadOnlyCollectionEditor
	{
		VisualEffectsStyleCollection _coll;
		DorviRo _chart;
		/// <summary>
		/// Holds the owner's serialized state; it starts empty and is replaced whenever EditValue
		/// gets an owner.
		/// </summary>
		string _saved = "";

		/// <summary>
		/// Constructs an editor that can edit a collection of the specified type.
		/// </summary>
		/// <param name="type">The type of collection you want to edit.</param>
		public VisualEffectsStyleCollectionEditor(Type type)
			: base(type)
		{}

		 /// <exclude/>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is VisualEffectsStyleCollection)
			{
				_coll = (VisualEffectsStyleCollection)value;
				if (_coll != null  && _coll._owner != null)
				{
					_saved = _coll._owner.SaveToString();
					_chart = _coll._owner._chart;
					if (_chart != null )
					{
						// A web chart gets change notifications through this handler while
						// editing; other charts have the counter raised until the editor closes.
						if (_chart.m_isWeb)
							_coll._owner._sp.Changed+= new EventHandler(_sp_Changed);
						else
							_chart.changing_dt++;
					}
				}
			}
	
			object ret = base.EditValue(context,provider,value);

			// For web charts, loading _saved after the edit keeps the OK state, because OK
			// refreshed _saved. After a cancel it keeps the original snapshot. The handler added
			// earlier is removed in the same step.
			if (_chart != null && (_chart.m_isWeb))
			{
				if (_coll != null && _coll._owner !=null)
				{
					if ( _saved != null  )
						_coll._owner.LoadFromString(_saved);
					_coll._owner._sp.Changed-= new EventHandler(_sp_Changed);
				}
			}
			else if (_chart != null)
				_chart.changing_dt--;
		
			return ret;
		}

		void _sp_Changed(object sender, EventArgs e)
		{
			if (_chart != null)
				_chart.OnChartChanged();
		}

		/// <exclude/>
		protected override void OnOkButtonClick(object sender, EventArgs e)
		{
			base.OnOkButtonClick(sender, e);
			// Updating _saved on OK makes the reload at the end of EditValue keep the new state
			// instead of undoing it.
			if (_chart != null && _chart.m_isWeb)
				_saved = _coll._owner.SaveToString();
		}

		/// <exclude/>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Cancel loads the snapshot straight away for both web and non-web charts.
			base.OnCancelButtonClick(sender, e);
			if (_coll != null && _coll._owner != null && _saved != null)
			{
				_coll._owner.LoadFromString(_saved);
			}
		}
	}
}

/*
 * Edits a visual-effects style collection. It first snapshots the owner's state as a string so
 * that Cancel can reload it. For a web chart it also forwards each change to the chart while the
 * dialog is open and reloads the snapshot when the dialog closes. For other charts it raises
 * changing_dt for the length of the edit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.VisualEffects;

namespace C1.Win.DorviRo
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class VisualEffectsStyleCollectionEditor : C1.Win.DorviRoBase.c1PreorderedReadOnlyCollectionEditor
	{
		public VisualEffectsStyleCollectionEditor(Type type) : base(type)
		{ }

		VisualEffectsStyleCollection _coll;
		DorviRo _chart;
		string _saved = "";

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is VisualEffectsStyleCollection)
			{
				_coll = (VisualEffectsStyleCollection)value;
				if (_coll != null && _coll._owner != null)
				{
					_saved = _coll._owner.SaveToString();
					_chart = _coll._owner._chart;
					if (_chart != null)
					{
						// A web chart is redrawn on each change through _sp_Changed; other charts
						// only get the counter.
						if (_chart.m_isWeb)
							_coll._owner._sp.Changed += new EventHandler(_sp_Changed);
						else
							_chart.changing_dt ++;
					}
				}
			}
			object o = base.EditValue(context, provider, value);
			if (_chart != null)
			{
                if (_chart.m_isWeb)
                {
                    if (_coll != null && _coll._owner != null)
                    {
						// For a web chart the snapshot is reloaded once the dialog closes: the
						// original state after Cancel, or the accepted state captured in
						// OnOkButtonClick. The handler is then removed.
						if (_saved != null)
							_coll._owner.LoadFromString(_saved);
                        _coll._owner._sp.Changed -= new EventHandler(_sp_Changed);
						return o;
                    }
                }
                else
                    _chart.changing_dt--;
			}
			return o;
		}

        private void _sp_Changed(object sender, EventArgs e)
        {
            if (_chart != null)
                _chart.OnChartChanged();
        }

        /// <summary>
        /// Occurs when the OK button is clicked.
        /// </summary>
        protected override void OnOkButtonClick(object sender, EventArgs e)
        {
            base.OnOkButtonClick(sender, e);
            if (_chart != null && _chart.m_isWeb)
            {
                // Takes a new snapshot of the accepted state so that the reload in EditValue keeps
                // it.
                _saved = _coll._owner.SaveToString();
            }
        }

		/// <summary>
		/// Occurs when the Cancel button is clicked.
		/// </summary>
		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Restores the owner from the snapshot taken before editing.
			base.OnCancelButtonClick(sender, e);
			if (_coll != null && _coll._owner != null && _saved != null)
				_coll._owner.LoadFromString(_saved);
		}
	}
}

using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1List;

namespace C1.Win.C1List
{
	/// <summary>
	/// CollectionEditor for the data columns.
	/// </summary>
	class C1DataColumnCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		/// <summary>
		/// Captured from the last column offered for removal, or from the selected column when
		/// OK is pressed.
		/// </summary>
		private ListBase.Frame frame;
		private bool _modified;
		protected PropertyGrid propGrid;

      	public C1DataColumnCollectionEditor(Type type) : base(type)
		{
		}

		protected override bool CanRemoveInstance(object inst)
		{
			// Asking whether removal is allowed already counts as a modification, and removal is
			// never refused.
			_modified = true;
			C1DataColumn col = inst as C1DataColumn;
			if (col!=null)
				frame = col.Frame;
			return true;
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			// Unlike the other editors, only the top-level controls are scanned, so buttons nested
			// in panels are not hooked up.
			foreach(Control c in form.Controls)
			{
				switch(c.Name)
				{
					case "okButton":
						c.Click += new EventHandler(OnOK);
						break;
					case "propertyBrowser":
						propGrid = (PropertyGrid) c;
						break;
				}
			}
			return form;
		}

		/// <summary>
		/// OK button.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnOK(object sender, EventArgs e)
		{
			// hard refresh required when new column added
			_modified = true;
			if (frame == null && propGrid.SelectedObject is C1DataColumn)
				frame = ((C1DataColumn)propGrid.SelectedObject).Frame;
			// _modified is forced true just above, so only a null frame skips marking the layout
			// as modified.
			if (_modified && frame!=null)
			{
				// because our column collections do not serialize
				// properly we have to poke the frame to modify itself.
				frame.Layout = LayoutEnum.Modified;
			}

			// hack for columns: re-setup the datafield
			object currobj = propGrid.SelectedObject;
			// propGrid is used without a null check; if no "propertyBrowser" was found at top
			// level this throws.
			if (currobj is C1DataColumn)
				((C1DataColumn)currobj).SetupReal();
		}

      protected override object CreateInstance(Type itemType)
      {
        object c = base.CreateInstance (itemType);
        _modified = true;
        return c;
      }

      protected override void DestroyInstance(object inst)
      {
        C1DataColumn c = inst as C1DataColumn;
        // A null or non-column inst throws here, before the base call.
        ListBase.Frame f = c.Frame;
        try
        {
          base.DestroyInstance(inst);
        }
        catch (ArgumentException)
        {
        }
        // Removed from the frame's full column list even when the base call threw an
        // ArgumentException.
        f.m_colDefAll.Remove(c);
      }
  }

}

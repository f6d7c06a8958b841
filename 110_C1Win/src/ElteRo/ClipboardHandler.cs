using System;
using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;

using C1.TalleRen;

namespace C1.Win.ElteRo
{
    /// <summary>
    /// Provides UI helpers for cut, copy, paste operations.
    /// </summary>
    public class ClipboardHandler
    {
        /// <summary>
        /// Custom clipboard format name; Copy stores the serialized report definition under it, and
        /// CanPaste and Paste look only for it.
        /// </summary>
        const string _clipFormat = "cfC1Fields";
        ElteRo _owner;
        internal ClipboardHandler(ElteRo owner)
        {
            _owner = owner;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Gets a value indicating whether Cut operation is possible.
        /// </summary>
        public bool CanCut
        {
            get { return _owner._selection.Count > 0; }
        }
        /// <summary>
        /// Gets a value indicating whether Paste operation is possible.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                if (_owner._report == null) return false;
                // A negative paste section means no target band is set, so paste is refused even
                // when matching clipboard data exists.
                if (_owner._pasteSection < 0) return false;
                IDataObject o = Clipboard.GetDataObject();
                if (o == null) return false;
                return o.GetDataPresent(_clipFormat);
            }
        }
        /// <summary>
        /// Cut the current field to the clipboard.
        /// </summary>
        /// <returns>A value indicating whether the operation was performed.</returns>
        public bool Cut()
        {
            if (!CanCut) return false;
            // Copy must run before Delete, which clears the selection; reversed, CanCut inside
            // Copy would fail and nothing would reach the clipboard.
            Copy();
            Delete();
            return true;
        }
        /// <summary>
        /// Copy the current field to the clipboard.
        /// </summary>
        /// <returns>A value indicating whether the operation was performed.</returns>
        public bool Copy()
        {
            if (!CanCut) return false;

            // A temporary report holds the selected fields so that its ReportDefinition string
            // serializes all of them as one clipboard payload.
            C1.TalleRen.TalleRen r = new C1.TalleRen.TalleRen();
            foreach (C1.TalleRen.Field f in _owner._selection)
                r.Fields.Add(f);
            DataFormats.Format format = DataFormats.GetFormat(_clipFormat);
            // ClipboardHandler handles one specfial case 
            // when a picture containing field 
            // is being copied: it will copy the embedded 
            // bitmap to the clipboard as well
            DataObject d = new DataObject(format.Name, r.ReportDefinition);
            // Plain text and image formats are added only for a single selected field; with
            // several fields only the custom format is placed.
            if (_owner._selection.Count == 1)
            {
                C1.TalleRen.Field f = (C1.TalleRen.Field)_owner._selection[0];
                if (f.Text != null && f.Text.Length > 0)
                    d.SetData(f.Text);
                C1.TalleRen.Util.PictureHolder pic = f.Picture as C1.TalleRen.Util.PictureHolder;
                if (pic != null && pic.Image != null)
                    d.SetData(pic.Image);
            }
            // Passing true keeps the data on the clipboard after the designer process exits.
            Clipboard.SetDataObject(d, true);
            return true;
        }
        /// <summary>
        /// Delete the current field.
        /// </summary>
        /// <returns>A value indicating whether the operation was performed.</returns>
        public bool Delete()
        {
            if (!CanCut) return false;
            _owner.SaveUndoState();
            _owner.DeleteSelection();
            // Listeners are notified only after the selection has been deleted, so they see the
            // emptied state.
            _owner.FireSelectionChanged();
            return true;
        }
        /// <summary>
        /// Paste a field from the clipboard.
        /// </summary>
        /// <returns>A value indicating whether the operation was performed.</returns>
        public bool Paste()
        {
            if (_owner._pasteSection < 0) return false;
            IDataObject o = Clipboard.GetDataObject();
            if (o == null)
                return false;
            // Any data not stored as a string under the custom format, such as plain text from
            // another program, is refused here.
            string rep = o.GetData(_clipFormat) as string;
            if (rep == null)
                return false;
            C1.TalleRen.TalleRen ps = new C1.TalleRen.TalleRen();
            ps.ReportDefinition = rep;
            // The undo state is saved only once a non-empty field set has been parsed, so a failed
            // paste leaves no empty undo step.
            if (ps.Fields.Count < 1)
                return false;
            _owner.SaveUndoState();
            _owner.ClearSelection();
            C1.TalleRen.Section s = _owner._report.Sections[_owner._pasteSection];
            foreach (C1.TalleRen.Field f in ps.Fields)
            {
                // The field added to the section is the one used afterwards, so name, position and
                // selection apply to it and not to the parsed field.
                C1.TalleRen.Field ff = s.Fields.Add(f);
                _owner.EnsureUniqueName(ff);
                // Pasting the same data twice would stack fields exactly on top of each other
                // without this position adjustment.
                _owner.EnsureUniquePosition(ff);
                _owner.SelectField(ff, SelectCmd.Select);
            }
            // Dimensions are recomputed once after every field has been added, not per field.
            _owner.UpdateDimensions();
            _owner.ValidateReportDimensions();
            _owner.FireSelectionChanged();
            return true;
        }
    }
}

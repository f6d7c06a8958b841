/*
 * Keeps the text selection of DropDown-style combo boxes unchanged across a zoom, on top of the
 * zoomfactor-property and font handling inherited from ControlZoomPolicy. Initialize records
 * SelectionStart and SelectionLength in a dictionary keyed by the combo box. ZoomBounds lets the
 * base resize the control, then writes the recorded values back and drops the entry. Terminate
 * empties the whole dictionary. Font zooming is skipped for any control whose window handle does
 * not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class ComboBoxZoomPolicy : ControlZoomPolicy
    {
        /// <summary>
        /// Holds the selection captured in Initialize for each combo box until ZoomBounds restores
        /// it. An entry is removed once it is restored, and Terminate discards any that remain.
        /// </summary>
        private Dictionary<ComboBox, ComboBoxSelection> _autoComplete = new Dictionary<ComboBox, ComboBoxSelection>();

        public override Type TargetType
        {
            get
            {
                return typeof(ComboBox);
            }
        }

        public override void Initialize(Control control)
        {
            var comboBox = control as ComboBox;

            // Only the DropDown style is recorded; Simple and DropDownList combo boxes go straight
            // to the base.
            if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDown)
            {
                // A second Initialize before the entry is used keeps the first snapshot rather
                // than overwriting it.
                if (_autoComplete.ContainsKey(comboBox) == false)
                {
                    _autoComplete.Add(comboBox, new ComboBoxSelection(comboBox.SelectionStart, comboBox.SelectionLength));
                }
            }
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            base.Terminate(control);
            _autoComplete.Clear();
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            var comboBox = control as ComboBox;
            base.ZoomBounds(control, infos);

            // Without a handle the base has still zoomed the bounds, but the restore is skipped
            // and the recorded selection waits in the dictionary until Terminate clears it.
            if (control.IsHandleCreated == false)
                return;

            if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDown)
            {
                if (_autoComplete.ContainsKey(comboBox))
                {
                    // The restore comes after base.ZoomBounds, so the resize happens first and the
                    // recorded selection wins. For example, a snapshot of start 3 and length 4 is
                    // written back and then forgotten, so a later zoom without a new Initialize
                    // leaves the selection alone.
                    comboBox.SelectionStart = _autoComplete[comboBox].SelectionStart;
                    comboBox.SelectionLength = _autoComplete[comboBox].SelectionLength;
                    _autoComplete.Remove(comboBox);
                }
            }
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            if (control.IsHandleCreated == false)
                return;

            base.ZoomFont(control, infos);
        }

        private class ComboBoxSelection
        {
            private int _selStart;
            private int _selLen;

            public ComboBoxSelection(int selStart, int selLength)
            {
                SelectionStart = selStart;
                SelectionLength = selLength;
            }

            public int SelectionStart
            {
                get
                {
                    return this._selStart;
                }
                set
                {
                    this._selStart = value;
                }
            }

            public int SelectionLength
            {
                get
                {
                    return this._selLen;
                }
                set
                {
                    this._selLen = value;
                }
            }

        }
    }
}

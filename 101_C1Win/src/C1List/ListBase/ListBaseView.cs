/*
 * A list-specific view that decides from the owning list's check-box mode whether record selectors
 * show, and turns mouse movement and arrow or page keys into row selection. Moving the mouse
 * selects the row under the pointer. Up and Down first fire the owner's selection-change event,
 * stop if it returns false, then fire row-change and move the selection by one row. PageUp and
 * PageDown page the view and copy the resulting current row into the owner's SelectedIndex.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1List.Util;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Drawing2D;


namespace C1.Win.C1List.ListBase
{
    internal class ListBaseView : Split
    {
        internal ListBaseView()
            : base()
        {
        }
        internal ListBaseView(Frame f)
            : base(f)
        {
            m_owner = f;
            // The frame is cast to C1ListBase, so a frame of any other type makes this constructor
            // throw InvalidCastException.
            C1ListBase tl = (C1ListBase)m_owner;
            if (tl.m_isCheckBoxSelection)
                m_recordSelectorVisible = true;
            else m_recordSelectorVisible = false;
        }
        internal ListBaseView(View other)
            : base(other)
        {
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal override Rectangle ClientRect
        {
            get
            {
                return base.ClientRect;
            }
            set
            {
                base.ClientRect = value;
            }
        }

        /// <summary>
        /// Returns the variable referring to the internal column collection <see cref="C1DisplayColumnCollection"/>
        /// and sets the variable if it isnt the same as the passed C1DisplayColumnCollection.
        /// This is so the controls columns can be set without having to go through AddColsToList.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1List.Util.Xml.Serialization.CollectionElementTypeAttribute(typeof(C1DisplayColumn))]
        internal override C1DisplayColumnCollection internalCols
        {
            get
            {
                return m_columns;
            }
            set
            {
                m_columns = value;
            }
        }

        internal void HandleMouseMove(Point p)
        {
            int idx = -1;
            // The selection changes only when rowAt reports a non-negative index and also returns
            // true.
            bool m = rowAt(p, out idx);
            if (idx >= 0)
            {
                if (m)
                {
                    m_rowSelectionHandler.deSelectRows();
                    m_rowSelectionHandler.selectRow(idx);
                }
            }
        }

        internal void HandleKeyDown(KeyEventArgs e)
        {
            Keys code = e.KeyData;
            //<-- modifier keys are ignored. -->
			code &= ~(Keys.Shift | Keys.Control | Keys.Alt);

            int currRow = m_currentRow;
            // Any negative current row becomes -1, so Down with no current row moves to row 0 (-1
            // + 1), while Up does nothing because it needs a row of at least 1.
            if (currRow < 0)
                currRow = -1;

            C1ListBase tl = (C1ListBase)m_owner;
            int maxRows = MaxRows;
            int newCurrRow = -1;
            bool handled = true;

            switch (code)
            {
                case Keys.Up:
                    if (currRow >= 1)
                    {
                        newCurrRow = currRow - 1;

                        // A false result from the selection-change event cancels the move, and the
                        // row-change event does not fire.
                        handled = tl.FireSelChangeEvent();
                        if (!handled) return;
                        tl.FireRowChangeEvent();

                        m_rowSelectionHandler.deSelectRows();
                        m_rowSelectionHandler.selectRow(newCurrRow);
                    }
                    break;
                case Keys.Down:
                    // With maxRows 5 and currRow 4, the test fails, so Down on the last row does
                    // nothing.
                    if (currRow < maxRows - 1)
                    {
                        newCurrRow = currRow + 1;

                        handled = tl.FireSelChangeEvent();
                        if (!handled) return;
                        tl.FireRowChangeEvent();

                        m_rowSelectionHandler.deSelectRows();
                        m_rowSelectionHandler.selectRow(newCurrRow);
                    }
                    break;
                case Keys.PageDown:
                    keyPgDown(false);
                    // keyPgDown updates m_currentRow, and assigning it here keeps the owner's
                    // SelectedIndex in step.
                    tl.SelectedIndex = m_currentRow;
                    break;
                case Keys.PageUp:
                    keyPgUp(false);
                    tl.SelectedIndex = m_currentRow;
                    break;
            }
        }

    }//ListBase

}//Win.C1List.ListBase

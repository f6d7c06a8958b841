/*
 * Design-time drop-down list for choosing an image index through a FloatieImageIndexEditor, whose
 * ImageList is exposed here. The value is an int where -1 means none: it is only serialized when
 * non-negative, and resetting sets it back to -1. Each item draws the editor's painted image in a
 * square swatch, then the value text.
 */
using System;
using System.Windows.Forms.Design;
using C1.Util.Design;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
    internal class ImageIndexPicker : UITypeEditorControl
    {
        public ImageIndexPicker() :
            base(new FloatieImageIndexEditor(), true)
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
        }


        /// <summary>
        /// Hides the style from the grid and pins it to DropDownList; assignments are ignored.
        /// </summary>
        [ Browsable( false ) ]
        public new ComboBoxStyle DropDownStyle
        {
            get
            {
                return ComboBoxStyle.DropDownList;
            }
            set
            {
            }
        }

        //--------------------------------
        public int Value
        {
            get
            {
                // A missing or non-int base value reads as -1.
                if (base.Value is Int32)
                    return (int)base.Value;
                return -1;
            }
            set
            {
                base.Value = value;
            }
        }

        //--------------------------------
        public override bool ShouldSerializeValue()
        {
            return Value >= 0;
        }

        //--------------------------------
        public override void ResetValue()
        {
            Value = -1;
        }

        //--------------------------------
        public ImageList ImageList
        {
            // Forwards to the editor, which is the FloatieImageIndexEditor created in the
            // constructor.
            get { return ((FloatieImageIndexEditor)Editor).ImageList; }
            set { ((FloatieImageIndexEditor)Editor).ImageList = value; }
        }

        //--------------------------------
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // compute our swatch and text rectangles
            Rectangle swr = e.Bounds;
            Rectangle tr = e.Bounds;
            // The swatch is square at the item's height, and the text is shifted past it plus 2
            // pixels: a 120x16 item gives a 16x16 swatch and text at X+18, 102 wide.
            swr.Width = swr.Height;
            tr.Width -= tr.Height + 2;
            tr.X += tr.Height + 2;


            // erase the background
            using (SolidBrush brush = new SolidBrush(e.BackColor))
            using (SolidBrush fbrush = new SolidBrush(e.ForeColor))
            using (Pen pen = new Pen(e.ForeColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
                e.Graphics.DrawString(GetValueAsString(), Font, fbrush, tr);
            }
            
            // paint the element
            Editor.PaintValue(new System.Drawing.Design.PaintValueEventArgs(
                null, Value, e.Graphics, swr));
        }


    }
}

/*
 * Edits an array property through the standard collection editor while keeping the element type
 * fixed. New entries are created as the element type given to the constructor. GetItems flattens
 * the edited array into object[] for the dialog, and SetItems builds a new typed array from the
 * dialog's result. CreateCollectionForm adjusts the dialog, keeps its list box and wires the add
 * button to SelectLastItem, so the list box reference exists only once the form has been built.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using C1.Util.Localization;

namespace C1.Win.GaldaZo.Design
{
    internal class CustomArrayEditor : CollectionEditor
    {
        /// <summary>
        /// Element type used both for new entries and for the array that SetItems returns.
        /// </summary>
        private Type _itemType;
        private ListBox _listBox;  // shortcut to listbox

        /// <summary>
        /// The base is told the collection is object[]; the real element type is kept separately in
        /// _itemType.
        /// </summary>
        public CustomArrayEditor( Type defaultItemType ) : base( typeof( object[] ) )
        {
            _itemType = defaultItemType;
        }

        protected override Type CreateCollectionItemType()
        {
            return _itemType;
        }
        protected override object[] GetItems(object editValue)
        {
            Array arr = (Array)editValue;
            // Only the first dimension is read, and GetValue boxes each element, so an int[] of
            // length 3 yields three boxed ints.
            int nLen = arr.GetLength( 0 );
            object[] items = new object[nLen];
            for (int i = 0; i < nLen; i++)
            {
                items[i] = arr.GetValue( i );
            }
            return items;
        }
        protected override object SetItems(object editValue, object[] value)
        {
            // Create new array 
            int n = value.Length;
            // A new array is returned rather than refilling editValue, so its length follows the
            // dialog: removing one of four entries gives an array of length 3. Each element must
            // be assignable to _itemType or SetValue throws.
            Array items = Array.CreateInstance( _itemType, n  );
            for (int i = 0; i < n; i++)
            {
                items.SetValue( value[i], i );
            }
            return items;
        }
        // Needed because collection editor's GetItems doesn't work on strings if grid is hosted in ValueConverterEditor
        internal void SelectLastItem( object sender, EventArgs e )
        {
            // Select last item
            if ( _listBox != null && _listBox.Items.Count > 0 )
                _listBox.SelectedIndex = _listBox.Items.Count-1;
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm() 
        {
            CollectionEditor.CollectionForm newForm = base.CreateCollectionForm();
            
            // change caption
            newForm.Text = GaldaZoStrings.strValueCollectionEditor;

            // editor sizes and font
            newForm.MinimumSize = new Size(newForm.MinimumSize.Width, 312);
            newForm.Size = new Size(newForm.Size.Width, 312 );

            newForm.Font = new Font("Tahoma", newForm.Font.Size,
                newForm.Font.Style);
            Control.ControlCollection ctrl = newForm.Controls;

            foreach (Control c in ctrl)
            {
                
                if( c is PropertyGrid )
                {
                    PropertyGrid pg = (PropertyGrid) c;                    
                    pg.PropertySort = PropertySort.Alphabetical;
                    pg.HelpVisible = true;
                    pg.BackColor = SystemColors.Control;
                }
                else if ( c is Button )
                {
                    Button b = (Button) c;
                    if(b.Name == "addButton" )
                    { // expand add button width
                        b.Size = new Size(90,b.Size.Height);
                        // This handler is added after the form's own add handler, so it runs once
                        // the new entry is already in the list.
                        b.Click += new EventHandler( SelectLastItem );// select last item after adding
                    }
                }
                else if ( c is ListBox )
                {// Make listbox single-selection else GetItems fails in ValueConverterEditor's hosted grid
                    // Kept for SelectLastItem; only direct children of the form are examined by
                    // this loop.
                    _listBox = (ListBox) c;
                    _listBox.SelectionMode = SelectionMode.One; 
                }
            }
            return newForm;
        }
    }
}

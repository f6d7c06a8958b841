/*
 * Drop-down picker. It shows the text of the selected entry of a key-to-text dictionary in a
 * TextDropDownElement and lists every entry in a scrolled pane shown by a popup form. Assigning a
 * new Collection rebuilds the text and the pane items, except between BeginUpdate and EndUpdate;
 * EndUpdate then rebuilds once. IsDroppedDown creates the popup on first use and opens or closes
 * it, and OnCloseUp clears the pressed look. SelectedKey maps SelectedIndex to a key through the
 * pane, and UpdateText looks that key up in Collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Calendar.UI
{
	internal class ListPicker : StackPanel, IDisposable
	{
		#region fields
		private TextDropDownElement _dropDownElement;

		/// <summary>
		/// Number of list rows to display; changing it invalidates the picker.
		/// </summary>
		private int _visibleItems = 9;
		private bool _inUpdate = false;

		private Dictionary<int, string> _collection;

		private ScrolledListPickerDropDownPane _dropDownPane;
		private ListPickerPopupForm _popupForm;
		private int _indentItemsCount = 4;
		#endregion
		#region ctors
		public ListPicker()
		{
			
			Orientation = Orientation.Horizontal;
			base.Focusable = true;
			base.ShowFocusRectangle = false;
			base.HitTestable = true;
			_dropDownElement = new TextDropDownElement(this);


			_dropDownPane = new ScrolledListPickerDropDownPane(this);
			
			Children.Add(_dropDownElement);
		}

		#endregion

		#region public
		/// <summary>
		/// Gets or sets the selected index
		/// </summary>
		public int SelectedIndex { get; set; }


		/// <summary>
		/// Gets the associated key for the selected index.
		/// </summary>
		public virtual int SelectedKey
		{
			// The pane performs the index-to-key mapping, so the result follows the order in which
			// Rebuild added the items.
			get { return _dropDownPane.GetKeyByIndex(SelectedIndex); }
		}

		/// <summary>
		/// Gets or sets the number of items to display.
		/// </summary>
		public int VisibleItems
		{
			get
			{
				return _visibleItems;
			}
			set
			{	
				if (_visibleItems != value)
				{
					_visibleItems = value;
					Invalidate();
				}
			}
		}

        public int IndentItemsCount
        {
            get 
            { 
                return _indentItemsCount; 
            }
            set 
            {
                if (_indentItemsCount != value)
                {
                    _indentItemsCount = value;
                    Invalidate();
                }
            }
        }
		#endregion

		#region protected

        internal Dictionary<int, string> Collection
		{
			get
			{
                return _collection;
			}
			set
			{
                if (_collection != value)
				{
                    _collection = value;
					Rebuild();
				}
			}
		}

		protected TextDropDownElement TextElement
		{
			get
			{
				return _dropDownElement;
			}
		}

		protected virtual void UpdateText()
		{
			// Collection must contain SelectedKey, or the dictionary indexer throws
			// KeyNotFoundException.
			TextElement.Text = Collection[SelectedKey];
		}

		#endregion

		#region private
		 protected virtual void Rebuild()
		{
			// Suppressed while inside BeginUpdate; EndUpdate performs the deferred rebuild.
			if (_inUpdate)
				return;

			UpdateText();

			// Items are recreated in the dictionary's enumeration order, one ListElement per key.
			_dropDownPane.ClearItems();

            foreach (var key in Collection.Keys)
                _dropDownPane.AddChild(new ListElement(Collection[key], key));
		}

		internal void BeginUpdate()
		{
			_inUpdate = true;
		}

		internal void EndUpdate()
		{
			_inUpdate = false;
			Rebuild();
		}

		#endregion

		#region internal

		internal ScrolledListPickerDropDownPane DropDownPane
		{
			get
			{
				return _dropDownPane;
			}
		}

		internal bool IsDroppedDown
		{
			get
			{
				return _popupForm != null && _popupForm.Visible;
			}
			set
			{
				// Setting the current state again does nothing.
				if (value != IsDroppedDown)
				{
					if (value)
					{
						if (_popupForm == null)
						{
							_popupForm = new ListPickerPopupForm(this);
							if (_popupForm == null)
							{
								return;
							}
						}

						// A disposed popup is never reopened; the attempt is only traced.
						if (_popupForm.IsDisposed)
						{
							Trace.WriteLine("An attempt to display a popup form that has already been disposed.");
							return;
						}

						// The pressed look is set before opening; OnCloseUp clears it.
						_dropDownElement.IsPressed = true;
						_popupForm.OpenPopup();
					}
					else
					{
						if (_popupForm != null)
						{
							_popupForm.ClosePopup();
						}
					}
				}
			}
		}

		internal Element ContentElement
		{
			get
			{
				return _dropDownElement;
			}
		}

		internal virtual void StartEdit()
		{
			// Toggles the popup; the pane scrolls whether the popup opens or closes.
			IsDroppedDown = !IsDroppedDown;
			_dropDownPane.ScrollToIndentItem();
		}

		internal event EventHandler SelectedIndexChanged;

		internal virtual void OnSelectedIndexChanged(int index)
		{
			// SelectedIndex is stored before the event fires, so handlers read the new value; the
			// event args are null.
			SelectedIndex = index;

			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, null);
		}

		internal void OnCloseUp()
		{
			_dropDownElement.IsPressed = false;
		}

		internal virtual  bool HandleMouseWheel(MouseEventArgs e)
		{
			return false;
		}

		internal virtual bool WantsMnemonic(char charCode)
		{
			return false;
		}

		internal virtual bool ProcessMnemonic(char charCode)
		{
			return false;
		}
		#endregion

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			Dispose();
		}

		/// <summary>
		/// The popup is disposed and both references are cleared, so a repeated call has nothing
		/// left to dispose.
		/// </summary>
		internal virtual  void Dispose()
		{
			if (_popupForm != null)
			{
				_popupForm.Dispose();
				_popupForm = null;
			}

			if (_dropDownPane != null)
			{
				_dropDownPane = null;
			}
		}

		#endregion
	}
}

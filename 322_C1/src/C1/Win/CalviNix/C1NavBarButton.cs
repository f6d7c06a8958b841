using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;

using C1.Win.CalviNix;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents a button strip item.
    /// </summary>
    [
    DefaultProperty("Text"),
    TypeConverter(typeof(C1NavBarButton.NavBarButtonTypeConverter))
    ]
    public class C1NavBarButton
    {
        // The panel object.
        private C1NavBarPanel panel;
        // The stack button image.
        private Image aImage;
        // The strip button image.
        private Image aSmall;
        // The button image transparent color.
        private Color aTColor;
        // The button text.
        private string aText;
        // The panel header string.
        private string aPanHeader;
        // Visible property
        private bool aVisible;

        /// <summary>
        /// Every string starts as empty rather than null, so Length and equality checks never hit
        /// null. A button made here has no panel until Panel is set, and ID, Text and Visible need
        /// that panel.
        /// </summary>
        internal C1NavBarButton() 
        {
            aTColor = Color.Empty;
            aText = "";
            aPanHeader = "";
            aVisible = true;
        }

        internal C1NavBarButton(C1NavBarPanel pan) : this()
        {
            this.panel = pan;
        }

        // reset method
        internal void Reset2()
        {
            aVisible = true;
            aPanHeader = "";
            aText = "";
            aTColor = Color.Empty;
            aSmall = null;
            aImage = null;
        }

        // isempty method
        internal bool IsEmpty()
        {
            // Reports true only when every property still has its default. A hidden button counts
            // as non-empty, because visible is the default.
            if (!aVisible) return false;
            if (aPanHeader != "") return false;
            if (!MiscHelper.IsEmptyString(aText)) return false;
            if (!aTColor.IsEmpty) return false;
            if (aSmall != null) return false;
            if (aImage != null) return false;
            return true;
        }

        internal void SetActive(bool value)
        {
            aVisible = value;
        }

        /// <summary>
        /// Gets the identifier of the panel that owns this button.
        /// </summary>
        [ 
        Browsable(false)     
        ]
        public int ID
        {
            get
            {
                // Throws if no panel is attached.
                return panel.ID;
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed on the button.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1NavBarButton.Image", "Gets or sets the image that is displayed on the button."),
        DefaultValue((string)null)
        ]
        public Image Image
        {
            get 
            { 
                return aImage; 
            }
            set
            {
                if (aImage != value)
                {
                    // Recolor the image.
                    if (value is Bitmap && aTColor != Color.Empty)
                    {
                        Bitmap temp = (Bitmap)value;
                        
                        if (temp.RawFormat.Guid != ImageFormat.Icon.Guid)
                            temp.MakeTransparent(aTColor);
                        value = temp;
                    }

                    aImage = value;

                    // The parameterless Invalidate refreshes only this button. The overload with a
                    // bool refreshes the whole layout.
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the small image that is displayed in the button strip.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1NavBarButton.SmallImage", "Gets or sets the small image that is displayed in the button strip."),
        DefaultValue((string)null)
        ]
        public Image SmallImage
        {
            get 
            { 
                return aSmall; 
            }
            set
            {
                if (aSmall != value)
                {
                    // Recolor the image.
                    if (value is Bitmap && aTColor != Color.Empty)
                    {
                        Bitmap temp = (Bitmap)value;
                        if (temp.RawFormat.Guid != ImageFormat.Icon.Guid)
                            temp.MakeTransparent(aTColor);
                        value = temp;
                    }

                    aSmall = value;

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color to treat as transparent in Image and SmallImage images.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1NavBarButton.ImageTransparentColor", "Gets or sets the color to treat as transparent in Image and SmallImage images.")
        ]
        public Color ImageTransparentColor
        {
            get
            {
                return aTColor;
            }
            set
            {
                if (aTColor != value)
                {
                    aTColor = value;

                    // Recolor the button image.
                    if (value != Color.Empty)
                    {

                        // First we recolor the currently normal image.
                        // Note we don't bother to reset then recolor.
                        // The settings here are always in addition to previous ones.
                        Bitmap b = aImage as Bitmap;
                        if (b != null && (b.RawFormat.Guid != ImageFormat.Icon.Guid))
                        {
                            b.MakeTransparent(aTColor);
                        }

                        // Now recolor the small button image
                        b = aSmall as Bitmap;
                        if (b != null && (b.RawFormat.Guid != ImageFormat.Icon.Guid))
                        {
                            b.MakeTransparent(aTColor);
                        }
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether the ImageTransparentColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeImageTransparentColor()
        {
            return ImageTransparentColor != Color.Empty;
        }

        /// <summary>
        /// Resets the ImageTransparentColor property to its default value.
        /// </summary>
        protected void ResetImageTransparentColor()
        {
            ImageTransparentColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the text displayed on the stack button, or in a tooltip when the button is in the bottom strip.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1NavBarButton.Text", "Gets or sets the text displayed on the stack button, or in a tooltip when the button is in the bottom strip."),
        Localizable(true)
        ]
        public string Text
        {
            get
            {
                // An empty text is shown as the default name plus the panel ID, so the getter
                // never returns empty.
                if (MiscHelper.IsEmptyString(aText))
                    return Strings.PanelDefaultName + ID.ToString();
                    
                return aText;
            }
            set
            {
                if (aText != value)
                {
                    // A null value is stored as empty. The compare above uses the raw value, so
                    // setting null over an empty text still refreshes once.
                    aText = DesignHelpers.NullToEmpty(value);

                    // Without a panel header the text can affect layout, so the layout is
                    // refreshed without recalculation; otherwise only the button is redrawn.
                    if (aPanHeader.Length == 0)
                        Invalidate(false);
                    else
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether the Text property should be persisted.
        /// </summary>
        protected bool ShouldSerializeText()
        {
    		// The generated default name is not persisted, so after reload the ID decides the name
    		// again.
    		if (aText == Strings.PanelDefaultName + ID.ToString() || MiscHelper.IsEmptyString(aText))
			   return false;
			return true;
        }

        /// <summary>
        /// Resets the Text property to its default value.
        /// </summary>
        protected void ResetImageText()
        {
            Text = "";
        }

        /// <summary>
        /// Gets or sets the text shown on the panel header.
        /// </summary>
        [
        C1Description("C1NavBarButton.PanelHeader", "Gets or sets the text shown on the panel header."),
        DefaultValue("")
        ]
        public string PanelHeader
        {
            get 
            { 
                return aPanHeader; 
            }
            set
            {
                if (aPanHeader != value)
                {
                    aPanHeader = DesignHelpers.NullToEmpty(value);
                    Invalidate(false);
                }
            }
        }

        /// <summary>
        /// Determines whether this button should be visible or not 
        /// within the button strip.
        /// </summary>
        [	
        C1Category("Behavior"),
        C1Description("C1NavBarButton.Visible", "Gets or sets the visibility of the button."),
        DefaultValue(true),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool Visible
        {
            get
            {
                // Visibility lives on the owning panel, so buttons that share a panel share one
                // flag.
                return panel.PanelVisible;
            }
            set
            {
                panel.PanelVisible = value;
            }
        }

        internal C1NavBar NavBar
        {
            get
            {
                if (panel != null)
                    return panel.NavBar;
                return null;
            }
        }

        internal C1NavBarPanel Panel
        {
            get
            {
                return panel;
            }
            set
            {
                panel = value;
            }
        }

        private void Invalidate()
        {
            if (NavBar != null)
                NavBar.RefreshButton(this);
        }

        /// <summary>Creates a string representation of this object.</summary>
        public override string ToString()
        {
            // Uses the stored text, not Text, but still falls back to the same generated name.
            if (aText.Length > 0)
                return aText;
        
            return Strings.PanelDefaultName + ID.ToString();
        }

        private void Invalidate(bool recalc)
        {
            if (NavBar != null)
                NavBar.RefreshLayout(recalc);
        }

        /// <summary>Represents a type converter for the C1NavBarButton type.</summary>
        public class NavBarButtonTypeConverter : ExpandableObjectConverter
        {
            /// <summary>
            /// A default string used when a type is converted to a string.
            /// </summary>
            protected string Text
            {
                get
                {
                    return "(C1NavBarButton)";
                }
            }

            /// <summary>Indicates whether a value displays subproperties.</summary>
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>Converts the given object to the type of this converter.</summary>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
            {
                if (type == typeof(string))
                    return Text;
                else
                    return base.ConvertTo(context, culture, value, type);
            }
        }

        /// <summary>
        /// Collection of NavBarButton items.
        /// </summary>
        public class ButtonCollection : IList
        {
            // The navigation bar object.
            private C1NavBar nav;
            private C1NavBarPanel.PanelCollection panels;

            // Constructor
            internal ButtonCollection(C1NavBar nav)
            {
                this.nav = nav;
                this.panels = nav.Panels;
            }

            /// <summary>
            /// Adds a new button to the collection.
            /// </summary>
            public C1NavBarButton AddNewButton()
            {
                C1NavBarButton button = new C1NavBarButton();
                Add(button);
                return button;
            }

            // Sets the button at the specified index.
            void SetButtonByIndex(C1NavBarButton value, int index)
            {
                // An index out of range is ignored silently, with no exception.
                if (index >= 0 && index < panels.Count)
                {
                    panels[index].Button = value;
                }
            }

            // Returns the button at the specified index.
            internal C1NavBarButton GetButtonAt(int index)
        {
            if (index >= 0 && index < panels.Count)
            {
                return panels[index].Button;
            }
            else
                return null;
            }

            // Gets a valid button object, or throws an exception.
            C1NavBarButton CheckButton(object value)
            {
                C1NavBarButton button = value as C1NavBarButton;
                if (!(value is C1NavBarButton))
                {
                    // Anything other than a C1NavBarButton throws, null included.
                    throw new CalviNixException(Strings.OnlyOutPagesInOutPages);
                }
                return button;
            }

            // Sets the visibility and reorder button items from serialization
            // eg: 1|1:0|0: 2|1:
            internal void ApplyVisibilityState(string order)
            {
                int start = 0;
                // Stopping two characters before the end keeps order[i + 1] inside the string when
                // the last entry has no trailing separator.
                int end = order.Length - 2;
                int j = 0;
                do
                {
                    int i = order.IndexOf('|', start);
                    if (i < 0 || i > end)
                        break;
                    // A non-numeric ID throws FormatException.
                    int id = int.Parse(order.Substring(start, i - start));
                    bool bvis = order[i + 1] == '1' ? true : false;
                    // Skips the '|', the flag and the separator.
                    start = i + 3;
                    i = panels.IndexOfID(id);
                    if (i >= 0)
                    {
                        C1NavBarPanel p = panels[i];
                        p.PanelVisible = bvis;
                        // Entries are placed one by one at position j. An unknown ID still
                        // advances j, leaving a slot for that position.
                        if (i != j)
                            panels.MoveElement(p, j);

                    }
                    j++;

                } while (start < end);
            }

            #region IList Members

            /// <summary>Gets a value indicating whether this collection is read only or not.</summary>
            public bool IsReadOnly
            {
                get { return false; }
            }

			/// <summary>Gets the button at the specified index</summary>
            public C1NavBarButton this[int index]
            {
                get
                {
                    return GetButtonAt(index);
                }
                set
                {
                    SetButtonByIndex(CheckButton(value), index);
                }
            }

            object System.Collections.IList.this[int index]
            {
                get {return GetButtonAt(index);}
                set {SetButtonByIndex(CheckButton(value), index);}
            }

            // Implementation

            /// <summary>Gets a value indicating whether the collection contains the specified item.</summary>
            public bool Contains(object value)
            {
                return value is C1NavBarButton && panels.ContainsButton((C1NavBarButton)value);
            }

            /// <summary>Gets the index of the item in the collection.</summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public int IndexOf(object value)
            {
                C1NavBarButton button = CheckButton(value);
                return panels.IndexOfButton(button);
            }

            /// <summary>Gets the index of the item with the specified ID.</summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public int IndexOfID (int id)
            {
                return panels.IndexOfID(id);
            }

            /// <summary>Gets a value indicating whether the collection has a fixed size or not.</summary>
            public bool IsFixedSize
            {
                get
                {
                    return false;
                }
            }

            /// <summary>Adds an item to the collection.</summary>
            public int Add(object value)
            {
                C1NavBarButton button = CheckButton(value);
                C1NavBarPanel panel = new C1NavBarPanel(button);
                // Each button gets a new panel that wraps it, and the index returned is the
                // panel's index.
                return (nav.Panels.Add(panel));
            }

            /// <summary>Clears the collection.</summary>
            public void Clear()
            {
                panels.BeginUpdate();
                panels.Clear();
                panels.EndUpdate();
            }

            /// <summary>Inserts an item in the collection.</summary>
            public void Insert(int index, object value)
            {
                C1NavBarButton button = CheckButton(value);

                // BeginUpdate and EndUpdate hold back refreshes while the control is added and
                // moved.
                panels.BeginUpdate();
                
                C1NavBarPanel p = panels.GetPanelByButton(button);
                if (p == null)
                {
                    p = new C1NavBarPanel(button);
                    nav.Controls.Add(p);
                }
                
                // The index refers to the bar's Controls, which may hold more than the panels. An
                // index out of range leaves the control where it was added.
                if (index >= 0 && index < nav.Controls.Count) 
                {   nav.Controls.SetChildIndex(p, index); }

                panels.EndUpdate();
            }

            /// <summary>Removes the item from the collection.</summary>
            public void Remove(object value)
            {
                // IndexOf throws for a non-button before the not-in-collection check runs.
                int index = IndexOf(value);
                if (index < 0)
                {
                    throw new CalviNixException(Strings.ObjectNotInCollection);
                }

                RemoveAt(index);
            }

            /// <summary>Removes the item at the specified index.</summary>
            public void RemoveAt(int index)
            {
                if (index >= 0 && index < panels.Count)
                {
                    panels.RemoveAt(index);
                }
            }
            #endregion

            #region ICollection Members

            /// <summary>Gets a value indicating whether access to this collection is thread safe.</summary>
            public bool IsSynchronized
            {
                get 
                { return false; }
            }

            /// <summary>Gets the number of items in the collection.</summary>
            public int Count
            {
                get { return panels.Count; }
            }

            /// <summary>Copies the elements of the collection to an aray.</summary>
            /// <remarks>Same as the CopyTo(0, array, i, Count) method.</remarks>
            public void CopyTo(Array array, int index)
            {
                CopyTo(0, array, index, Count);
            }

            /// <summary>Gets the object that is the synchronization root for the thread safe methods.</summary>
            public object SyncRoot
            {
                get { return null; }
            }

            #endregion

            #region IEnumerable Members

            /// <summary>The enumerator for the ButtonCollection class.</summary>
            public class Enumerator : IEnumerator
            {
                // The collection to enumerate.
                ButtonCollection collection;
                // The current index of the enumerator.
                int index = -1;

                // Constructor
                internal Enumerator(ButtonCollection collection)
                {
                    this.collection = collection;
                }

                /// <summary>Resets the index to -1.</summary>
                public void Reset()
                {
                    index = -1;
                }

                /// <summary>Returns the button at the current position.</summary>
                public object Current
                {
                    // Returns null before MoveNext is called or after the end is passed; it does
                    // not throw.
                    get {return collection.GetButtonAt(index);}
                }

                /// <summary>Increments the index by one and returns a value indicating whether the index is valid or not.</summary>
                public bool MoveNext()
                {
                    return (++index < collection.Count);
                }
            }
            #endregion

            #region ICollection wrapper members

            ///<summary>Copies the elements of the collection to an array, starting at a particular Array index.</summary>
            public void CopyTo(System.Array array)
            {
                CopyTo(0, array, 0, Count);
            }

            ///<summary>Copies a range of elements from the collection to an array, starting at the specified index.</summary>
            public void CopyTo(int index, System.Array array, int arrayIndex, int count)
            {
                // Indices past Count write null into the array.
                for (int i = index; i < index + count; i++)
                    array.SetValue(GetButtonAt(i), arrayIndex++);
            }

            ///<summary>Adds the elements of a collection to the end of the collection.</summary>
            public void AddRange(ICollection c)
            {
                foreach (object obj in c)
                    Add(obj);
            }

            ///<summary>Removes a range of items from the collection.</summary>
            public void RemoveRange(int index, int count)
            {
                // Removes from the highest index down, so the indices still to be removed do not
                // shift.
                for (int i = index + count - 1; i >= index; i--)
                    RemoveAt(i);
            }

            ///<summary>Returns the enumerator for this collection.</summary>
            public IEnumerator GetEnumerator()
            {
                return new Enumerator(this);
            }
            #endregion
        }
    }
}

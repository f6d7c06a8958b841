using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    // The members of InputComponent that the panel's later files call and 100's older InputComponent.cs lacks,
    // written from their callers (the components override them, the layout panels read their elements' state).
    public abstract partial class InputComponent
    {
        /// <summary>The data member of the list a list-bound component (combo box, navigator) is bound to.</summary>
        internal string _dataMember = string.Empty;

        /// <summary>
        /// Gets or sets whether the item's width follows the width left in its row (the layout panel stretches it).
        /// </summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Layout")]
        [DefaultValue(false)]
        public virtual bool AutoAdjustWidth
        {
            get { return this.XInputElement.AutoAdjustWidth; }
            set
            {
                if (this.XInputElement.AutoAdjustWidth != value)
                {
                    this.XInputElement.AutoAdjustWidth = value;
                    this.XInputElement.SetDirty();
                }
            }
        }

        private int _rowIndex, _columnIndex;
        private int _rowSpan = 1, _columnSpan = 1;

        /// <summary>Gets or sets the grid row the item sits in when it is inside an InputGridPanel.</summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Layout")]
        [DefaultValue(0)]
        public int RowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; OwnerLayoutChanged(); }
        }

        /// <summary>Gets or sets the grid column the item sits in when it is inside an InputGridPanel.</summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Layout")]
        [DefaultValue(0)]
        public int ColumnIndex
        {
            get { return _columnIndex; }
            set { _columnIndex = value; OwnerLayoutChanged(); }
        }

        /// <summary>Gets or sets how many grid rows the item spans.</summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Layout")]
        [DefaultValue(1)]
        public int RowSpan
        {
            get { return _rowSpan; }
            set { _rowSpan = value; OwnerLayoutChanged(); }
        }

        /// <summary>Gets or sets how many grid columns the item spans.</summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Layout")]
        [DefaultValue(1)]
        public int ColumnSpan
        {
            get { return _columnSpan; }
            set { _columnSpan = value; OwnerLayoutChanged(); }
        }

        // the grid panel that holds the item places its items again
        private void OwnerLayoutChanged()
        {
            InputComponent owner = this.Owner as InputComponent;
            if (owner != null && owner.XInputElement != null)
                owner.XInputElement.SetDirty();
        }

        /// <summary>
        /// Reads the properties every component has (the later name of LoadProperties): those in
        /// <paramref name="excluded"/> are left to the component.
        /// </summary>
        internal void LoadCommonProperties(System.Xml.XmlNode node, ExcludedProperties excluded)
        {
            LoadProperties(node, ToElementKeys(excluded));
            if ((excluded & ExcludedProperties.AutoAjustWidth) == 0)
                AutoAdjustWidth = XmlUtil.Read(node, "autoAdjustWidth", false);
        }

        /// <summary>
        /// Writes the properties every component has (the later name of SaveProperties).
        /// </summary>
        internal void SaveCommonProperties(System.Xml.XmlWriter writer, ExcludedProperties excluded)
        {
            SaveProperties(writer, ToElementKeys(excluded));
            if ((excluded & ExcludedProperties.AutoAjustWidth) == 0)
                XmlUtil.Write(writer, "autoAdjustWidth", AutoAdjustWidth, false);
        }

        private static ElementKeys ToElementKeys(ExcludedProperties excluded)
        {
            ElementKeys keys = ElementKeys.None;
            if ((excluded & ExcludedProperties.Height) != 0) keys |= ElementKeys.SkipHeight;
            if ((excluded & ExcludedProperties.Width) != 0) keys |= ElementKeys.SkipWidth;
            if ((excluded & ExcludedProperties.Padding) != 0) keys |= ElementKeys.SkipPadding;
            if ((excluded & ExcludedProperties.Break) != 0) keys |= ElementKeys.SkipBreak;
            if ((excluded & ExcludedProperties.TabStop) != 0) keys |= ElementKeys.SkipTabStop;
            if ((excluded & ExcludedProperties.Text) != 0) keys |= ElementKeys.SkipText;
            if ((excluded & ExcludedProperties.Font) != 0) keys |= ElementKeys.SkipFont;
            if ((excluded & ExcludedProperties.Data) != 0) keys |= ElementKeys.SkipDisableOnNoData;
            return keys;
        }

        /// <summary>Reports a change of the item's text (TextChanged, and BoundValueChanged that follows it).</summary>
        internal void NotifyTextChanged(System.EventArgs e)
        {
            RaiseTextChanged();
        }

        /// <summary>Resets the item's sizes to automatic (the designer's Reset Size verb).</summary>
        internal void ResetSize()
        {
            this.ResetWidth();
            this.ResetHeight();
            this.ResetElementWidth();
            this.ResetElementHeight();
            this.XInputElement.UpdateHW();
        }

        /// <summary>
        /// Disables the item, and the items inside it, where DisableOnNoData is on and a bound list has no
        /// current row (the panel calls it once it is shown).
        /// </summary>
        internal void EnforceComponentsToDisableOnNoData()
        {
            foreach (Binding b in this.DataBindings)
                this.OnPositionChanged(b.BindingManagerBase);
            InputComponentCollection comps = this.GetComponents();
            if (comps != null)
            {
                foreach (InputComponent c in comps)
                    c.EnforceComponentsToDisableOnNoData();
            }
        }
    }
}

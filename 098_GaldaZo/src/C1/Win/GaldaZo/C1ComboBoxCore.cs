using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
    partial class C1ComboBox
    {
        #region Dropdown form impl

        /// <summary>
        /// This method is called when <see cref="DropDownForm"/> has been created.
        /// </summary>
        /// <param name="dropDownForm">Newly created drop down form.</param>
        /// <remarks>This method can be overridden to perform addition settings initialization.</remarks>
        protected override void OnCreateDropDownFrom(DropDownForm dropDownForm)
        {
            base.OnCreateDropDownFrom(dropDownForm);

            this.DropDownForm.KeyPress += DropDownForm_KeyPress;
            this.DropDownForm.KeyDown += DropDownForm_KeyDown;
            this.DropDownForm.TooltipShowing2 += DropDownForm_TooltipShowing;
        }


        private void DropDownForm_TooltipShowing(object sender, TooltipShowingEventArgs e)
        {
            OnTooltipShowing(e);
        }


        internal override void ValidateDropDownFormClassName(string value)
        {
            if (value != DefaultDropDownFormClassName)
            {
                throw new ArgumentException("C1ComboBox cannot use custom drop down forms.");
            }
        }

        internal override void ValidateDropDownForm(object value)
        {
            if (!(value is C1ComboBoxItemsForm))
            {
                throw new ArgumentException("C1ComboBox cannot use custom drop down forms.");
            }
        }

        /// <summary>
        /// Gets the name of the type of the drop down form to be created.
        /// </summary>
        [Browsable(false)]
        public override string DropDownFormClassName
        {
            get
            {
                return base.DropDownFormClassName;
            }
            set
            {
                base.DropDownFormClassName = value;
            }
        }

        /// <summary>
        /// Gets a value determining whether to set selected index immediately or not.
        /// </summary>
        /// <remarks>
        /// When its value is "true", <see cref="SelectedIndex"/> property gets a value of the currently
        /// highlighted item when arrow keys are pressed or the mouse has moved over the drop-down list.
        /// The <see cref="SelectedIndexChanged"/> and/or <see cref="SelectedItemChanged"/> events will also be raised.
        /// </remarks>
        [Browsable(false)]
        protected virtual bool SetSelectedIndexImmediately
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region properties

        private int _maxDropDownItems;

        /// <summary>
        /// Gets or sets the maximum number of items to be shown in the drop-down portion of the C1ComboBox.
        /// </summary>
        /// <remarks>
        /// Automatically shows the drop-down list when it contains at least this many 
        /// items while the user enters text.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.MaxDropDownItems", "Gets or sets the maximum number of items to be shown in the drop-down portion of the C1ComboBox.")]
        [DefaultValue(0)]
        [Localizable(true)]
        public int MaxDropDownItems
        {
            get
            {
                return _maxDropDownItems;
            }
            set
            {
                if (value < 0 || value > MaxCountDropDownItems)
                {
                    throw new ArgumentOutOfRangeException("MaxDropDownItems", string.Format(GaldaZoStrings.errWrongMaxDropDownItems, value));
                }
                _maxDropDownItems = value;
            }
        }
        #endregion


        #region behavior properties

        /// <summary>
        /// Indicates whether the C1ComboBox handles the scrolling of the parent control or not.
        /// </summary>
        /// <remarks>
        /// By default, when you scroll a form (or other control) that hosts a C1ComboBox and scrolling gets over the C1ComboBox - the C1ComboBox handles the scrolling and stops the parent control from being scrolled.
        /// Set HandleScrolling = false to force scrolling of the parent control.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.HandleScrolling", "Indicates whether the C1ComboBox handles the scrolling of the parent control or not.")]
        [DefaultValue(false)]
        public bool HandleScrolling { get; set; }

        /// <summary>
        /// Indicates whether the C1ComboBox displays a tooltip for the highlighted drop-down list item or not.
        /// </summary>
        /// <remarks>
        /// The best way to use this property is to set ToolTipText property for each item of the C1ComboBox items list and set ShowTooltip = true to see the tooltips in action.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.ShowTooltip", "Indicates whether the C1ComboBox displays a tooltip for the highlighted drop-down list item or not.")]
        [DefaultValue(false)]
        public bool ShowTooltip
        {
            get
            {
                if (this.DropDownForm == null) return false;
                return this.DropDownForm.IsDropDownBusy;
            }
            set
            {
                if (this.DropDownForm != null) this.DropDownForm.IsDropDownBusy = value;
            }
        }

#endregion

        #region common overriden members

        /// <summary>
        /// Occurs before a tooltip is displayed for the highlighted drop-down list item (item with the mouse over it).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.TooltipShowing", "Occurs before a tooltip is displayed for a highlighted drop-down list item.")]
        public event EventHandler<TooltipShowingEventArgs> TooltipShowing;

        /// <summary>
        /// Raises the TooltipShowing event.
        /// </summary>
        protected virtual void OnTooltipShowing(TooltipShowingEventArgs e)
        {
            if (TooltipShowing != null)
            {
                TooltipShowing(this, e);
            }
        }

        /// <summary>
        /// Indicates whether C1ComboBox should preload items into the dropdown form after setting the data source.
        /// </summary>
        /// <remarks>
        /// This feature was introduced to reduce the initial WinForms binding of an item list to C1ComboBox.
        /// This feature is useful if the huge number of items: we do not show these items to the user until (s)he clicks the drop down button.
        /// However, we fill the items list to make autocomplete/suggest feature work without showing the drop down form.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.AllowPreload", "Indicates whether C1ComboBox should preload items into the dropdown form after setting the data source.")]
        [DefaultValue(false)]
        public bool AllowPreload { get; set; }

        /// <summary>
        /// Gets or sets the width of the drop down box in a combo box.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ComboBox.DropDownWidth", "Gets or set the width of the drop down box in a combo box.")]
        public int DropDownWidth
        {
            get
            {
                return _isDefaultDropDownWidth ? this.Width : _dropDownWidth;
                
            }
            set
            {
                _dropDownWidth = value;
                if (!_dropDownWidth.Equals(this.Width))
                    _isDefaultDropDownWidth = false;
            }
        }

        internal bool ShouldSerializeDropDownWidth()
        {
            return !DropDownWidth.Equals(this.Width);
        }

        internal void ResetDropDownWidth()
        {
            DropDownWidth = this.Width;
            _isDefaultDropDownWidth = true;
        }

        internal bool FixedWidth
        {
            get { return DropDownWidth > 0; }
        }

        private int _dropDownWidth;
        private bool _isDefaultDropDownWidth = true;

        #endregion


#region public members

        private BindingSource _bindingSource;

        /// <summary>
        /// Does all necessary binding operations.
        /// </summary>
        /// <param name="dataSource">Suppoted dataSource types are:
        /// System.Collections.IList,
        /// System.Collections.IListSource.</param>
        /// <param name="dataMember">Holds dataMember in case dataSource is System.Data.DataSet.</param>
        public void SetItemsDataSource(object dataSource, string dataMember)
        {
            SetItemsDataSource(dataSource, dataMember, -1);
        }

        /// <summary>
        /// Does all necessary binding operations.
        /// </summary>
        /// <param name="dataSource">supported dataSource types are:
        /// System.Collections.IList,
        /// System.Collections.IListSource.</param>
        /// <param name="dataMember">holds dataMember in case dataSource is System.Data.DataSet.</param>
        /// <param name="selectedIndex">current ItemsSelectedElement value.</param>
        public void SetItemsDataSource(object dataSource, string dataMember, int selectedIndex)
        {
            // Handlers move only when the source object changes, so rebinding the same
            // BindingSource never subscribes twice.
            if (dataSource != _bindingSource)
            {
                if (_bindingSource != null)
                {
                    _bindingSource.ListChanged -= _bindingSource_ListChanged;
                    _bindingSource.PositionChanged -= _bindingSource_PositionChanged;
                }

                if (dataSource is BindingSource)
                {
                    _bindingSource = (BindingSource)dataSource;
                    _bindingSource.ListChanged += _bindingSource_ListChanged;
                    _bindingSource.PositionChanged += _bindingSource_PositionChanged;
                }
                else
                {
                    _bindingSource = null;
                }
            }

            // Clearing before rebinding keeps an old index from pointing into the new list.
            ClearSelected();

            if (dataSource == null)
            {
                SetItemsDataBinding(null);
            }
            else if (dataSource is Type && ((Type)dataSource).IsEnum) //  enum object is passed using typeof operator.
            {
                SetEnum((Type)dataSource);
            }
            else if (dataSource is IEnumerable)
            {
                SetEnumerable((IEnumerable)dataSource);
            }
            else
            {
                SetItemsDataBinding(dataSource);
            }

            if (selectedIndex > -1 && selectedIndex < Items.Count)
            {
                SelectedIndex = selectedIndex;
            }

            SetAutoCompleteSource();

            if (UseItemsBindingSource)
            {
                SyncToBindingSourcePosition();
            }

            // Preloading happens only for more than 300 items and only if the drop-down form
            // already exists.
            if (AllowPreload && Items.Count > 300) // preload items into drop down form to make auto-suggest more efficient
            {
                var ddForm = DropDownForm as C1ComboBoxItemsForm;
                if (ddForm != null) ddForm.UpdateCache();
            }
        }

        private void _bindingSource_PositionChanged(object sender, EventArgs e)
        {
            SyncToBindingSourcePosition();
        }

        private void OnUseItemsBindingSourceChanged()
        {
            if (!Initialization)
            {
                SyncToBindingSourcePosition();
            }
        }

        internal void SyncBindingSourcePosition()
        {
            SyncBindingSourcePosition(SelectedIndex);
        }

        internal void SyncBindingSourcePosition(int index)
        {
            if (_bindingSource != null)
            {
                // Out-of-range indexes, including -1, leave the binding position unchanged.
                if (index >= 0 && index < _bindingSource.Count)
                {
                    _bindingSource.Position = index;
                }
            }
        }

        internal void SyncToBindingSourcePosition()
        {
            if (_bindingSource != null)
            {
                if (_bindingSource.Position != -1 && _bindingSource.Position < Items.Count)
                {
                    SelectedIndex = _bindingSource.Position;
                }
            }
        }

#endregion

#region  internal members

        private void _bindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Any list change rebinds everything with an empty data member and clears the
            // selection.
            SetItemsDataSource(_bindingSource, "");
        }


        private void SetEnum(Type T)
        {
            if (!T.IsEnum)
            {
                throw new ArgumentException("Enum type expected.");
            }

            Array array = Enum.GetValues(T);
            List<object> list = new List<object>();

            foreach (object item in array)
            {
                list.Add(item);
            }

            Items.ListAssignment(list);
            DropDownStyle = C1.Win.GaldaZo.DropDownStyle.DropDownList;
         }

        private void SetEnumerable(System.Collections.IEnumerable array)
        {
            List<object> list = new List<object>();
            foreach (object item in array)
            {
                list.Add(item);
            }
            Items.ListAssignment(list);
         }

#endregion
    }
}

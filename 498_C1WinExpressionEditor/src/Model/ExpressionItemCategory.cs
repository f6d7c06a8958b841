/*
 * Represents one category of expression items, with display text, a CategoryType and a nested
 * SubCategories collection. Changes to Text and to the sub-category list are raised as
 * PropertyChanged events. The type passed to the internal constructor becomes the default used by
 * ResetType and IsDefaultType. Text is serialized only when it differs from the localized default
 * name for the current type. Dispose detaches from the sub-category collection and drops it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.ExpressionEditor.Design;
using System.Drawing.Design;
using C1.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.Model
{
    public class ExpressionItemCategory: INotifyPropertyChanged, IDisposable
    {
        private string _text;
        /// <summary>
        /// Fixed by the internal constructor; the public constructor leaves it at the enum's
        /// default value.
        /// </summary>
        private readonly CategoryType _defaultType;
        public ExpressionItemCategory()
        {
            // The list is created with a null argument, and its ListChanged event is relayed as a
            // SubCategories property change.
            SubCategories = new ExpressionItemCategoriesCollection(null);
            SubCategories.ListChanged += SubCategories_ListChanged;
        }
        internal ExpressionItemCategory(string text, CategoryType type): this()
        {
            Text = text;
            // Type and its default are set together, so a new category starts with IsDefaultType
            // true.
            Type = _defaultType = type;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        internal bool Initialized { get; set; }

        public CategoryType Type { get; set; }
        internal bool IsDefaultType => Type == _defaultType;
        public bool ShouldSerializeType() => true;
        protected void ResetType()=>Type = _defaultType;
        public string Text
        {
            get { return _text; }
            set
            {
                // Empty text is stored as null, so setting "" when the text is already null raises
                // no event; setting an unchanged value raises none either.
                var val = value == "" ? null : value;
                if (_text != val)
                {
                    _text = val;
                    OnPropertyChanged(nameof(Text));
                }
            }
        }
        /// <summary>
        /// Text is not serialized when it is null or equals the type's localized name. For example,
        /// a Functions category whose text equals RuntimeStrings.Categories.Functions is skipped.
        /// </summary>
        public bool ShouldSerializeText() => Text != null && !Text.Equals(DefaultText);
        /// <summary>
        /// For a type not matched in DefaultText, the reset assigns "", which the setter stores as
        /// null.
        /// </summary>
        protected internal void ResetText()=> Text = DefaultText;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(ExpressionItemCategoriesCollectionUITypeEditor), typeof(UITypeEditor))]
        public ExpressionItemCategoriesCollection SubCategories { get; private set; }
        protected bool ShouldSerializeCategories() => true;
        protected void ResetCategories()=> SubCategories.Clear();
        /// <summary>
        /// Passes the view model down to the sub-category collection.
        /// </summary>
        internal void SetModel(ExpressionEditorPanelViewModel model)
        {
            SubCategories.SetModel(model);
        }

        #region privates
        private string DefaultText
        {
            get
            {
                switch (Type)
                {
                    case CategoryType.Functions:
                        return RuntimeStrings.Categories.Functions;
                    case CategoryType.AggregateFuncs:
                        return RuntimeStrings.Categories.Aggregate;
                    case CategoryType.TextFuncs:
                        return RuntimeStrings.Categories.Text;
                    case CategoryType.DateTimeFuncs:
                        return RuntimeStrings.Categories.DateTime;
                    case CategoryType.LogicalFuncs:
                        return RuntimeStrings.Categories.Logical;
                    case CategoryType.MathFuncs:
                        return RuntimeStrings.Categories.Math;
                    case CategoryType.ConvertFuncs:
                        return RuntimeStrings.Categories.Convert;
                    case CategoryType.Operator:
                        return RuntimeStrings.Categories.Operators;
                    case CategoryType.Field:
                        return RuntimeStrings.Categories.Fields;
                    case CategoryType.Constant:
                        return RuntimeStrings.Categories.Constants;
                }
                return "";
            }
        }
        private void SubCategories_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SubCategories));
        }
        #region IDisposable
        /// <summary>
        /// Unhooks the ListChanged handler and drops the collection, so a disposed category no
        /// longer raises PropertyChanged for sub-category changes. A second Dispose finds
        /// SubCategories null and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (SubCategories != null)
                {
                    SubCategories.ListChanged -= SubCategories_ListChanged;
                    SubCategories = null;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion
    }
}

/*
 * Supplies the expression editor's side panel with a tree of item categories and the item lists
 * shown under each. The lists are read through from an editor view model attached by
 * SetEditorViewModel and are null until one is attached. Changes to the category collection and
 * PropertyChanged notifications for most of the item lists are funneled into the single
 * ModelChanged event. ShouldSerializeCategories compares the current tree with the one
 * ResetCategories builds, so the two must be changed together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.ExpressionEditor.Engine;

namespace C1.Win.ExpressionEditor.Model
{
    internal class ExpressionEditorPanelViewModel : IDisposable
    {
        #region fields
        /// <summary>
        /// Subcategory count of the default Functions category; it must match the number added in
        /// ResetCategories.
        /// </summary>
        const int _functionCategoriesCount = 6;
        /// <summary>
        /// Root count of the default tree: Functions, Operators, Fields and Constants.
        /// </summary>
        const int _rootCategoriesCount = 4;                
        ExpressionEditorViewModel _editorViewModel;
        #endregion

        #region Ctrs
        public ExpressionEditorPanelViewModel()
        {
            // The tree is built before ListChanged is hooked, so the initial build raises no
            // ModelChanged.
            ResetCategories();
            Categories.ListChanged += Categories_ListChanged;
        }
        #endregion

        #region events
        public event EventHandler ModelChanged;
        protected void OnModelChanged()
        {
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region property
        public ExpressionItemCategoriesCollection Categories
        {
            get;
            private set;
        }
        #endregion

        #region Categories
        /// <summary>
        /// A category counts as default only if the lookup by type finds it, its Text still equals
        /// the default localized text, and it has exactly the given number of subcategories.
        /// </summary>
        private bool IsDefaultCategory(string defaultText, CategoryType type, int subItemsCount = 0)
        {
            var cat = Categories[type];
            return (cat != null && cat.Text == defaultText && cat.SubCategories.Count == subItemsCount);
        }

        /// <summary>
        /// True when anything differs from the default tree. Example: renaming Operators makes its
        /// Text differ, so IsDefaultCategory returns false and this returns true. Adding a fifth
        /// root leaves every lookup default but makes Count 5 rather than 4, so it also returns
        /// true.
        /// </summary>
        internal bool ShouldSerializeCategories()
        {
            return !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Functions, CategoryType.Functions, _functionCategoriesCount)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Aggregate, CategoryType.AggregateFuncs, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Text, CategoryType.TextFuncs, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.DateTime, CategoryType.DateTimeFuncs, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Logical, CategoryType.LogicalFuncs, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Math, CategoryType.MathFuncs, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Convert, CategoryType.ConvertFuncs, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Operators, CategoryType.Operator, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Fields, CategoryType.Field, 0)
                || !IsDefaultCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Constants, CategoryType.Constant, 0)
                || Categories.Count != _rootCategoriesCount;
        }

        internal void ResetCategories()
        {
            // Reusing the collection keeps the ListChanged subscription made in the constructor; a
            // replacement collection would not be observed.
            if (Categories == null)
            {
                Categories = new ExpressionItemCategoriesCollection(this);
            }
            else
            {
                Categories.Clear();
            }
            // The order and counts here define the default that ShouldSerializeCategories checks:
            // six function subcategories and four roots.
            var functions = new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Functions, CategoryType.Functions);
            functions.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Aggregate, CategoryType.AggregateFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Text, CategoryType.TextFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.DateTime, CategoryType.DateTimeFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Logical, CategoryType.LogicalFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Math, CategoryType.MathFuncs));
            functions.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Convert, CategoryType.ConvertFuncs));
            Categories.Add(functions);
            Categories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Operators, CategoryType.Operator));
            Categories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Fields, CategoryType.Field));
            Categories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Constants, CategoryType.Constant));
        }
        #endregion

        #region items
        public List<ExpressionItem> ConvertFunctions
        {
            get
            {
                // Null-conditional: each item property returns null until an editor view model is
                // attached.
                return _editorViewModel?.ConvertFunctions;
            }
        }
        public List<ExpressionItem> MathFunctions
        {
            get
            {
                return _editorViewModel?.MathFunctions;
            }
        }
        public List<ExpressionItem> TextFunctions
        {
            get
            {
                return _editorViewModel?.TextFunctions;
            }
        }
        public List<ExpressionItem> LogicalFunctions
        {
            get
            {
                return _editorViewModel?.LogicalFunctions;
            }
        }
        public List<ExpressionItem> DateTimeFunctions
        {
            get
            {
                return _editorViewModel?.DateTimeFunctions;
            }
        }
        public List<ExpressionItem> AgregateFunctions
        {
            get
            {
                return _editorViewModel?.AgregateFunctions;
            }
        }

        public List<ExpressionItem> Fields
        {
            get
            {
                // Fields reads the alias-aware list of the editor view model, not a plain field
                // list.
                return _editorViewModel?.FieldsHonorAliases;
            }
        }
        public List<ExpressionItem> Operators
        {
            get
            {
                return _editorViewModel?.Operators;
            }
        }
        public List<ExpressionItem> Constants
        {
            get
            {
                return _editorViewModel?.Constants;
            }
        }
        public List<ExpressionItem> Functions
        {
            get
            {
                return _editorViewModel?.Functions;
            }
        }
        #endregion

        #region Binding
        public void SetEditorViewModel(ExpressionEditorViewModel model)
        {
            // The old model is unhooked first so that it no longer raises ModelChanged here.
            // Passing null just detaches, and attaching does not raise ModelChanged by itself.
            if(_editorViewModel != null)
            {
                _editorViewModel.PropertyChanged -= _editorViewModel_PropertyChanged;
            }
            _editorViewModel = model;
            if (_editorViewModel != null)
            {
                _editorViewModel.PropertyChanged += _editorViewModel_PropertyChanged;
            }
        }
        public void InsertStringToExpression(string str)
        {
            // Does nothing when no editor view model is attached.
            _editorViewModel?.InsertStringToExpression(str);
        }
        private void _editorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these property names are forwarded; changes reported for Operators, Constants
            // or Functions do not raise ModelChanged.
            switch (e.PropertyName)
            {
                case "Fields":
                case "ConvertFunctions":
                case "MathFunctions":
                case "TextFunctions":
                case "LogicalFunctions":
                case "DateTimeFunctions":
                case "AgregateFunctions":
                    OnModelChanged();
                    break;
            }
        }

        #endregion
        #region event handlers
        /// <summary>
        /// Each ListChanged notification from the collection raises ModelChanged once, without its
        /// details.
        /// </summary>
        private void Categories_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnModelChanged();
        }
        #endregion

        #region Dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both subscriptions are removed, so neither the editor view model nor the
                // collection keeps this object reachable through its handlers, and Categories is
                // left null afterwards.
                if(_editorViewModel != null)
                {
                    _editorViewModel.PropertyChanged -= _editorViewModel_PropertyChanged;
                    _editorViewModel = null;
                }
                if (Categories != null)
                {
                    Categories.ListChanged -= Categories_ListChanged;
                    Categories = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

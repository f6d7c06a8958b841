/*
 * Builds and maintains a category tree of expression items (functions, operators, fields,
 * constants) for an expression editor panel, taking every item list from an attached
 * ExpressionEditorViewModel. The constructor builds the tree once, before any model is attached,
 * so every category starts with null items. Attaching a model through SetEditorViewModel rebinds
 * the existing category nodes to the model's lists in place and subscribes to its PropertyChanged,
 * so later list replacements on the model are pushed into the same nodes. Dispose detaches that
 * subscription.
 */
using System.Collections.ObjectModel;

namespace C1.Xaml.ExpressionEditor
{
    internal class ExpressionEditorPanelViewModel : System.IDisposable
    {
        #region Fields

        /// <summary>
        /// The attached editor view model; null until SetEditorViewModel is called and again after
        /// Dispose, in which case every list property below returns null.
        /// </summary>
        private ExpressionEditorViewModel _editorViewModel;

        #endregion

        #region ctors

        /// <summary>
        /// Categories must be created before ResetCategories runs, since ResetCategories clears and
        /// fills it.
        /// </summary>
        public ExpressionEditorPanelViewModel()
        {
            Categories = new ObservableCollection<ExpressionItemCategory>();
            ResetCategories();
        }

        #endregion

        #region Properties

        public ObservableCollection<ExpressionItemCategory> Categories { get; private set; }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> ConvertFunctions
        {
            get
            {
                return _editorViewModel?.ConvertFunctions;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> MathFunctions
        {
            get
            {
                return _editorViewModel?.MathFunctions;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> TextFunctions
        {
            get
            {
                return _editorViewModel?.TextFunctions;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> LogicalFunctions
        {
            get
            {
                return _editorViewModel?.LogicalFunctions;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> DateTimeFunctions
        {
            get
            {
                return _editorViewModel?.DateTimeFunctions;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> AggregateFunctions
        {
            get
            {
                return _editorViewModel?.AggregateFunctions;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> Fields
        {
            get
            {
                return _editorViewModel?.Fields;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> Operators
        {
            get
            {
                return _editorViewModel?.Operators;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> Constants
        {
            get
            {
                return _editorViewModel?.Constants;
            }
        }

        public ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> Functions
        {
            get
            {
                return _editorViewModel?.Functions;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unsubscribes from the previous model before replacing it, so a panel moved between
        /// models never reacts to the old one. Passing null detaches the panel and sets every
        /// category's items to null through UpdateCategories.
        /// </summary>
        public void SetEditorViewModel(ExpressionEditorViewModel model)
        {
            if (_editorViewModel != null)
            {
                _editorViewModel.PropertyChanged -= _editorViewModel_PropertyChanged;
            }

            _editorViewModel = model;

            // Rebinds the items of the existing nodes instead of rebuilding the tree, so the node
            // objects in Categories stay the same across model changes.
            UpdateCategories();

            if (_editorViewModel != null)
            {
                _editorViewModel.PropertyChanged += _editorViewModel_PropertyChanged;
            }
        }

        public void InsertStringToExpression(string str)
        {
            _editorViewModel?.InsertStringToExpression(str);
        }

        /// <summary>
        /// Rebuilds the tree from scratch: a Functions node holding the whole function list plus
        /// six subcategories, followed by top-level Operators, Fields and Constants nodes, giving
        /// four top-level entries. Each node takes whatever list the matching property returns at
        /// this moment.
        /// </summary>
        public void ResetCategories()
        {
            Categories.Clear();

            var functionsCategory = new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Functions, CategoryType.Functions, Functions);
            functionsCategory.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Aggregate, CategoryType.AggregateFuncs, AggregateFunctions));
            functionsCategory.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Text, CategoryType.TextFuncs, TextFunctions));
            functionsCategory.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.DateTime, CategoryType.DateTimeFuncs, DateTimeFunctions));
            functionsCategory.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Logical, CategoryType.LogicalFuncs, LogicalFunctions));
            functionsCategory.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Math, CategoryType.MathFuncs, MathFunctions));
            functionsCategory.SubCategories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Convert, CategoryType.ConvertFuncs, ConvertFunctions));
            Categories.Add(functionsCategory);

            Categories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Operators, CategoryType.Operator, Operators));
            Categories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Fields, CategoryType.Field, Fields));
            Categories.Add(new ExpressionItemCategory(C1.ExpressionEditor.Localization.RuntimeStrings.Categories.Constants, CategoryType.Constant, Constants));
        }

        /// <summary>
        /// Depth-first search that collects every category of the given type. When a node matches,
        /// its subcategories are not searched. For example, searching for Functions returns only
        /// the top Functions node without visiting its six children. Searching for TextFuncs finds
        /// no match at the Functions node, descends into its subcategories and returns the Text
        /// node. An empty collection yields an empty list, never null.
        /// </summary>
        private System.Collections.Generic.List<ExpressionItemCategory> FindCategoryByType(ObservableCollection<ExpressionItemCategory> collection, CategoryType type)
        {
            var res = new System.Collections.Generic.List<ExpressionItemCategory>();

            foreach (var c in collection)
            {
                if (type == c.Type)
                {
                    res.Add(c);
                }
                else
                {
                    var subRes = FindCategoryByType(c.SubCategories, type);
                    if (subRes != null)
                    {
                        res.AddRange(subRes);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Assigns the same list instance to every matching node; if no node has the type, nothing
        /// changes.
        /// </summary>
        private void UpdateCategoryByType(CategoryType type, ObservableCollection<C1.ExpressionEditor.Engine.ExpressionItem> items)
        {
            foreach (var item in FindCategoryByType(Categories, type))
            {
                item.Items = items;
            }
        }

        /// <summary>
        /// Pushes all ten item lists into the tree, one per category type, so the whole tree always
        /// reflects the current model even when only one list changed.
        /// </summary>
        private void UpdateCategories()
        {
            UpdateCategoryByType(CategoryType.AggregateFuncs, AggregateFunctions);
            UpdateCategoryByType(CategoryType.Constant, Constants);
            UpdateCategoryByType(CategoryType.ConvertFuncs, ConvertFunctions);
            UpdateCategoryByType(CategoryType.DateTimeFuncs, DateTimeFunctions);
            UpdateCategoryByType(CategoryType.Field, Fields);
            UpdateCategoryByType(CategoryType.LogicalFuncs, LogicalFunctions);
            UpdateCategoryByType(CategoryType.MathFuncs, MathFunctions);
            UpdateCategoryByType(CategoryType.Operator, Operators);
            UpdateCategoryByType(CategoryType.TextFuncs, TextFunctions);
            UpdateCategoryByType(CategoryType.Functions, Functions);
        }

        /// <summary>
        /// Reacts only to the property names listed below, and for any of them refreshes all
        /// categories rather than the single one named. Other property names from the model are
        /// ignored.
        /// </summary>
        private void _editorViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ConvertFunctions):
                case nameof(MathFunctions):
                case nameof(TextFunctions):
                case nameof(LogicalFunctions):
                case nameof(DateTimeFunctions):
                case "AgregateFunctions":
                case nameof(Fields):
                    UpdateCategories();
                    break;
            }
        }

        /// <summary>
        /// Only the managed part exists here: removing the handler keeps the editor view model's
        /// event from holding a reference to this panel. Repeated calls are harmless because the
        /// field is cleared after the first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_editorViewModel != null)
                {
                    _editorViewModel.PropertyChanged -= _editorViewModel_PropertyChanged;
                    _editorViewModel = null;
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern; calling Dispose(true) detaches from the model, and
        /// finalization is suppressed since there is nothing left to clean up.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}

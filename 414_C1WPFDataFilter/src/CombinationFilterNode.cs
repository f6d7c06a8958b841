/*
 * Keeps a tree node in step with a combination filter model by building one child node per entry
 * in the model's Filters list: a CombinationFilterNode for a nested combination and an
 * OperationFilterNode for an operation. The children are rebuilt when the model reports a
 * "Filters" change. A root node also replaces its Model whenever the editor model's Filter
 * changes. Menu items in the header template set the combination to And or Or, or add new child
 * models. Handlers attached in InitializeUI are removed by FinalizeUI, which runs on
 * re-templating, in DetachEvents and in Dispose.
 */
using C1.DataCollection;
using C1.Util.Licensing;
using C1.WPF.Core;
using C1.WPF.DataFilter.Resources;
using C1.WPF.Input;
using C1.WPF.Menu;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.DataFilter
{
	/// <summary>
	/// Represents various node elements in FilterEditor.
	/// </summary>
	public class CombinationFilterNode : FilterNode, IComponent, IDisposable
	{
		#region Non-Public members
		#region DependencyProperty
		internal static readonly DependencyProperty IsDestroyableProperty = DependencyProperty.Register("IsDestroyable", typeof(Visibility), typeof(CombinationFilterNode), new PropertyMetadata(Visibility.Visible));
		internal Visibility IsDestroyable
		{
			get { return (Visibility)GetValue(IsDestroyableProperty); }
			set { SetValue(IsDestroyableProperty, value); }
		}
		#endregion
		#endregion
		private LanguageChangeNotifier _langNotifier;
		#region Non-Public Members

		/// <summary>
		/// Only when this is true does FilterEditorModel_FilterChanged swap in the editor's Filter;
		/// child nodes built in ResetFilters keep the default false.
		/// </summary>
		internal bool isRoot = false;

		#region Methods

		internal override void DetachEvents()
		{
			base.DetachEvents();
			this.FinalizeUI();
		}

		private void FilterEditorModel_FilterChanged(object sender, EventArgs e)
		{
			//Reset root node
			if (isRoot && Model != this.filterEditorModel.Filter)
			{
				// The handler moves from the old model to the new one so edits to a replaced
				// filter no longer rebuild this node.
				Model.PropertyChanged -= Model_PropertyChanged;
				Model = this.filterEditorModel.Filter;
				Model.PropertyChanged += Model_PropertyChanged;

				this.ResetFilters();
			}
		}

		protected override void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other property names, such as a change of combination, do not touch the child nodes.
			if (e.PropertyName == "Filters")
			{
				this.ResetFilters();
			}
		}

		private void ResetFilters()
		{
			var combinationModel = Model as CombinationFilterNodeModel;
			// Children are rebuilt only if the count differs or some filter sits at a different
			// position. For example, Items built from [A, B] with Filters [A, B] is kept, but
			// Filters [B, A] gives IndexOf(B) = 0 while Items[0] holds A, so everything is
			// rebuilt.
			var equalFilterLength = this.Items.Count == combinationModel.Filters.Count;
			// Because || short-circuits, the position check runs only when the counts match, which
			// keeps Items[IndexOf(f)] in range.
			if (!equalFilterLength || !combinationModel.Filters.All(f => f == (this.Items[combinationModel.Filters.IndexOf(f)] as FilterNode).Model))
			{
				// Old children are detached before Clear so their model handlers stop firing on a
				// node that is no longer shown.
				foreach (var item in this.Items)
				{
					(item as FilterNode)?.DetachEvents();
				}
				this.Items.Clear();
				// Each child shares this node's filterEditorModel and has its Margin bound to this
				// node's Margin; entries of any other model type get no node.
				foreach (var filter in combinationModel.Filters)
				{
					if (filter is CombinationFilterNodeModel)
					{
						CombinationFilterNode childNode = new CombinationFilterNode() { Model = filter, filterEditorModel = this.filterEditorModel };
						BindingEx.SetBinding(childNode, FrameworkElement.MarginProperty, this, "Margin", BindingMode.Default, null, true);
						this.Items.Add(childNode);
					}
					else if (filter is OperationFilterNodeModel)
					{
						OperationFilterNode childNode = new OperationFilterNode() { Model = filter, filterEditorModel = this.filterEditorModel };
						BindingEx.SetBinding(childNode, FrameworkElement.MarginProperty, this, "Margin", BindingMode.Default, null, true);
						this.Items.Add(childNode);
					}
				}
			}
		}

		/// <summary>
		/// The lambdas read Model when clicked, so after a root swap they act on the current model.
		/// </summary>
		private void IntializeCombinationMenu(ContentPresenter cp)
		{
			(this.HeaderTemplate.FindName("AndItem", cp) as C1MenuItem).Click += (b, c) => ((Model as CombinationFilterNodeModel).FilterCombination = C1.DataCollection.FilterCombination.And);
			(this.HeaderTemplate.FindName("OrItem", cp) as C1MenuItem).Click += (b, c) => ((Model as CombinationFilterNodeModel).FilterCombination = C1.DataCollection.FilterCombination.Or);
		}

		private void InitializeAddMenu(ContentPresenter cp)
		{
			(this.HeaderTemplate.FindName("AddCombination", cp) as C1MenuItem).Click += (b, c) => (Model as CombinationFilterNodeModel).Filters.Add(new CombinationFilterNodeModel() { FilterCombination = FilterCombination.And });
			(this.HeaderTemplate.FindName("AddOperation", cp) as C1MenuItem).Click += (b, c) => (Model as CombinationFilterNodeModel).Filters.Add(new OperationFilterNodeModel());
		}
		#endregion
		#endregion

		#region Constructors

		static CombinationFilterNode()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CombinationFilterNode), new FrameworkPropertyMetadata(typeof(CombinationFilterNode)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CombinationFilterNode"/> class.
		/// </summary>
		public CombinationFilterNode()
		{
			Theme = ThemeEx.ForContext(this);
			LicenseHelper.Validate(typeof(CombinationFilterNode), this);
		}

		#endregion

		#region Methods

		#region Initialization

		/// <summary>
		/// Called when the template is applied; initializes the UI.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Without this step a second template would leave the previous Model and FilterChanged
			// handlers attached, and each change would rebuild the children twice.
			if (IsUIInitialized)
			{
				// if template is applied for the second time, then finalize the UI.
				this.FinalizeUI();
			}

			// Call the base implementation.
			base.OnApplyTemplate();

			IsUIInitialized = true;

			// Initialize the UI.
			this.InitializeUI();
		}

		private void InitializeUI()
		{
			// The header template has to be applied first so that FindName can locate the menu
			// items and the destroy border inside cp.
			ContentPresenter cp = this.ApplyHeaderTemplate();

			this.InitializeAddMenu(cp);
			this.IntializeCombinationMenu(cp);
			this.IntializeDestroyButton(cp);
			// On a culture change, the menu headers are reset from the resource strings; an
			// InvalidOperationException during this is ignored and leaves the headers as they
			// were.
			_langNotifier = new LanguageChangeNotifier(this, new Action<System.Globalization.CultureInfo>(c =>
			 {
				 try
				 {
					 C1.WPF.DataFilter.Resources.Resources.Culture = c;
					 C1MenuItem AndItem = HeaderTemplate.FindName("AndItem", cp) as C1MenuItem;
					 C1MenuItem OrItem = HeaderTemplate.FindName("OrItem", cp) as C1MenuItem;

					 AndItem.Header = C1.WPF.DataFilter.Resources.Resources.And;
					 OrItem.Header = C1.WPF.DataFilter.Resources.Resources.Or;
					 C1MenuItem AddCombination = HeaderTemplate.FindName("AddCombination", cp) as C1MenuItem;
					 C1MenuItem AddOperation = HeaderTemplate.FindName("AddOperation", cp) as C1MenuItem;
					 AddCombination.Header = C1.WPF.DataFilter.Resources.Resources.AddCombination;
					 AddOperation.Header = C1.WPF.DataFilter.Resources.Resources.AddOperation;
				 }
				 catch (InvalidOperationException)
				 {
				 }
			 }));
			// The initial children are built before subscribing, so this first build does not
			// depend on a change notification.
			ResetFilters();
			Model.PropertyChanged += Model_PropertyChanged;

			this.filterEditorModel.FilterChanged += FilterEditorModel_FilterChanged;
		}

		private void FinalizeUI()
		{
			// Removes only the two subscriptions that InitializeUI added to the model and the
			// editor model.
			Model.PropertyChanged -= Model_PropertyChanged;
			this.filterEditorModel.FilterChanged -= FilterEditorModel_FilterChanged;
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether the UI of the <see cref="CombinationFilterNode"/> is initialized.
		/// </summary>
		private bool IsUIInitialized
		{
			get;
			set;
		}
		#endregion

		#region Implements IComponent

		#region IComponent methods

		public bool IsDisposed { get; private set; }

		public ISite Site { get; set; }

		public event EventHandler Disposed;

		/// <summary>
		/// Releases the resources used by the <see cref="CombinationFilterNode"/>.
		/// </summary>
		public new void Dispose()
		{
			// FinalizeUI runs only after a template has been applied, since before that no
			// handlers were attached.
			if (IsUIInitialized)
			{
				this.FinalizeUI();
				IsUIInitialized = false;
			}
			base.Dispose();
			Theme?.Dispose();
			Theme = null;
			IsDisposed = true;
			Disposed?.Invoke(this, new EventArgs());
		}

		#endregion

		#region IComponent properties

		internal ThemeEx Theme { get; set; }

		#endregion

		#endregion
	}
}

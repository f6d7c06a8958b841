using C1.WPF.Core;
using C1.WPF.Menu;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Represents a tool with a menu that displays its items when clicked.
    /// </summary>
    [TemplatePart(Name = "ToolMenuList", Type = typeof(ToolMenuList))]
	[C1.CodeGeneration.C1TemplatePart(Name = "ToolMenuList", Type = typeof(ToolMenuList))]
	[ContentProperty(nameof(Tools))]
	[C1.CodeGeneration.C1Control]
	public class C1MenuTool : C1DropDownTool
	{

		#region ** ctor

		private bool IsUIInitialized { get; set; }

		/// <summary>
		/// Initializes new instance of the C1MenuTool.
		/// </summary>
		public C1MenuTool()
		{
			C1.Util.Licensing.LicenseHelper.Validate(typeof(C1MenuTool), this);
			// Hooked in the constructor, not on template apply, so tools added before the template
			// exists still get their DataContext binding.
			InitializeModel();
		}



	static C1MenuTool()
	{
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MenuTool), new FrameworkPropertyMetadata(typeof(C1MenuTool)));
	}
	#endregion



		#region ** ui overrides

		/// <summary>
		/// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			IsUIInitialized = true;

			// Null if the template lacks "ToolMenuList"; InitializeUI then throws.
			_elementToolMenuList = GetTemplateChild("ToolMenuList") as ToolMenuList;

			InitializeUI();
		}
		/// <summary>
		/// Releases the unmanaged resources used by an object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (IsUIInitialized)
					{
						IsUIInitialized = false;
					}
					_elementToolMenuList?.Dispose();
					_elementToolMenuList = null;
				}
			}

			base.Dispose(disposing);
		}

		void InitializeModel()
		{
			Tools.CollectionChanged += OnToolsCollectionChanged;
		}

		void InitializeUI()
		{
			// The menu list shows the same collection object, so later changes to Tools appear in
			// it directly.
			_elementToolMenuList.ItemsSource = Tools;
			_elementToolMenuList.ItemClick += OnItemClick;

			// PopupStyle set on this tool flows to the menu list through a binding, not a one-time
			// copy.
			BindingEx.SetBinding(_elementToolMenuList, C1MenuList.PopupStyleProperty, this, nameof(PopupStyle), BindingMode.Default, null, false);
		}
		#endregion

		#region ** overrides

		ToolMenuList _elementToolMenuList;

		MenuToolCollection _tools = new MenuToolCollection();

		/// <summary>
		/// Gets the collection of tools.
		/// </summary>
		public MenuToolCollection Tools
		{
			get
			{
				return _tools;
			}
		}
		#endregion

		#region ** private methods

		private void OnToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Removed or replaced tools lose the DataContext binding so they stop following this
			// tool.
			if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
			{
				// Casting each item to FrameworkElement assumes only such items are stored; a
				// separator that is not one would throw here.
				foreach (FrameworkElement item in e.OldItems)
				{
					item.ClearValue(DataContextProperty);
				}
			}

			if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
			{
				foreach (FrameworkElement item in e.NewItems)
				{
					// Each added tool inherits this tool's DataContext even though it is hosted in
					// the menu list's popup.
					BindingEx.SetBinding(item, DataContextProperty, this, nameof(DataContext), BindingMode.Default, null, true);
				}
			}
		}

		private void OnItemClick(object sender, SourcedEventArgs e)
		{
			C1MenuItem menuItem = e.Source as C1MenuItem;
			// Clicking an item with no content closes the drop-down; an item with content, such as
			// a submenu, keeps it open.
			if (menuItem == null || !menuItem.HasContent)
			{
				IsDropDownOpen = false;
			}
		}
		#endregion
	}

	public class MenuToolCollection : ObservableCollection<object>
	{
		/// <summary>
		/// Add, Insert and indexer set all pass through here, so non-tool items are rejected with
		/// InvalidOperationException before any change event.
		/// </summary>
		protected override void InsertItem(int index, object item)
		{
			if (item is C1Tool || item is C1ToolSeparator)
			{
				base.InsertItem(index, item);
			}
			else
			{
				throw new InvalidOperationException("Only items of type C1Tool and C1ToolSeparator are accepted.");
			}
		}
	}
}

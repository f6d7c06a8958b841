using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq.Expressions;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;


namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// Represents the <see cref="T:C1.Xamarin.Forms.Chart.C1TreeMap" /> control.
	/// <para>
	/// A tree map displays hierarchical data. 
	/// Each data item is represented as a rectangle and item size is proportional to item value.
	/// </para>
	/// </summary>
	[C1LicensedControl]
	public class C1TreeMap : ChartBase, ITreeMap, IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		/// <summary>
		/// Name under which the tree map's drawing canvas is identified.
		/// </summary>
		internal const string TreeMapCanvasName = "treeMapCanvas";

		private ChartDataLabel _dataLabel;

		/// <summary>
		/// Stays null until ItemsSource first changes; after that the same helper is reused for
		/// every later source.
		/// </summary>
		private CollectionHelper _collectionHelper;

		/// <summary>Initializes a new instance of the <see cref="T:C1.Xamarin.Forms.Chart.C1TreeMap" /> class.</summary>
		public C1TreeMap()
		{
			// The label gets a back-reference to this chart so it can reach its owner.
			_dataLabel = new ChartDataLabel();
			_dataLabel.Chart = this;

		}

		/// <summary>
		/// Gets or sets the name of a property where item value is specified.
		/// </summary>
		/// <value>
		/// The name of a property where item value is specified.
		/// </value>
		public string BindingName
		{
			get
			{
				return (string)GetValue(BindingNameProperty);
			}
			set
			{
				SetValue(BindingNameProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the style of combined hierarchical data.
		/// </summary>
		/// <value>
		/// The style of combined hierarchical data.
		/// </value>
		public TreeMapType ChartType
		{
			get
			{
				return (TreeMapType)GetValue(ChartTypeProperty);
			}
			set
			{
				SetValue(ChartTypeProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the name of a property where child item collection is specified.
		/// </summary>
		/// <value>
		/// The name of a property where child item collection is specified.
		/// </value>
		public string ChildItemsPath
		{
			get
			{
				return (string)GetValue(ChildItemsPathProperty);
			}
			set
			{
				SetValue(ChildItemsPathProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the maximum depth of the tree map. Specify an integer between 0 and the number
		/// of regions in the hierarchy to draw the tree expanded to the specified number of levels.
		/// </summary>
		/// <value>
		/// The maximum depth of the tree map.
		/// </value>
		public int MaxDepth
		{
			get
			{
				return (int)GetValue(MaxDepthProperty);
			}
			set
			{
				SetValue(MaxDepthProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the currently selected item.
		/// </summary>
		/// <value>
		/// The currently selected item.
		/// </value>
		public object SelectedItem
		{
			get
			{
				return GetValue(SelectedItemProperty);
			}
			set
			{
				SetValue(SelectedItemProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the data label.
		/// </summary>
		/// <value>
		/// The data label.
		/// </value>
		public ChartDataLabel DataLabel
		{
			get
			{
				return _dataLabel;
			}
			set
			{
				// Assigning the same label again does nothing and does not redraw. A null label is
				// accepted and only skips the back-reference.
				if (_dataLabel != value)
				{
					_dataLabel = value;
					if (_dataLabel != null)
					{
						_dataLabel.Chart = this;
					}
					Invalidate();
				}
			}
		}

		/// <summary>Occurs when a tree map node is rendering.</summary>
		public event EventHandler<RenderNodeEventArgs> NodeRendering;

		/// <summary>Occurs when a tree map node is rendered.</summary>
		public event EventHandler<RenderNodeEventArgs> NodeRendered;

		/// <summary>
		/// Determines the <see cref="T:C1.Xamarin.Forms.Chart.ChartHitTestInfo" /> at the given point in chart coordinates.
		/// </summary>
		/// <param name="pt">Ponit in chart coordinates.</param>
		/// <returns>Chart Hit test object.</returns>
		public override ChartHitTestInfo HitTest(_Point pt)
		{
			// HitTestAction must be set before a hit test. Invoking a null delegate throws
			// NullReferenceException.
			return HitTestAction.Invoke(pt);
		}

		IChartDataLabel ITreeMap.DataLabel => _dataLabel;

		/// <summary>
		/// An ItemsSource that is not an IEnumerable is exposed as null.
		/// </summary>
		System.Collections.IEnumerable ITreeMap.Items => ItemsSource as System.Collections.IEnumerable;

		/// <summary>
		/// Labels are always drawn with their text unchanged.
		/// </summary>
		bool ITreeMap.OnLabelRendering(IRenderEngine engine, ref string text, object item, _Point pt)
		{
			return true;
		}

		void ITreeMap.OnLabelRendered(IRenderEngine engine, string text, object item, _Point pt)
		{
		}

		string[] ITreeMap.GetLegendLabels()
		{
			// No legend labels are supplied. Callers receive null.
			return null;
		}

		/// <summary>
		/// Invalidates the measure of the element and triggers a new full layout cycle.
		/// </summary>
		public override void Invalidate()
		{
		}

		/// <summary>
		/// Provides a handler for the ItemsSourceChanged event.
		/// </summary>
		/// <param name="oldValue">Old value.</param>
		protected override void OnItemsSourceChanged(object oldValue)
		{
			// The CollectionChanged handler is subscribed only when the helper is created. Reusing
			// the helper for a new source therefore never adds a second subscription.
			if (_collectionHelper != null)
			{
				_collectionHelper.Dispose();
				_collectionHelper.ItemsSource = ItemsSource;
			}
			else
			{
				_collectionHelper = new CollectionHelper(ItemsSource);
				_collectionHelper.CollectionChanged += HandleCollectionChanged;
			}
			// This must run after the helper is set up, because attaching per-item handlers goes
			// through _collectionHelper.
			NotifyPropertyChanged(ItemsSource);
			base.OnItemsSourceChanged(oldValue);
		}

		private void NotifyPropertyChanged(object obj)
		{
			// Because IEnumerable<T> is covariant, a List<MyItem> whose MyItem implements
			// INotifyPropertyChanged matches here. Collections of value types or of non-notifying
			// items get no per-item handlers.
			if (obj is IEnumerable<INotifyPropertyChanged> ipcs)
			{
				NotifyPropertyChanged(ipcs);
			}
		}

		private void NotifyPropertyChanged(IEnumerable<INotifyPropertyChanged> ipcs)
		{
			foreach (INotifyPropertyChanged i in ipcs)
			{
				_collectionHelper.AttachPropertyChangedEvent(i);
			}
		}

		private void HandleCollectionChanged(object sender, EventArgs e)
		{
			// The flag is set before Invalidate so that the redraw picks up the changed data.
			_dataChanged = true;
			Invalidate();
		}

		/// <summary>
		/// Positions child elements and determines a size for a Xamarin.Forms.View. Chart controls
		/// re-measure their layout content with this method.
		/// </summary>
		/// <param name="x">A value that represents the x coordinate of the child region bounding box.</param>
		/// <param name="y">A value that represents the y coordinate of the child region bounding box.</param>
		/// <param name="width">The width of the child region bounding box.</param>
		/// <param name="height">The height of the child region bounding box.</param>
		/// <remarks>Inheritors of Layout that override that method should be sure to call this base class method to ensure
		/// that the layout's IsLayoutValid property is set to true.</remarks>
		protected override void LayoutChildren(double x, double y, double width, double height)
		{
		}

		private void HandleSelection(_Point pt)
		{
			var hit = HitTest(pt);
			// Only a hit closer than 2 units in chart coordinates selects an item. Any other tap
			// clears the selection, even one that is near but not close enough to an item.
			if (hit.Item != null && hit.Distance < 2d)
			{
				SelectedItem = hit.Item;
			}
			else
			{
				SelectedItem = null;
			}
		}

		/// <summary>
		/// Called when the <see cref="C1TreeMap.MaxDepth"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected void MaxDepthPropertyChanged(int oldValue, int newValue)
		{
			// The old and new depths are ignored. Any change simply triggers a property-level
			// refresh.
			PropertyChanged();
		}

		void ITreeMap.OnNodeRendering(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
		{
			// Event args are allocated only when a handler is subscribed, so drawing costs nothing
			// extra without listeners.
			if (NodeRendering != null)
			{
				RenderNodeEventArgs e = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
				NodeRendering(this, e);
			}
		}

		void ITreeMap.OnNodeRendered(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
		{
			if (NodeRendered != null)
			{
				RenderNodeEventArgs e = new RenderNodeEventArgs(engine, item, x, y, width, height, depth,isTitle);
				NodeRendered(this, e);
			}
		}

		/// <summary>
		/// Cause the drill up action, show child nodes of the parent node in the tree map.
		/// </summary>
		public void DrillUp()
		{
			// DrillUpAction must be set first, or Invoke throws NullReferenceException.
			DrillUpAction.Invoke();
		}

		/// <summary>
		/// Set from outside the public API. DrillDown and DrillUp depend on these being non-null.
		/// </summary>
		internal Action DrillDownAction { get; set; }

		internal Action DrillUpAction { get; set; }

		/// <summary>
		/// Cause the drill down action, show child nodes of the selected node in the tree map.
		/// </summary>
		public void DrillDown()
		{
			// DrillDownAction must be set first, or Invoke throws NullReferenceException.
			DrillDownAction.Invoke();
		}

		/// <summary>
		/// Identifies the C1TreeMap.BindingName bindable property.
		/// </summary>
		/// Indicates the property name that indicates the item value.
		public static readonly BindableProperty BindingNameProperty = BindablePropertyEx.Register(
			(C1TreeMap p) => p.BindingName,
			defaultValue: null,
			propertyChanged: (s, o, n) => s.DataPropertyChanged(o),
			coerceValue: null);

		/// <summary>
		/// Identifies the C1TreeMap.ChartType bindable property.
		/// </summary>
		/// Indicates the C1TreeMap type.
		public static readonly BindableProperty ChartTypeProperty = BindablePropertyEx.Register(
			(C1TreeMap p) => p.ChartType,
			defaultValue: TreeMapType.Squarified,
			propertyChanged: (s, o, n) => s.PropertyChanged());

		/// <summary>
		/// Identifies the C1TreeMap.ChildItemsPath bindable property.
		/// </summary>
		/// Indicates the property name of the child node 
		public static readonly BindableProperty ChildItemsPathProperty = BindablePropertyEx.Register(
			(C1TreeMap p) => p.ChildItemsPath,
			defaultValue: null,
			propertyChanged: (s, o, n) => s.DataPropertyChanged(o),
			coerceValue: null);

		/// <summary>
		/// Identifies the C1TreeMap.MaxDepth bindable property.
		/// </summary>
		/// Indicates the maximum depth of the tree map.
		public static readonly BindableProperty MaxDepthProperty = BindablePropertyEx.Register(
			(C1TreeMap p) => p.MaxDepth,
			defaultValue: 0,
			propertyChanged: (s, o, n) => s.MaxDepthPropertyChanged(o, n),
			coerceValue: null);

		/// <summary>
		/// Identifies the C1TreeMap.SelectedItem bindable property.
		/// </summary>
		/// Indicates the selcted item.
		public static readonly BindableProperty SelectedItemProperty = BindablePropertyEx.Register(
			(C1TreeMap p) => p.SelectedItem,
			defaultValue: null,
			propertyChanged: (s, o, n) => s.PropertyChanged());

	}
}

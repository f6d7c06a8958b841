using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.MisaVia;
using C1.LightSwitch.Schedule;
using C1.Silverlight.Schedule;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Presentation.Extensions;

namespace C1.LightSwitch.Schedule.Presentation.Controls
{
	public partial class C1Resources : UserControl, ICollectionContentVisual
	{
		#region ** fields

		/// <summary>
		/// Set only when the screen reports the control named MisaViar as available.
		/// </summary>
		MisaViar _scheduler;
		string _captionProperty;
		string _colorProperty;
		string _textProperty;
		string _keyProperty;

		#endregion

		#region ** ctor

		public C1Resources()
		{
			InitializeComponent();
			Loaded += new RoutedEventHandler(C1Resources_Loaded);
			// A binding with no path follows DataContext, so the change callback runs whenever the
			// content item is assigned.
			SetBinding(ResourcesProperty, new Binding());
		}

		#endregion

		#region ** initialization

		/// <summary>
		/// Nothing is wired if the scheduler is not yet available at load; the handler runs again
		/// when it becomes available.
		/// </summary>
		private void C1Resources_Loaded(object sender, RoutedEventArgs e)
		{
			IContentItem content = (IContentItem)DataContext;
			if (_scheduler != null)
			{
				BaseObjectMappingCollection<Resource> mappings = _scheduler.DataStorage.ResourceStorage.Mappings;
				// A numeric key goes to the index mapping and clears the Id mapping; any other key
				// does the reverse, so only one of the two is ever named.
				if (PresentationUtilities.IsNumericKeyProperty(content, _keyProperty))
				{
					mappings.IndexMapping.MappingName = _keyProperty ?? string.Empty;
					mappings.IdMapping.MappingName = string.Empty;
				}
				else
				{
					mappings.IndexMapping.MappingName = string.Empty;
					mappings.IdMapping.MappingName = _keyProperty ?? string.Empty;
				}
				// Null field names become empty strings, which leaves that mapping unnamed.
				mappings.CaptionMapping.MappingName = _captionProperty ?? string.Empty;
				mappings.ColorMapping.MappingName = _colorProperty ?? string.Empty;
				mappings.TextMapping.MappingName = _textProperty ?? string.Empty;
				// Mappings are set before the data source so the storage reads items with the
				// final field names.
				_scheduler.DataStorage.ResourceStorage.DataSource = content.Value;
				_scheduler.DataStorage.ResourceStorage.ListChanged -= new ListChangedEventHandler(ResourceStorage_ListChanged);
				_scheduler.DataStorage.ResourceStorage.AddingNew -= new AddingNewEventHandler(ResourceStorage_AddingNew);
				_scheduler.DataStorage.ResourceStorage.ListChanged += new ListChangedEventHandler(ResourceStorage_ListChanged);
				_scheduler.DataStorage.ResourceStorage.AddingNew += new AddingNewEventHandler(ResourceStorage_AddingNew);
			}
		}

		void ResourceStorage_AddingNew(object sender, AddingNewEventArgs e)
		{
			IContentItem content = (IContentItem)DataContext;
			// May be null when no matching entity set is found.
			e.NewObject = PresentationUtilities.CreateNewObject(content);
		}

		void ResourceStorage_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemDeleted)
			{
				IContentItem content = (IContentItem)DataContext;
				PresentationUtilities.DeleteObject(content, e.NewIndex);
			}
		}

		/// <summary>
		/// The Resources property is bound to the control's data context.
		/// </summary>
		/// <remarks>
		/// When it changes, the properties of the first child IContentItem are copied
		/// to instance members of the owning control.
		/// </remarks>
		public static readonly DependencyProperty ResourcesProperty = DependencyProperty.Register(
			"ResourcesProperty",
			typeof(IContentItem),
			typeof(C1Resources),
			new PropertyMetadata(OnResourcesPropertyChanged));

		private static void OnResourcesPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			C1Resources control = (C1Resources)d;
			IContentItem content = (IContentItem)control.DataContext;
			// With no child items the field names and the scheduler stay unset, and the Loaded
			// handler then does nothing.
			if (content.ChildItems.Any())
			{
				IContentItem childContentItem = content.ChildItems.First();
				// The field names are read from the placeholder child item's resource properties.
				control._captionProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ResourcePlaceholder/CaptionProperty"];
				control._colorProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ResourcePlaceholder/ColorProperty"];
				control._textProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ResourcePlaceholder/TextProperty"];
				control._keyProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ResourcePlaceholder/KeyProperty"];
				control.FindProxy(content);
			}
		}

		private void FindProxy(IContentItem content)
		{
			IContentItemProxy proxy = content.Screen.FindControl("MisaViar");
			// The scheduler reference arrives asynchronously; it is null if the found control is
			// not a MisaViar.
			proxy.ControlAvailable += (sender, e) => { _scheduler = e.Control as MisaViar; C1Resources_Loaded(this, null); };
		}

		#endregion

		#region ICollectionContentVisual Members

		public object Control
		{
			get { return this; }
		}

		/// <summary>
		/// The show method is required by the <see cref="IContentVisual"/>, this control doesn't use the method
		/// so we provide an empty implementation.
		/// </summary>
		public void Show()
		{
		}

		/// <summary>
		/// The ShowItem method is required by the <see cref="ICollectionContentVisual"/>, this control
		/// doesn't use the method so we provide an empty implementation.
		/// </summary>
		/// <param name="value"></param>
		public void ShowItem(object value)
		{
		}

		#endregion
	}
}

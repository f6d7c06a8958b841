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
	public partial class C1Contacts : UserControl, ICollectionContentVisual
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

		public C1Contacts()
		{
			InitializeComponent();
			Loaded += new RoutedEventHandler(C1Contacts_Loaded);
			// A binding with no path follows DataContext, so the change callback runs whenever the
			// content item is assigned.
			SetBinding(ContactsProperty, new Binding());
		}

		#endregion

		#region ** initialization

		/// <summary>
		/// Nothing is wired if the scheduler is not yet available at load; the handler runs again
		/// when it becomes available.
		/// </summary>
		private void C1Contacts_Loaded(object sender, RoutedEventArgs e)
		{
			IContentItem content = (IContentItem)DataContext;
			if (_scheduler != null)
			{
				BaseObjectMappingCollection<Contact> mappings = _scheduler.DataStorage.ContactStorage.Mappings;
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
				_scheduler.DataStorage.ContactStorage.DataSource = content.Value;
				_scheduler.DataStorage.ContactStorage.ListChanged -= new ListChangedEventHandler(ContactStorage_ListChanged);
				_scheduler.DataStorage.ContactStorage.AddingNew -= new AddingNewEventHandler(ContactStorage_AddingNew);
				_scheduler.DataStorage.ContactStorage.ListChanged += new ListChangedEventHandler(ContactStorage_ListChanged);
				_scheduler.DataStorage.ContactStorage.AddingNew += new AddingNewEventHandler(ContactStorage_AddingNew);
			}
		}

		void ContactStorage_AddingNew(object sender, AddingNewEventArgs e)
		{
			IContentItem content = (IContentItem)DataContext;
			// May be null when no matching entity set is found.
			e.NewObject = PresentationUtilities.CreateNewObject(content);
		}

		void ContactStorage_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemDeleted)
			{
				IContentItem content = (IContentItem)DataContext;
				PresentationUtilities.DeleteObject(content, e.NewIndex);
			}
		}

		/// <summary>
		/// The Contacts property is bound to the control's data context.
		/// </summary>
		/// <remarks>
		/// When it changes, the properties of the first child IContentItem are copied
		/// to instance members of the owning control.
		/// </remarks>
		public static readonly DependencyProperty ContactsProperty = DependencyProperty.Register(
			"ContactsProperty",
			typeof(IContentItem),
			typeof(C1Contacts),
			new PropertyMetadata(OnContactsPropertyChanged));

		private static void OnContactsPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			C1Contacts control = (C1Contacts)d;
			IContentItem content = (IContentItem)control.DataContext;
			// With no child items the field names and the scheduler stay unset, and the Loaded
			// handler then does nothing.
			if (content.ChildItems.Any())
			{
				IContentItem childContentItem = content.ChildItems.First();
				// The field names are read from the placeholder child item's contact properties.
				control._captionProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ContactPlaceholder/CaptionProperty"];
				control._colorProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ContactPlaceholder/ColorProperty"];
				control._textProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ContactPlaceholder/TextProperty"];
				control._keyProperty = (string)childContentItem.Properties["C1.LightSwitch.Schedule:C1ContactPlaceholder/KeyProperty"];
				control.FindProxy(content);
			}
		}

		private void FindProxy(IContentItem content)
		{
			IContentItemProxy proxy = content.Screen.FindControl("MisaViar");
			// The scheduler reference arrives asynchronously; it is null if the found control is
			// not a MisaViar.
			proxy.ControlAvailable += (sender, e) => { _scheduler = e.Control as MisaViar; C1Contacts_Loaded(this, null); };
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

/*
 * Hosts a scheduler control inside a LightSwitch screen and keeps the scheduler, its toolbar and
 * the screen's appointment collection in step. Screen-level settings reach the control two ways:
 * dependency properties bound to the content item's Properties dictionary, and direct reads of the
 * same dictionary in the first Loaded handler. The first Loaded pass wires events, localizes and
 * registers toolbar commands, and reads field names from the first child placeholder. It then
 * binds the appointment storage to the collection, waiting for the collection's loader first when
 * it has not finished. Later, edits flow back: selection, additions and deletions in the scheduler
 * are pushed to the screen collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Specialized;
using Microsoft.LightSwitch.Threading;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Details.Client;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Utilities;
using C1.Silverlight;
using C1.Silverlight.Schedule;
using C1.MisaVia;
using System.Windows.Markup;
using System.Globalization;
using C1.LightSwitch.Schedule.Resources;
using System.Windows.Printing;
using System.Windows.Media.Imaging;
using System.Linq;
using System.IO;

namespace C1.LightSwitch.Schedule.Presentation.Controls
{
	public partial class MisaViar : UserControl, ICollectionContentVisual
	{
		/// <summary>
		/// Holds the license string; written both by the C1LicenseProperty change callback and by
		/// the first Loaded pass, which then hands it to C1NagScreen.Validate.
		/// </summary>
		private string _c1License;
		/// <summary>
		/// False until the first Loaded event; UpdateView and UpdateToolbar do nothing while it is
		/// false, so settings that arrive through bindings earlier are only stored.
		/// </summary>
		private bool _loaded = false;

		/// <summary>
		/// Names of entity properties read from the first child placeholder; BindToAppointments
		/// feeds them into the appointment storage mappings, and all but _propertiesProperty must
		/// be non-empty for that binding to happen.
		/// </summary>
		private string _startProperty;
		private string _endProperty;
		private string _subjectProperty;
		private string _bodyProperty;
		private string _locationProperty;
		private string _propertiesProperty;
		private string _keyProperty;
		/// <summary>
		/// Toolbar group visibility flags; the toolbar as a whole stays visible while at least one
		/// of the three is true.
		/// </summary>
		private bool _showData = true;
		private bool _showView = true;
		private bool _showGroup;
		private string _defaultView;

		public MisaViar()
		{
			InitializeComponent();
			// Each binding targets a key of the DataContext's Properties dictionary, so a change
			// made in the screen designer flows into the matching dependency property and from
			// there into Scheduler.Settings or the toolbar flags.
			SetBinding(C1LicenseProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/C1LicenseProperty]"));
			SetBinding(AllowCategoriesEditingProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/AllowCategoriesEditingProperty]"));
			SetBinding(AllowCategoriesMultiSelectionProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/AllowCategoriesMultiSelectionProperty]"));
			SetBinding(AllowContactsEditingProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/AllowContactsEditingProperty]"));
			SetBinding(AllowContactsMultiSelectionProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/AllowContactsMultiSelectionProperty]"));
			SetBinding(AllowResourcesEditingProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/AllowResourcesEditingProperty]"));
			SetBinding(AllowResourcesMultiSelectionProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/AllowResourcesMultiSelectionProperty]"));
			SetBinding(FirstVisibleTimeProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/FirstVisibleTimeProperty]"));
			SetBinding(ShowDataToolsProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/ShowDataToolsProperty]"));
			SetBinding(ShowViewToolsProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/ShowViewToolsProperty]"));
			SetBinding(ShowGroupToolsProperty, new System.Windows.Data.Binding("Properties[C1.LightSwitch.Schedule:MisaViar/ShowGroupToolsProperty]"));

			// Loaded can fire more than once, for example when the control is removed from and
			// returned to the visual tree; only the first pass does setup.
			Scheduler.Loaded += delegate(object source, RoutedEventArgs e)
			{
				if (_loaded)
				{
					// On a repeat load a grouped scheduler gets its GroupBy cleared and then
					// restored, giving it two changes and a fresh grouping, because assigning the
					// same value back directly would not be a change.
					if (Scheduler.IsGrouped)
					{
						var groupBy = Scheduler.GroupBy;
						Scheduler.GroupBy = "";
						Scheduler.GroupBy = groupBy;
					}
					return;
				}
				_loaded = true;

				// Each toolbar command declared in Resources takes its label from these strings
				// using its resource key, so every such key must also exist as a localized string.
				var strings = new LocalizedStrings();

				Scheduler.StyleChanged += new EventHandler<RoutedEventArgs>(Scheduler_StyleChanged);
				Scheduler.SelectedAppointmentChanged += new EventHandler<PropertyChangeEventArgsBase>(Scheduler_SelectedAppointmentChanged);
                this.Scheduler.VisibleGroupItems.CollectionChanged += new NotifyCollectionChangedEventHandler(VisibleGroupItems_CollectionChanged);
                this.GroupByMenu.ItemChecked += new EventHandler<SourcedEventArgs>(GroupByMenu_ItemChecked);

                // Every resource that is a toolbar command gets a class command binding whose
                // Execute and CanExecute route through this control's handlers by the command's
                // string parameter.
                foreach (var key in this.Resources.Keys)
				{
					var cmd = this.Resources[key] as C1.Silverlight.Toolbar.C1ToolbarCommand;
					if (cmd != null)
					{
						cmd.LabelTitle = strings[(string)key];
						var cb = new C1.Silverlight.CommandBinding(
							cmd,
							new C1.Silverlight.ExecutedRoutedEventHandler(this.Execute),
							new C1.Silverlight.CanExecuteRoutedEventHandler(this.CanExecute));
						C1.Silverlight.CommandManager.RegisterClassCommandBinding(this.GetType(), cb);
					}
				}

                this.GroupByDropDown.LabelTitle = " " + strings["GroupByLabel"];
                this.GroupByPageSize.Text = strings["PageSizeLabel"];
				this.DataToolGroup.Header = strings["DataGroup"];
				this.ViewToolGroup.Header = strings["ViewGroup"];
				this.GroupToolGroup.Header = strings["GroupGroup"];
                this.GroupByNone.Header = strings["GroupByNone"];
                this.GroupByCategory.Header = strings["GroupByCategory"];
                this.GroupByContact.Header = strings["GroupByContact"];
                this.GroupByResource.Header = strings["GroupByResource"];

                // Asks the command manager to re-run CanExecute now that bindings exist, so the
                // import button's enabled state reflects the data at load time.
                C1.Silverlight.CommandManager.InvalidateRequerySuggested();

				// Both the calendar and the scheduler follow the current culture, so day names and
				// date formats match the rest of the screen.
				Calendar.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);
				Scheduler.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name);

				// The scheduler's DataContext is taken to be the screen content item; if its
				// Details is a loadable property, loading may still be pending and binding has to
				// wait.
				var content = (IContentItem)Scheduler.DataContext;
				ILoadableProperty property = null;
				if (content.Details is ILoadableProperty)
				{
					property = (ILoadableProperty)content.Details;
				}
				// When the collection reports a Count change, the storage is pointed at the
				// collection again and refreshed, so appointments added or removed on the screen
				// side appear in the scheduler.
				if (content.Value is System.ComponentModel.INotifyPropertyChanged)
				{
					var pc = (System.ComponentModel.INotifyPropertyChanged)content.Value;
					pc.PropertyChanged += new PropertyChangedEventHandler(
						delegate(object sender, PropertyChangedEventArgs args)
						{
							// do this when SilverlightCollection<T> has updated
							if (args.PropertyName == "Count")
							{
								Scheduler.DataStorage.AppointmentStorage.DataSource = content.Value;
								Scheduler.DataStorage.AppointmentStorage.RefreshData();
							}
					});
				}

				// The Properties values are unboxed directly; a null or wrongly typed entry for
				// any bool or TimeSpan setting below throws at load.
				_c1License = (string)content.Properties["C1.LightSwitch.Schedule:MisaViar/C1LicenseProperty"];
				C1NagScreen.Validate("VelteNor Scheduler for LightSwitch", _c1License, Scheduler);

				// DefaultView has no binding in the constructor; its value comes from here and is
				// applied by UpdateView once BindToAppointments runs.
				_defaultView = (string)content.Properties["C1.LightSwitch.Schedule:MisaViar/DefaultViewProperty"];
				_showData = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/ShowDataToolsProperty"];
				_showView = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/ShowViewToolsProperty"];
				_showGroup = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/ShowGroupToolsProperty"];
				UpdateToolbar();

				// These copy the settings once at load; later changes arrive through the
				// dependency property callbacks further down.
				Scheduler.Settings.AllowCategoriesEditing = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/AllowCategoriesEditingProperty"];
				Scheduler.Settings.AllowCategoriesMultiSelection = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/AllowCategoriesMultiSelectionProperty"];
				Scheduler.Settings.AllowContactsEditing = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/AllowContactsEditingProperty"];
				Scheduler.Settings.AllowContactsMultiSelection = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/AllowContactsMultiSelectionProperty"];
				Scheduler.Settings.AllowResourcesEditing = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/AllowResourcesEditingProperty"];
				Scheduler.Settings.AllowResourcesMultiSelection = (bool)content.Properties["C1.LightSwitch.Schedule:MisaViar/AllowResourcesMultiSelectionProperty"];
				Scheduler.Settings.FirstVisibleTime = (TimeSpan)content.Properties["C1.LightSwitch.Schedule:MisaViar/FirstVisibleTimeProperty"];

				// Only the first child item is read as the appointment placeholder; with no
				// children the field names stay null, CanBindToAppointments returns false and
				// storage add/delete events are not wired.
				if (content.ChildItems.Any())
				{
					var phc = content.ChildItems.First();
					_startProperty = (string)phc.Properties["C1.LightSwitch.Schedule:C1AppointmentPlaceholder/StartProperty"];
					_endProperty = (string)phc.Properties["C1.LightSwitch.Schedule:C1AppointmentPlaceholder/EndProperty"];
					_subjectProperty = (string)phc.Properties["C1.LightSwitch.Schedule:C1AppointmentPlaceholder/SubjectProperty"];
					_bodyProperty = (string)phc.Properties["C1.LightSwitch.Schedule:C1AppointmentPlaceholder/BodyProperty"];
					_locationProperty = (string)phc.Properties["C1.LightSwitch.Schedule:C1AppointmentPlaceholder/LocationProperty"];
					_propertiesProperty = (string)phc.Properties["C1.LightSwitch.Schedule:C1AppointmentPlaceholder/PropertiesProperty"];
					_keyProperty = (string)phc.Properties["C1.LightSwitch.Schedule:C1AppointmentPlaceholder/KeyProperty"];

					// These handlers mirror scheduler-side additions and deletions onto the screen
					// collection.
					Scheduler.DataStorage.AppointmentStorage.ListChanged += AppointmentStorage_ListChanged;
					Scheduler.DataStorage.AppointmentStorage.AddingNew += AppointmentStorage_AddingNew;
				}


				// With no loadable property or one already loaded, binding happens at once;
				// otherwise it is deferred to Loader_ExecuteCompleted.
				if (property == null || property.IsLoaded)
				{
					BindToAppointments();
				}
				else
				{
					((IExecutable)(property.Loader)).ExecuteCompleted += new EventHandler<ExecuteCompletedEventArgs>(Loader_ExecuteCompleted);
				}
			};
		}

		/// <summary>
		/// Maps the configured default view name to a scheduler style; any other value, including
		/// null, falls back to the month style, e.g. "WorkWeek" gives WorkingWeekStyle while
		/// "Agenda" gives MonthStyle.
		/// </summary>
		private void UpdateView() 
		{
			if (_loaded)
			{
				switch (_defaultView)
				{
				case "Day":
					Scheduler.ChangeStyle(Scheduler.OneDayStyle);
					break;
				case "WorkWeek":
					Scheduler.ChangeStyle(Scheduler.WorkingWeekStyle);
					break;
				case "Week":
					Scheduler.ChangeStyle(Scheduler.WeekStyle);
					break;
				case "TimeLine":
					Scheduler.ChangeStyle(Scheduler.TimeLineStyle);
					break;
				default:
					Scheduler.ChangeStyle(Scheduler.MonthStyle);
					break;
				}
			}
		}

		/// <summary>
		/// Shows each tool group from its flag and collapses the whole toolbar when all three are
		/// off; e.g. data off, view on, group off leaves the toolbar and only ViewToolGroup
		/// visible.
		/// </summary>
		private void UpdateToolbar()
		{
			if (_loaded)
			{
				var show = _showData || _showView || _showGroup;
				Toolbar.Visibility = show ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				DataToolGroup.Visibility = _showData ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				ViewToolGroup.Visibility = _showView ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				GroupToolGroup.Visibility = _showGroup ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Keeps the view toggle buttons in step with the current style however it was changed, by
		/// a button, UpdateView or the scheduler itself.
		/// </summary>
		private void Scheduler_StyleChanged(object sender, RoutedEventArgs e)
		{
			// Every item in ViewToolStrip must be a toggle button, since the foreach cast throws
			// on any other item type.
			foreach (C1.Silverlight.Toolbar.C1ToolbarToggleButton item in this.ViewToolStrip.Items) 
			{ 
				item.IsChecked = false;
			}	

			// The unmatched case checks the month button, matching UpdateView's month fallback.
			if (Scheduler.Style == Scheduler.WorkingWeekStyle)
			{
				ButtonWorkWeek.IsChecked = true;
			}
			else if (Scheduler.Style == Scheduler.WeekStyle)
			{
				ButtonWeek.IsChecked = true;
			}
			else if (Scheduler.Style == Scheduler.OneDayStyle)
			{
				ButtonDay.IsChecked = true;
			}
			else if (Scheduler.Style == Scheduler.TimeLineStyle)
			{
				ButtonTimeLine.IsChecked = true;
			}
			else
			{
				ButtonMonth.IsChecked = true;
			}
		}

		/// <summary>
		/// Pushes the scheduler's selection to the screen collection by position, which relies on
		/// the storage's appointment list and the collection's Data being in the same order.
		/// </summary>
		private void Scheduler_SelectedAppointmentChanged(object sender, PropertyChangeEventArgsBase e)
		{
			var content = (IContentItem)this.DataContext;
			var sp = (IScreenCollectionProperty)content.Details;
			var vc = (IUIVisualCollection)sp.Value;
			// IndexOf gives -1 when nothing is selected or the appointment is not in the list,
			// which clears the screen selection; e.g. selecting the third appointment gives index
			// 2 and selects vc.Data[2].
			var index = Scheduler.DataStorage.AppointmentStorage.Appointments.IndexOf(Scheduler.SelectedAppointment);
			sp.Value.SelectedItem = index >= 0 ? vc.Data[index] : null;
		}

        /// <summary>
        /// Runs when grouping changes; it re-queries command states and checks only the menu item
        /// whose CommandParameter string equals the current GroupBy.
        /// </summary>
        private void VisibleGroupItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            C1.Silverlight.CommandManager.InvalidateRequerySuggested();
            foreach (C1.Silverlight.C1MenuItem gb in this.GroupByMenu.Items)
            {
                gb.IsChecked = this.Scheduler.GroupBy.Equals(gb.CommandParameter.ToString());
            }
        }

        /// <summary>
        /// Checking a menu item sets GroupBy from its CommandParameter; the resulting change to
        /// visible group items then updates the check marks through
        /// VisibleGroupItems_CollectionChanged.
        /// </summary>
        private void GroupByMenu_ItemChecked(object sender, SourcedEventArgs e)
        {
            var item = e.Source as C1.Silverlight.C1MenuItem;
            if (item != null)
            {
                this.Scheduler.GroupBy = (string)item.CommandParameter;
            }
        }

        /// <summary>
        /// Dispatches toolbar commands by their string parameter; an unknown parameter is ignored.
        /// </summary>
        private void Execute(object sender, C1.Silverlight.ExecutedRoutedEventArgs e)
		{
			switch ((string)e.Parameter)
			{
			case "DayView":
				Scheduler.ChangeStyle(Scheduler.OneDayStyle);
				break;
			case "WorkWeekView":
				Scheduler.ChangeStyle(Scheduler.WorkingWeekStyle);
				break;
			case "WeekView":
				Scheduler.ChangeStyle(Scheduler.WeekStyle);
				break;
			case "MonthView":
				Scheduler.ChangeStyle(Scheduler.MonthStyle);
				break;
			case "TimeLineView":
				Scheduler.ChangeStyle(Scheduler.TimeLineStyle);
				break;
			case "ImportData":
				ImportSchedule();
				break;
			case "ExportData":
				ExportSchedule();
				break;
			case "PrintData":
				PrintSchedule();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Only import is gated; every other command, including export and print, is always
		/// enabled.
		/// </summary>
		private void CanExecute(object sender, C1.Silverlight.CanExecuteRoutedEventArgs e)
		{
			switch ((string)e.Parameter)
			{
				case "ImportData":
					var data = (IContentItem)this.Scheduler.DataContext;
					// Import needs a content item that is not read-only and a full set of mapped
					// fields, since imported appointments have to be written back through those
					// mappings.
					e.CanExecute = data != null && !data.IsReadOnly && CanBindToAppointments();
					break;
				default:
					e.CanExecute = true;
					break;
			}
		}

		/// <summary>
		/// The file window is opened through the main dispatcher; its handler receives the chosen
		/// stream and format.
		/// </summary>
		private void ImportSchedule()
		{
			Dispatchers.Main.BeginInvoke(() =>
			{
				var wnd = new SelectFileWindow()
				{
					Mode = System.IO.FileAccess.Read,
					Handler = new Action<System.IO.Stream, FileFormatEnum>(
						(s, e) =>
						{
							// Import runs between BeginUpdate and EndUpdate so the scheduler
							// redraws once after all appointments are added.
							Scheduler.BeginUpdate();
							Scheduler.DataStorage.Import(s, e);
							Scheduler.EndUpdate();
						})
				};
				wnd.Show();
			});
		}

		/// <summary>
		/// Same flow as import but opened for writing, handing the stream and format to the
		/// storage's Export.
		/// </summary>
		private void ExportSchedule()
		{
			Dispatchers.Main.BeginInvoke(() =>
			{
				var wnd = new SelectFileWindow()
				{
					Mode = FileAccess.Write,
					Handler = new Action<Stream, FileFormatEnum>(
						(s, e) =>
						{
							Scheduler.DataStorage.Export(s, e);
						})
				};
				wnd.Show();
			});
		}

		/// <summary>
		/// Supplies the scheduler's new appointment object by creating a new entity through the
		/// screen content item, so the appointment lives in the screen collection.
		/// </summary>
		void AppointmentStorage_AddingNew(object sender, C1.MisaVia.AddingNewEventArgs e)
		{
			var data = (IContentItem)this.Scheduler.DataContext;
			e.NewObject = PresentationUtilities.CreateNewObject(data);
		}

		/// <summary>
		/// Only deletions are forwarded; the deleted position NewIndex is used to remove the entity
		/// at that index on the screen side.
		/// </summary>
		void AppointmentStorage_ListChanged(object sender, C1.MisaVia.ListChangedEventArgs e)
		{
			if (e.ListChangedType == C1.MisaVia.ListChangedType.ItemDeleted)
			{
				var data = (IContentItem)this.Scheduler.DataContext;
				PresentationUtilities.DeleteObject(data, e.NewIndex);
			}
		}

		/// <summary>
		/// Called when the deferred collection load finishes; on error nothing is bound and the
		/// message is shown with the exception type name as caption.
		/// </summary>
		private void Loader_ExecuteCompleted(object sender, Microsoft.LightSwitch.ExecuteCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				MessageBox.Show(e.Error.Message, e.Error.GetType().Name, MessageBoxButton.OK);
			}
			else
			{
				// Each loaded entity has its related data walked by LoadEntity before the storage
				// is bound, then binding proceeds as in the immediate path.
				var executable = (IExecutableWithResult)sender;
				var result = (IVisualCollection)executable.Result;
				foreach (var entity in result)
				{
					LoadEntity((IEntityObject)entity);
				}

				BindToAppointments();
			}
		}

		/// <summary>
		/// Recursively walks an entity's properties: loaded reference properties are followed into
		/// their entity, and computed properties that are not yet computed get a listener.
		/// </summary>
		private void LoadEntity(IEntityObject entity)
		{
			foreach (var prop in entity.Details.Properties.All())
			{
				// Only references already loaded are followed; a null value stops that branch.
				if (prop is ILoadableProperty)
				{
					var lp = (ILoadableProperty)prop;
					if (lp.IsLoaded)
					{
						var value = (IEntityObject)lp.Value;
						if (value != null)
						{
							LoadEntity((IEntityObject)value);
						}
					}
				}
				else if (prop is IComputedProperty)
				{
					// Each pending computed property adds one to _weaklings, and each report of
					// IsComputed removes one; when the count reaches zero the scheduler's
					// EndUpdate is called.
					var cp = (IComputedProperty)prop;
					if (!cp.IsComputed)
					{
						_weaklings++;
						((System.ComponentModel.INotifyPropertyChanged)cp).CreateWeakPropertyChangedListener(cp, (sender, e) =>
						{
							if (e.PropertyName == "IsComputed")
							{
								_weaklings--;
								if (_weaklings == 0)
								{
									Scheduler.EndUpdate();
								}
							}
						});
						// The value is read only to touch the property; the result is discarded.
						var temp = cp.Value;
					}
				}
			}
		}

		/// <summary>
		/// Count of computed properties still waiting to report IsComputed; shared by all
		/// LoadEntity recursion and the listeners it creates.
		/// </summary>
		private int _weaklings = 0;

		/// <summary>
		/// True only when key, start, end, subject, body and location names are all non-empty; the
		/// properties field is not required, e.g. an empty location name alone makes this false.
		/// </summary>
		private bool CanBindToAppointments()
		{
			if (string.IsNullOrEmpty(_keyProperty) || string.IsNullOrEmpty(_startProperty) || string.IsNullOrEmpty(_endProperty))
			{
				return false;
			}
			if (string.IsNullOrEmpty(_subjectProperty) || string.IsNullOrEmpty(_bodyProperty) || string.IsNullOrEmpty(_locationProperty))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Maps storage fields to entity property names and sets the data source; when mapping is
		/// not possible the storage stays unbound, yet the default view is still applied.
		/// </summary>
		private void BindToAppointments()
		{
			if (CanBindToAppointments())
			{
				var content = (IContentItem)this.Scheduler.DataContext;
				var mapping = this.Scheduler.DataStorage.AppointmentStorage.Mappings;
				// A numeric key goes to IndexMapping and a non-numeric one to IdMapping, with the
				// other mapping cleared so exactly one identifies appointments.
				if (PresentationUtilities.IsNumericKeyProperty(content, _keyProperty))
				{
					mapping.IndexMapping.MappingName = _keyProperty ?? string.Empty;
					mapping.IdMapping.MappingName = string.Empty;
				}
				else
				{
					mapping.IndexMapping.MappingName = string.Empty;
					mapping.IdMapping.MappingName = _keyProperty ?? string.Empty;
				}

				mapping.Subject.MappingName = _subjectProperty ?? string.Empty;
				mapping.Start.MappingName = _startProperty ?? string.Empty;
				mapping.End.MappingName = _endProperty ?? string.Empty;
				mapping.Body.MappingName = _bodyProperty ?? string.Empty;
				mapping.Location.MappingName = _locationProperty ?? string.Empty;
				// An unset properties field maps to an empty name.
				mapping.AppointmentProperties.MappingName = _propertiesProperty ?? string.Empty;
				Scheduler.DataStorage.AppointmentStorage.DataSource = content.Value;
			}

			// Runs whether or not binding happened, so the default view is applied once loading
			// completes.
			UpdateView();
		}

		/// <summary>
		/// Prints the current scheduler view as a single page, using the screen's display name as
		/// the print job name.
		/// </summary>
		private void PrintSchedule()
		{
			var content = (IContentItem)this.Scheduler.DataContext;
			var screen = content.Screen;
			var doc = new PrintDocument();
			doc.PrintPage += new EventHandler<PrintPageEventArgs>(OnPrintPage);
			doc.Print(screen.DisplayName);
		}

		/// <summary>
		/// Builds a 3 by 3 grid whose outer rows and columns are 48 pixels, giving a 48-pixel
		/// margin on each side, and places a bitmap snapshot of the scheduler in the centre cell.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			var grid = new Grid();
			for (var i = 0; i < 3; i++)
			{
				grid.RowDefinitions.Add(new RowDefinition());
				grid.ColumnDefinitions.Add(new ColumnDefinition());
			}
			grid.RowDefinitions[0].Height = grid.RowDefinitions[2].Height = new GridLength(48);
			grid.ColumnDefinitions[0].Width = grid.ColumnDefinitions[2].Width = new GridLength(48);

			var image = new Image();
			// The snapshot captures the scheduler as currently rendered, so the print shows the
			// visible view and date range, not the whole data set.
			image.Source = new WriteableBitmap(Scheduler, null);
			image.VerticalAlignment = VerticalAlignment.Top;
			image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			image.SetValue(Grid.RowProperty, 1);
			image.SetValue(Grid.ColumnProperty, 1);

			grid.Children.Add(image);
			e.PageVisual = grid;
		}

		/// <summary>
		/// The inner scheduler, not this user control, is exposed as the content visual's control.
		/// </summary>
		public object Control
		{
			get { return this.Scheduler; }
		}

		public void Show()
		{
		}

		public void ShowItem(object value)
		{
		}

		/// <summary>
		/// Defaults to an empty string; the callback only stores the value, and the first Loaded
		/// pass reads the license straight from the content item anyway.
		/// </summary>
		public static readonly DependencyProperty C1LicenseProperty =
			DependencyProperty.Register(
				"C1LicenseProperty",
				typeof(string), typeof(MisaViar),
				new PropertyMetadata(string.Empty, OnC1LicensePropertyChanged));

		/// <summary>
		/// Each dependency property below uses the same pattern: the static callback casts the
		/// owner to MisaViar and forwards old and new values to an instance handler.
		/// </summary>
		private static void OnC1LicensePropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnC1LicensePropertyChanged(
				(string)e.OldValue, (string)e.NewValue);
		}

		/// <summary>
		/// The old value is unused; only the latest license string is kept.
		/// </summary>
		private void OnC1LicensePropertyChanged(string oldValue, string newValue)
		{
			_c1License = newValue;
		}

		public static readonly DependencyProperty AllowCategoriesEditingProperty =
			DependencyProperty.Register(
				"AllowCategoriesEditingProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnAllowCategoriesEditingPropertyChanged));

		private static void OnAllowCategoriesEditingPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnAllowCategoriesEditingPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnAllowCategoriesEditingPropertyChanged(bool oldValue, bool newValue)
		{
			Scheduler.Settings.AllowCategoriesEditing = newValue;
		}

		public static readonly DependencyProperty AllowCategoriesMultiSelectionProperty =
			DependencyProperty.Register(
				"AllowCategoriesMultiSelectionProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnAllowCategoriesMultiSelectionPropertyChanged));

		private static void OnAllowCategoriesMultiSelectionPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnAllowCategoriesMultiSelectionPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnAllowCategoriesMultiSelectionPropertyChanged(bool oldValue, bool newValue)
		{
			Scheduler.Settings.AllowCategoriesMultiSelection = newValue;
		}

		public static readonly DependencyProperty AllowContactsEditingProperty =
			DependencyProperty.Register(
				"AllowContactsEditingProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnAllowContactsEditingPropertyChanged));

		private static void OnAllowContactsEditingPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnAllowContactsEditingPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnAllowContactsEditingPropertyChanged(bool oldValue, bool newValue)
		{
			Scheduler.Settings.AllowContactsEditing = newValue;
		}

		public static readonly DependencyProperty AllowContactsMultiSelectionProperty =
			DependencyProperty.Register(
				"AllowContactsMultiSelectionProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnAllowContactsMultiSelectionPropertyChanged));

		private static void OnAllowContactsMultiSelectionPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnAllowContactsMultiSelectionPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnAllowContactsMultiSelectionPropertyChanged(bool oldValue, bool newValue)
		{
			Scheduler.Settings.AllowContactsMultiSelection = newValue;
		}

		public static readonly DependencyProperty AllowResourcesEditingProperty =
			DependencyProperty.Register(
				"AllowResourcesEditingProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnAllowResourcesEditingPropertyChanged));

		private static void OnAllowResourcesEditingPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnAllowResourcesEditingPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnAllowResourcesEditingPropertyChanged(bool oldValue, bool newValue)
		{
			Scheduler.Settings.AllowResourcesEditing = newValue;
		}

		public static readonly DependencyProperty AllowResourcesMultiSelectionProperty =
			DependencyProperty.Register(
				"AllowResourcesMultiSelectionProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnAllowResourcesMultiSelectionPropertyChanged));

		private static void OnAllowResourcesMultiSelectionPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnAllowResourcesMultiSelectionPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnAllowResourcesMultiSelectionPropertyChanged(bool oldValue, bool newValue)
		{
			Scheduler.Settings.AllowResourcesMultiSelection = newValue;
		}

		/// <summary>
		/// Changing DefaultViewProperty stores the view name and re-applies it; before the first
		/// load UpdateView only keeps the name.
		/// </summary>
		public static readonly DependencyProperty DefaultViewProperty =
			DependencyProperty.Register(
				"DefaultViewProperty",
				typeof(string), typeof(MisaViar),
				new PropertyMetadata(OnDefaultViewPropertyChanged));

		private static void OnDefaultViewPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnDefaultViewPropertyChanged(
				(string)e.OldValue, (string)e.NewValue);
		}

		/// <summary>
		/// Stores the name so BindToAppointments can apply it later if the control has not loaded
		/// yet.
		/// </summary>
		private void OnDefaultViewPropertyChanged(string oldValue, string newValue)
		{
			_defaultView = newValue;
			UpdateView();
		}

		public static readonly DependencyProperty FirstVisibleTimeProperty =
			DependencyProperty.Register(
				"FirstVisibleTimeProperty",
				typeof(TimeSpan), typeof(MisaViar),
				new PropertyMetadata(OnFirstVisibleTimePropertyChanged));

		private static void OnFirstVisibleTimePropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnFirstVisibleTimePropertyChanged(
				(TimeSpan)e.OldValue, (TimeSpan)e.NewValue);
		}

		private void OnFirstVisibleTimePropertyChanged(TimeSpan oldValue, TimeSpan newValue)
		{
			Scheduler.Settings.FirstVisibleTime = newValue;
		}

		public static readonly DependencyProperty ShowDataToolsProperty =
			DependencyProperty.Register(
				"ShowDataToolsProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnShowDataToolsPropertyChanged));

		private static void OnShowDataToolsPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnShowDataToolsPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		/// <summary>
		/// Each show-tools handler updates its flag and recomputes toolbar visibility; before load
		/// only the flag changes.
		/// </summary>
		private void OnShowDataToolsPropertyChanged(bool oldValue, bool newValue)
		{
			_showData = newValue;
			UpdateToolbar();
		}

		public static readonly DependencyProperty ShowViewToolsProperty =
			DependencyProperty.Register(
				"ShowViewToolsProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnShowViewToolsPropertyChanged));

		private static void OnShowViewToolsPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnShowViewToolsPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnShowViewToolsPropertyChanged(bool oldValue, bool newValue)
		{
			_showView = newValue;
			UpdateToolbar();
		}

		public static readonly DependencyProperty ShowGroupToolsProperty =
			DependencyProperty.Register(
				"ShowGroupToolsProperty",
				typeof(bool), typeof(MisaViar),
				new PropertyMetadata(OnShowGroupToolsPropertyChanged));

		private static void OnShowGroupToolsPropertyChanged(
			DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnShowGroupToolsPropertyChanged(
				(bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnShowGroupToolsPropertyChanged(bool oldValue, bool newValue)
		{
			_showGroup = newValue;
			UpdateToolbar();
		}
	}
}

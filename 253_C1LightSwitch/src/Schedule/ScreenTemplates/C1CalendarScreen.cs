/*
 * Screen template, created by C1CalendarScreenFactory, whose metadata gives the designer a name, a
 * description, two images and a collection root. Generate first adds one content item for each
 * parameter of the primary data source. If a primary collection exists, it then turns off that
 * collection's paging, search and sorting. Finally it adds a single content item shown with the
 * MisaViar view, expands it and removes its command items.
 */
using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
using Microsoft.LightSwitch.Model.Storage;
using System;

namespace C1.LightSwitch.Schedule.ScreenTemplates
{
    public class C1CalendarScreen : IScreenTemplate, IScreenTemplateMetadata
    {
        /// <summary>
        /// TemplateName returns this id, and the factory's TemplateAttribute repeats the same
        /// literal, so both must change together.
        /// </summary>
        internal const string TemplateId = "C1.LightSwitch.Schedule:C1CalendarScreen";

        public string Description
        {
            get
            {
                return "Use the VelteNor Calendar Screen to view and schedule appointments.";
            }
        }

        public string DisplayName
        {
            get
            {
                return "VelteNor Calendar Screen";
            }
        }

        /// <summary>
        /// Both image URIs point into the design assembly, and each getter call builds a new Uri.
        /// </summary>
        public Uri PreviewImage
        {
            get { return new Uri("/C1.LightSwitch.Schedule.Design;component/Resources/ScreenTemplateImages/C1CalendarScreenLarge.png", UriKind.Relative); }
        }

        /// <summary>
        /// Declaring a collection root matches Generate, which casts the primary data source to
        /// ScreenCollectionProperty.
        /// </summary>
        public RootDataSourceType RootDataSource
        {
            get { return RootDataSourceType.Collection; }
        }

        public string ScreenNameFormat
        {
            get { return "Calendar"; }
        }

        public Uri SmallIcon
        {
            get { return new Uri("/C1.LightSwitch.Schedule.Design;component/Resources/ScreenTemplateImages/C1CalendarScreenSmall.png", UriKind.Relative); }
        }

        /// <summary>
        /// False means the template offers no child collections, and Generate adds none.
        /// </summary>
        public bool SupportsChildCollections
        {
            get { return false; }
        }

        public string TemplateName
        {
            get { return TemplateId; }
        }

        public void Generate(IScreenTemplateHost host)
        {
            // Every content item Generate creates is attached to the root of the screen layout.
            ContentItem contentTree = host.ScreenLayoutContentItem;
            // Add parameters to the content tree
            if (host.PrimaryDataSourceParameterProperties != null)
            {
                foreach (ScreenPropertyBase parameter in host.PrimaryDataSourceParameterProperties)
                {
                    // Each parameter is cast to NamedChildItem so that its Name can label the
                    // item. A parameter of another type makes this cast throw.
                    host.AddContentItem(contentTree, ((NamedChildItem)parameter).Name, parameter);
                }
            }

            if (host.PrimaryDataSourceProperty != null)
            {
                // This is a direct cast, so a primary data source that is not a collection
                // property throws InvalidCastException here.
                ScreenCollectionProperty primaryScreenCollection = (ScreenCollectionProperty)host.PrimaryDataSourceProperty;
                // Disable paging, search and sorting
                primaryScreenCollection.DisablePaging = true;
                primaryScreenCollection.DisableSearch = true;
                primaryScreenCollection.DisableSorting = true;

                // Add the scheduler content item
                ContentItem scheduleContent = host.AddContentItem(contentTree, "MisaViar", host.PrimaryDataSourceProperty);
                // The view id string must match the view's registered id for the scheduler control
                // to be chosen.
                host.SetContentItemView(scheduleContent, "C1.LightSwitch.Schedule:MisaViar");
                // The item is expanded through the host before its command items are cleared on
                // the next line.
                host.ExpandContentItem(scheduleContent);
                // Clears every command item from the scheduler content item, so the generated
                // screen shows none for it.
                scheduleContent.CommandItems.Clear();
            }
        }
    }
}

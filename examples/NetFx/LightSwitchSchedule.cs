using System;
using System.Collections.Generic;
using System.Linq;
using C1.LightSwitch.Schedule.ScreenTemplates;
using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
using Microsoft.LightSwitch.Model.Storage;

namespace Examples
{
    /// <summary>
    /// The scheduler extension's screen template (C1.LightSwitch.Schedule.Design), with this example playing the
    /// LightSwitch designer: it finds the template factories that the assembly exports (the designer does it through MEF), and has the
    /// template generate a calendar screen over an "Appointments" collection with a "From" parameter, printing
    /// each step that the template asks of the designer.
    /// </summary>
    public static class LightSwitchSchedule
    {
        class Host : IScreenTemplateHost
        {
            public ContentItem ScreenLayoutContentItem { get; } = new ContentItem { Name = "ScreenLayout" };
            public IEnumerable<ScreenPropertyBase> PrimaryDataSourceParameterProperties { get; set; }
            public ScreenPropertyBase PrimaryDataSourceProperty { get; set; }

            public ContentItem AddContentItem(ContentItem parentItem, string name, ScreenPropertyBase dataSource)
            {
                Console.WriteLine("  add {0}/{1}, bound to {2}", parentItem.Name, name, dataSource.Name);
                return new ContentItem { Name = name };
            }

            public void SetContentItemView(ContentItem contentItem, string viewId)
            {
                Console.WriteLine("  {0} shown by {1}", contentItem.Name, viewId);
            }

            public void ExpandContentItem(ContentItem contentItem)
            {
                Console.WriteLine("  expand {0} (its default commands added)", contentItem.Name);
                contentItem.CommandItems.Add(new ContentItem { Name = "AddAndEditNew" });
            }

            // the members that only the chart screen template calls (C1.LightSwitch.Chart.Design); the calendar template calls none
            public string MakeUniqueLegalNameForContentItem(string name) { throw new NotSupportedException(); }
            public ContentItem AddContentItem(ContentItem parentItem, string name, ContentItemKind kind, ChainExpression dataSource, Microsoft.LightSwitch.Model.IDataType dataType) { throw new NotSupportedException(); }
            public T FindGlobalModelItem<T>(string id) where T : class, Microsoft.LightSwitch.Model.IModelItem { throw new NotSupportedException(); }
            public ChainExpression CreateChainExpression(MemberExpression member) { throw new NotSupportedException(); }
            public MemberExpression CreateMemberExpression(string memberId) { throw new NotSupportedException(); }
            public void SetControlPropertyValue(ContentItem contentItem, string controlId, string propertyName, string value) { throw new NotSupportedException(); }
            public System.Management.CodeLanguage ScreenCodeBehindLanguage { get { return System.Management.CodeLanguage.CSharp; } }
            public string ScreenNamespace { get { return "LightSwitchApplication"; } }
            public string ScreenName { get { return "CalendarScreen"; } }
            public void AddScreenCodeBehind(string code) { throw new NotSupportedException(); }
        }

        public static void Run(string[] args)
        {
            Type[] types;
            try
            {
                types = typeof(C1CalendarScreen).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                // Mono has no WPF: the editors and image providers fail to load; the templates need none of it
                types = e.Types.Where(t => t != null).ToArray();
            }
            var factories = types
                .Where(t => typeof(IScreenTemplateFactory).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IScreenTemplateFactory)Activator.CreateInstance(t, true));
            foreach (var factory in factories)
            {
                var template = factory.CreateScreenTemplate();
                var metadata = (IScreenTemplateMetadata)template;
                Console.WriteLine("{0} ({1}): {2}", metadata.DisplayName, metadata.TemplateName, metadata.Description);
                var appointments = new ScreenCollectionProperty { Name = "Appointments" };
                var host = new Host
                {
                    PrimaryDataSourceParameterProperties = new[] { new ScreenPropertyBase { Name = "From" } },
                    PrimaryDataSourceProperty = appointments,
                };
                template.Generate(host);
                Console.WriteLine("  Appointments: paging {0}, search {1}, sorting {2}",
                    appointments.DisablePaging ? "off" : "on", appointments.DisableSearch ? "off" : "on", appointments.DisableSorting ? "off" : "on");
            }
        }
    }
}

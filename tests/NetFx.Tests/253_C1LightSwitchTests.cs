using System;
using System.Collections.Generic;
using System.Linq;
using C1.LightSwitch.Schedule;
using C1.LightSwitch.Schedule.ScreenTemplates;
using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
using Microsoft.LightSwitch.Model;
using Microsoft.LightSwitch.Model.Storage;
using Xunit;

namespace NetFx.Tests
{
    // C1.LightSwitch.Schedule.Design on Mono: the screen template and the model helpers run without
    // PresentationFramework (which Mono lacks); the test plays the LightSwitch designer's part.
    public class C1LightSwitchScheduleDesignTests
    {
        // The designer's side of screen generation: records what the template asks for.
        class Host : IScreenTemplateHost
        {
            public readonly List<string> Calls = new List<string>();
            public ContentItem Added;
            public ContentItem ScreenLayoutContentItem { get; } = new ContentItem { Name = "Layout" };
            public IEnumerable<ScreenPropertyBase> PrimaryDataSourceParameterProperties { get; set; }
            public ScreenPropertyBase PrimaryDataSourceProperty { get; set; }

            public ContentItem AddContentItem(ContentItem parentItem, string name, ScreenPropertyBase dataSource)
            {
                Calls.Add("add " + parentItem.Name + "/" + name + " <- " + dataSource.Name);
                return Added = new ContentItem { Name = name };
            }

            public void SetContentItemView(ContentItem contentItem, string viewId)
            {
                Calls.Add("view " + contentItem.Name + " " + viewId);
            }

            public void ExpandContentItem(ContentItem contentItem)
            {
                Calls.Add("expand " + contentItem.Name);
                // expanding gives the item its default commands, as the designer does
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

        [Fact]
        public void CalendarScreenGeneratesParametersThenSchedulerOverWholeCollection()
        {
            var collection = new ScreenCollectionProperty { Name = "Appointments" };
            var host = new Host
            {
                PrimaryDataSourceParameterProperties = new[] { new ScreenPropertyBase { Name = "From" } },
                PrimaryDataSourceProperty = collection,
            };
            IScreenTemplate template = ((IScreenTemplateFactory)Activator.CreateInstance(
                typeof(C1CalendarScreen).Assembly.GetType("C1.LightSwitch.Schedule.ScreenTemplates.C1CalendarScreenFactory"), true))
                .CreateScreenTemplate();

            template.Generate(host);

            Assert.Equal(new[]
            {
                "add Layout/From <- From",
                "add Layout/MisaViar <- Appointments",
                "view MisaViar C1.LightSwitch.Schedule:MisaViar",
                "expand MisaViar",
            }, host.Calls);
            Assert.Empty(host.Added.CommandItems);
            Assert.True(collection.DisablePaging && collection.DisableSearch && collection.DisableSorting);
            Assert.Equal(RootDataSourceType.Collection, ((IScreenTemplateMetadata)template).RootDataSource);
        }

        [Fact]
        public void CalendarScreenCastsANonCollectionSource()
        {
            var host = new Host { PrimaryDataSourceProperty = new ScreenPropertyBase { Name = "Item" } };
            Assert.Throws<InvalidCastException>(() => new C1CalendarScreen().Generate(host));
        }


        class Nullable_ : INullableType
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public IEnumerable<IPropertyDefinition> Properties { get; set; }
            public ISimpleType UnderlyingType { get; set; }
        }

        class Semantic_ : ISemanticType
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public IEnumerable<IPropertyDefinition> Properties { get; set; }
            public ISimpleType UnderlyingType { get; set; }
        }

        class Primitive_ : IPrimitiveType
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public IEnumerable<IPropertyDefinition> Properties { get; set; }
            public Type ClrType { get; set; }
        }

        class Entity_ : IEntityType
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public IEnumerable<IPropertyDefinition> Properties { get; set; }
        }

        class Property_ : IPropertyDefinition
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public IDataType PropertyType { get; set; }
        }

        [Fact]
        public void TextPropertiesWalkNullableAndSemanticTypesAndLeaveBinaryAndEntitiesOut()
        {
            var str = new Primitive_ { Id = "Microsoft.LightSwitch:String", ClrType = typeof(string) };
            var email = new Semantic_ { Id = "Microsoft.LightSwitch:EmailAddress", UnderlyingType = str };
            var nullableDate = new Nullable_ { UnderlyingType = new Primitive_ { ClrType = typeof(DateTime) } };
            var entity = new Entity_
            {
                Properties = new IPropertyDefinition[]
                {
                    new Property_ { Name = "Email", PropertyType = new Nullable_ { UnderlyingType = email } },
                    new Property_ { Name = "Start", PropertyType = nullableDate },
                    new Property_ { Name = "Photo", PropertyType = new Primitive_ { ClrType = typeof(byte[]) } },
                    new Property_ { Name = "Owner", PropertyType = new Entity_() },
                },
            };

            Assert.Equal(typeof(DateTime), ModelUtilities.GetUnderlyingSystemType(nullableDate));
            Assert.Equal(new[] { "Email", "Start" }, ModelUtilities.GetAllTextProperties(entity).Select(p => p.Name));
            Assert.Empty(ModelUtilities.GetAllTextProperties(null));
            Assert.Throws<ArgumentNullException>(() => ModelUtilities.GetUnderlyingSystemType(null));
        }

        [Fact]
        public void FieldPropertyEditorsFindTheirTemplatesWhereTheyLoadThem()
        {
            // the four editors' GetEditorTemplate load this page (a missing page or key throws in the property sheet);
            // WPF finds it as lower-case .baml in the assembly's g.resources
            const string uri = "C1.LightSwitch.Schedule.Design;component/EditorTemplates.xaml";
            var page = uri.Substring(uri.IndexOf("component/") + 10).ToLowerInvariant().Replace(".xaml", ".baml");
            string baml = CompiledXaml.Page(typeof(C1CalendarScreen).Assembly, page);
            Assert.NotNull(baml);
            foreach (var field in new[] { "", "DateTime", "String", "PrimaryKey" })
            {
                Assert.Contains(field + "FieldPropertyEditorTemplate", baml);
                Assert.Contains("C1.LightSwitch.Schedule.Client" + field + "FieldPropertyControl", baml);
            }
        }
    }
}

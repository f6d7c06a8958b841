using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using C1.WPF.PropertyGrid;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.PropertyGrid on Mono: the grid and its editors are WPF elements, which need PresentationFramework (Mono
    // lacks it). So does PropertyAttribute, the description of each listed property (it holds a Binding, and reads
    // and writes values through an IValueConverter, both PresentationFramework types): the listing, the groups and
    // the write-back (PropertyGridItems, PropertyGroup) load only where WPF is. The grid's selected objects, which
    // forward the objects' own changes, and the collection editor's wrapping of simple values run without it.
    public class C1WPFPropertyGridTests
    {
        public class Shape : INotifyPropertyChanged
        {
            private int _size;
            public int Size { get { return _size; } set { _size = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Size))); } }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        [Fact]
        public void SelectedObjectsReportTheirOwnChangesWhileSelected()
        {
            // the grid's selected objects: a change an object makes itself reaches the grid, which shows the new value
            var objects = new PropertyGridObjectCollection();
            var shape = new Shape();
            string changed = null;
            objects.SelectedObjectsPropertyChanged += (s, e) => changed = e.PropertyName;

            objects.Add(shape);
            Assert.Same(shape, objects[0]);
            shape.Size = 3;
            Assert.Equal("Size", changed);

            // once it is no longer selected, its changes are not followed
            objects.Clear();
            changed = null;
            shape.Size = 4;
            Assert.Null(changed);
            Assert.Empty(objects);
        }

        [Fact]
        public void CollectionEditorEditsWrappedValuesInTheirSource()
        {
            var source = new ObservableCollection<int> { 1, 2, 3 };
            var wrapped = new WrapValueCollection<int>(source);

            var second = (WrapValue<int>)wrapped[1];
            Assert.Equal(2, second.Value);
            second.Value = 20;
            Assert.Equal(new[] { 1, 20, 3 }, source.ToArray());

            // the wrappers of simple values the collection editor adds
            Assert.Equal(0, ((PropertyWrapper<int>)PropertyWrapperFactory.GetDefaultWrapper(typeof(int))).TypedValue);
            Assert.Null(PropertyWrapperFactory.GetDefaultWrapper(typeof(Version)));
        }

        [Fact]
        public void FontFamilyEditorFindsItsItemTemplateWhereItLoadsIt()
        {
            // FontFamilyEditor.Create loads this dictionary for its item template (a missing page throws, and selecting
            // any control breaks the grid); WPF finds the page as lower-case .baml in the assembly's g.resources
            const string uri = "pack://application:,,,/C1.WPF.PropertyGrid;component/themes/C1PropertyGrid.xaml";
            var page = uri.Substring(uri.IndexOf("component/") + 10).ToLowerInvariant().Replace(".xaml", ".baml");
            string baml = CompiledXaml.Page(typeof(PropertyGridObjectCollection).Assembly, page);
            Assert.NotNull(baml);
            Assert.Contains("FontFamilyEditorDataTemplate", baml);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using C1.Win.MisaVia.Design.Editors;
using Xunit;

namespace NetFx.Tests
{
    public class C1WinMisaViaDesignTests
    {
        // the collection editor's dialog lists what GetItems hands it
        static object[] Items(DictionaryEditor editor, object value)
        {
            return (object[])typeof(DictionaryEditor).GetMethod("GetItems", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(editor, new[] { value });
        }

        [Fact]
        public void DictionaryEditorListsTheDictionarysValuesInOrderAndNothingForOtherValues()
        {
            var map = new SortedDictionary<int, string> { { 3, "c" }, { 1, "a" }, { 2, "b" } };
            var editor = new DictionaryEditor(map.GetType());
            Assert.Equal(new object[] { "a", "b", "c" }, Items(editor, map));
            Assert.Empty(Items(editor, null));
            Assert.Empty(Items(editor, new ArrayList { "x" }));
        }
    }
}

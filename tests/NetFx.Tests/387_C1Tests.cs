using System;
using System.ComponentModel;
using System.Linq;
using Xunit;

namespace NetFx.Tests
{
    // the report engine's design assembly (C1.TalleRen.4.Design): the property grid's list of an enum property's values
    public class SortedEnumConverterTests
    {
        public enum Shape { Zeta, None, Alpha, Mid }

        private class Holder
        {
            // as the runtime's Field names the converter: by type name and assembly
            [TypeConverter("C1.TalleRen.Design.SortedEnumConverter, C1.TalleRen.4.Design")]
            public Shape Shape { get; set; }
        }

        [Fact]
        public void TheGridListsNoneFirstThenTheNamesInOrder()
        {
            typeof(C1.TalleRen.Design.SortedEnumConverter).ToString();   // the design assembly is loaded as a designer would load it
            TypeConverter tc = TypeDescriptor.GetProperties(typeof(Holder))["Shape"].Converter;
            Assert.IsType<C1.TalleRen.Design.SortedEnumConverter>(tc);
            var values = tc.GetStandardValues().Cast<Shape>().ToArray();
            Assert.Equal(new[] { Shape.None, Shape.Alpha, Shape.Mid, Shape.Zeta }, values);
            Assert.Equal(Shape.Mid, tc.ConvertFromString("Mid"));
        }
    }
}

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1List;
using Xunit;

namespace NetFx.Tests
{
    public class C1ListTests
    {
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void LicenceCheckRefusesTheListAndTheComboAtRunTimeAndOnADesignSurface()
        {
            Assert.Throws<LicenseException>(() => new C1List());
            Assert.Throws<LicenseException>(() => new C1Combo());
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Exception e = Record.Exception(() => host.CreateComponent(typeof(C1List)));
                while (e != null && e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        [Fact]
        public void ValueItemsTranslateStoredValuesToDisplayValuesAndBack()
        {
            var col = new C1DataColumn();
            ValueItems vis = col.ValueItems;
            vis.Values.Add(new ValueItem("1", "One"));
            vis.Values.Add(new ValueItem("2", "Two"));

            // without Translate the stored value is shown
            Assert.Equal("1", Call(vis, "getDisplayValue", "1"));
            vis.Translate = true;
            Assert.Equal("Two", Call(vis, "getDisplayValue", "2"));
            // a value no item holds is shown as it is, unless a default item stands for it
            Assert.Equal("3", Call(vis, "getDisplayValue", "3"));
            vis.DefaultItem = 0;
            Assert.Equal("One", Call(vis, "getDisplayValue", "3"));
            // the display text typed in goes back to the stored value
            Assert.Equal("2", Call(vis, "getValue", "Two"));
            Assert.Equal("Other", Call(vis, "getValue", "Other"));
        }

        [Fact]
        public void NumberFormatFormatsByNameOrPatternAndMarksValuesThatDoNotConvert()
        {
            Type nf = typeof(C1List).Assembly.GetType("C1.Win.C1List.Util.NumberFormat");
            MethodInfo doFormat = nf.GetMethod("DoFormat", BindingFlags.Static | BindingFlags.NonPublic);
            Func<object, string, string> format = (v, f) => (string)doFormat.Invoke(null, new object[] { v, f });

            Assert.Equal("Yes", format(true, "Yes/No"));
            Assert.Equal("Off", format(false, "On/Off"));
            Assert.Equal(1.5.ToString("f"), format(1.5, "Fixed"));
            // a pattern that is no format name goes through String.Format
            Assert.Equal(3.14159.ToString("0.0"), format(3.14159, "0.0"));
            // null, DBNull and empty text show as nothing; text under a number format as ???
            Assert.Equal("", format(DBNull.Value, "Fixed"));
            Assert.Equal("???", format("abc", "Currency"));
        }

        [Fact]
        public void PrintEnginePresenceFlagsKeepBitsOnBothSidesOfTheSixtyFourBitSplit()
        {
            // the print engine's 128-bit flags that its property store tests before it scans its keys
            Type bv = typeof(C1List).Assembly.GetType("C1.FenleVelClient.BitVector128");
            object flags = Activator.CreateInstance(bv);
            Action<int, bool> set = (bit, on) => bv.GetMethod("SetBit").Invoke(flags, new object[] { bit, on });
            Func<int, bool> isSet = bit => (bool)bv.GetMethod("IsBitSet").Invoke(flags, new object[] { bit });
            Func<bool> any = () => (bool)bv.GetMethod("ShouldSerialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(flags, null);

            Assert.False(any());
            set(3, true);
            set(70, true);
            Assert.True(isSet(3));
            Assert.True(isSet(70));
            Assert.False(isSet(6));
            Assert.False(isSet(67));
            set(70, false);
            Assert.False(isSet(70));
            Assert.True(isSet(3));
            set(3, false);
            Assert.False(any());
        }
    }
}

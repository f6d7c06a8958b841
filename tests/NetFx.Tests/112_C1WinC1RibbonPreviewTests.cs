using System;
using System.ComponentModel;
using C1.Win.C1RibbonPreview;
using Xunit;

namespace NetFx.Tests
{
    // The ribbon preview control stands in no part; what runs is its localized caption holder as a property grid
    // and the designer's serializer use it.
    public class RibbonPreviewStringsTests
    {
        [Fact]
        public void ZoomDialogCaptionsStartAtTheirDefaultsAndSerializeOnlyWhenChanged()
        {
            var strings = (ZoomDialogStrings)Activator.CreateInstance(typeof(ZoomDialogStrings), true);
            var caption = TypeDescriptor.GetProperties(strings)["DialogCaption"];
            string initial = strings.DialogCaption;
            Assert.False(string.IsNullOrEmpty(initial));
            Assert.False(caption.ShouldSerializeValue(strings));

            strings.DialogCaption = null;
            Assert.Equal("", strings.DialogCaption);
            Assert.True(caption.ShouldSerializeValue(strings));

            caption.ResetValue(strings);
            Assert.Equal(initial, strings.DialogCaption);
            Assert.False(caption.ShouldSerializeValue(strings));
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1ScrollBar;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Serialization;
using Xunit;

namespace NetFx.Tests
{
    public class ThemesTests
    {
        static C1Theme MakeTheme(string name)
        {
            var theme = (C1Theme)C1Theme.Template.Clone();
            theme.Name = name;
            ((ColorProp)theme.Children.GetItemByPath(@"WinForms\Buttons\Button\BackColor")).Value = Color.Navy;
            theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor").Ref = theme.Children.GetItemByPath(@"WinForms\Buttons\Button\BackColor");
            ((FontProp)theme.Children.GetItemByPath(@"WinForms\Editors\Font")).Value = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Italic);
            ((EnumProp<ImageLayout>)theme.Children.GetItemByPath(@"WinForms\Containers\BackgroundImageLayout")).Value = ImageLayout.Zoom;
            theme.Children.GetItemByPath(@"WinForms\TreeView").Hidden = true;
            return theme;
        }

        [Theory]
        [InlineData(C1ThemeFormat.Xml)]
        [InlineData(C1ThemeFormat.Compressed)]
        public void SavedThemeLoadsBackWithValuesReferencesAndHiddenItems(C1ThemeFormat format)
        {
            var ms = new MemoryStream();
            MakeTheme("RoundTrip").Save(ms, format);
            ms.Position = 0;
            Assert.Equal("RoundTrip", C1Theme.GetThemeName(ms, format));
            ms.Position = 0;
            var loaded = new C1Theme();
            loaded.Load(ms, format);

            Assert.Equal("RoundTrip", loaded.Name);
            Assert.Equal(C1Theme.FormatVersion, loaded.OriginalThemeVersion.FormatVersion);
            Assert.Equal(Color.Navy.ToArgb(), loaded.GetColor(@"WinForms\Buttons\Button\BackColor").ToArgb());
            // the label's color is still a reference, now to the loaded theme's item
            var label = loaded.Children.GetItemByPath(@"WinForms\Labels\ForeColor");
            Assert.Same(loaded.Children.GetItemByPath(@"WinForms\Buttons\Button\BackColor"), label.Ref);
            Assert.Equal(FontStyle.Italic, loaded.GetFont(@"WinForms\Editors\Font").Style);
            Assert.Equal(11f, loaded.GetFont(@"WinForms\Editors\Font").SizeInPoints);
            Assert.Equal(ImageLayout.Zoom, loaded.GetEnum(@"WinForms\Containers\BackgroundImageLayout", ImageLayout.Tile));
            Assert.True(loaded.IsHidden(@"WinForms\TreeView\LineColor"));
            Assert.False(loaded.IsHidden(@"WinForms\ListView\BackColor"));
            Assert.False(loaded.HasValue(@"WinForms\Editors\BackColor"));
            Assert.Throws<Exception>(() => loaded.GetColor(@"WinForms\Editors\BackColor"));
        }

        [Fact]
        public void LoadRejectsAnUnknownItemAndTheNameOfAnotherDocumentIsNull()
        {
            var xml = "<C1Theme Name=\"Bad\"><Children><NoSuchProp Name=\"X\" Type=\"NoSuchProp\" /></Children></C1Theme>";
            Assert.Throws<SerializerException>(() => new C1Theme().Load(new MemoryStream(Encoding.UTF8.GetBytes(xml))));
            Assert.Null(C1Theme.GetThemeName(new MemoryStream(Encoding.UTF8.GetBytes("<Other Name=\"X\"/>"))));
        }

        [Fact]
        public void ReferencesMustNotLoopNorJoinDifferentKinds()
        {
            var theme = MakeTheme("Loop");
            var button = theme.Children.GetItemByPath(@"WinForms\Buttons\Button\BackColor");
            var label = theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor");
            Assert.Throws<Exception>(() => button.Ref = label);
            Assert.Throws<Exception>(() => label.Ref = theme.Children.GetItemByPath(@"WinForms\Labels\Font"));
        }

        // a framework style's fore colour, and each state's, is black until a theme sets it
        [Fact]
        public void FrameworkStyleForeColorDefaultsToBlack()
        {
            var style = new C1FrameworkStylePropBag();
            Assert.Equal(Color.Black, ((ColorProp)style.Children["ForeColor"]).Value);
            Assert.Equal(Color.Black, ((ColorProp)style.Children["Hot"].Children["ForeColor"]).Value);
        }

        [Fact]
        public void ThemeIsAppliedToTheControlTreeAndToAControlsOwnThemeChanged()
        {
            var ms = new MemoryStream();
            MakeTheme("Applied").Save(ms);
            ms.Position = 0;
            if (!C1ThemeController.IsThemeRegistered("Applied"))
                Assert.Equal("Applied", C1ThemeController.RegisterTheme(ms));
            ms.Position = 0;
            Assert.Throws<Exception>(() => C1ThemeController.RegisterTheme(ms));
            var theme = C1ThemeController.GetThemeByName("Applied", true);

            using (var form = new Form())
            {
                var button = new Button { BackColor = Color.Red };
                var label = new Label();
                var box = new TextBox();
                var bar = new C1HScrollBar { UseSystemStyle = false };
                form.Controls.AddRange(new Control[] { button, label, box, bar });
                C1ThemeController.ApplyThemeToControlTree(form, theme);

                Assert.Equal(Color.Navy.ToArgb(), button.BackColor.ToArgb());
                Assert.Equal(Color.Navy.ToArgb(), label.ForeColor.ToArgb());
                Assert.Equal(FontStyle.Italic, box.Font.Style);
                Assert.Equal(SystemColors.Window, box.BackColor);
                Assert.Equal(ImageLayout.Zoom, form.BackgroundImageLayout);
                // the scroll bar reads its own keys: none in this theme, so its defaults
                Assert.True(bar.UseSystemStyle);
            }
        }

        // as a form's generated code does: the controller's theme is set between BeginInit and EndInit, before
        // the theme is registered; EndInit themes the control (the controller behind its licence check, the way
        // the other parts' tests reach their controls: the field initializers run, the check refuses)
        [Fact]
        public void AThemeSetBeforeItIsRegisteredIsAppliedAtEndInit()
        {
            var controller = (C1ThemeController)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(C1ThemeController));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(C1ThemeController).GetConstructor(Type.EmptyTypes).Invoke(controller, null));
            Assert.IsType<LicenseException>(e.InnerException);
            using (var form = new Form())
            {
                var button = new Button { BackColor = Color.Red };
                form.Controls.Add(button);
                ((ISupportInitialize)controller).BeginInit();
                controller.SetTheme(button, "RegisteredLate");
                var ms = new MemoryStream();
                MakeTheme("RegisteredLate").Save(ms);
                ms.Position = 0;
                Assert.Equal("RegisteredLate", C1ThemeController.RegisterTheme(ms));
                ((ISupportInitialize)controller).EndInit();
                Assert.Equal(Color.Navy.ToArgb(), button.BackColor.ToArgb());
            }
        }

        [Fact]
        public void ControllerIsRefusedWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1ThemeController());
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1DynamicHelp;
using C1.Win.C1DynamicHelp.Providers;
using Xunit;

namespace NetFx.Tests
{
    public class DynamicHelpTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "dynhelp" + Guid.NewGuid().ToString("N"));

        public DynamicHelpTests()
        {
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "help.htm"),
                "<html><body><a href=\"a.htm\">Topic <b>A</b></a> <a href='sub/b.htm#x'>Topic B</a>" +
                " <a href=\"http://example.org/x.htm\">out</a> <a href=\"a.htm\">again</a></body></html>");
        }

        public void Dispose() => Directory.Delete(_dir, true);

        string HelpFile => Path.Combine(_dir, "help.htm");

        [Fact]
        public void LicenceCheckRefusesTheControl()
        {
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1DynamicHelp());
        }

        [Fact]
        public void HtmlHelpSourceReadsTheTopicsOfItsMainPage()
        {
            var source = new C1HelpSource();
            source.Source = HelpFile;

            var provider = Assert.IsType<NetHelpProvider>(source.Provider);
            Assert.Equal(new[] { "Topic A (a.htm)", "Topic B (sub/b.htm)" }, provider.GetTopics().Select(t => t.ToString()));
            Assert.Same(provider.GetTopics()[1], provider.GetUrlMap()["sub/b.htm"]);
            Assert.Equal(Path.Combine(_dir, "sub", "b.htm"), provider.GetFullUrl("sub/b.htm"));
            Assert.Equal("http://example.org/x.htm", provider.GetFullUrl("http://example.org/x.htm"));
        }

        [Fact]
        public void MissingMainPageThrowsFromTheAssignment()
        {
            Assert.Throws<FileNotFoundException>(() => new NetHelpProvider { Source = Path.Combine(_dir, "none.htm") });
        }

        [Fact]
        public void ControlFindsTheTopicOfItsNearestMappedParent()
        {
            using (var form = new Form { Name = "MainForm" })
            {
                var panel = new Panel { Name = "panel1" };
                var box = new TextBox { Name = "textBox1" };
                panel.Controls.Add(box);
                form.Controls.Add(panel);
                var source = new C1HelpSource();
                source.Source = HelpFile;

                source.TopicMap.Add(panel, new MapItem { UIElement = panel, Url = "a.htm" });
                source.TopicMap.SetHelpTopicsForAllItems();

                MapItem item = source.GetHelpTopicWithParents(box);
                Assert.Same(panel, item.UIElement);
                Assert.Equal("Topic A", item.HelpTopic.Title);
                Assert.Null(source.GetHelpTopicWithParents(new TextBox()));

                object shown = null;
                source.ActiveControlChanged += (s, e) => shown = e.Control;
                Assert.True(source.ShowTopic(panel));
                Assert.Same(panel, shown);
                Assert.Throws<ArgumentException>(() => source.TopicMap.Add(box, new MapItem { UIElement = panel, Url = "a.htm" }));
            }
        }

        [Fact]
        public void DynamicMapIsSavedByPathAndFoundAgainOnAnOpenForm()
        {
            string map = Path.Combine(_dir, "map.xml");
            using (var form = new Form { Name = "MainForm", ShowInTaskbar = false })
            {
                var box = new TextBox { Name = "textBox1" };
                form.Controls.Add(box);
                form.Show();
                var source = new C1HelpSource();
                source.Source = HelpFile;
                source.TopicMap.Add(box, new MapItem { UIElement = box, Url = "sub/b.htm", ItemType = MapItemType.Dynamic });
                Assert.True(source.TopicMap.HasChanges);
                source.TopicMap.Save(map);
                Assert.False(source.TopicMap.HasChanges);

                var again = new C1HelpSource();
                again.Source = HelpFile;
                again.TopicMap.Load(map);
                Assert.True(again.TopicMap.Contains("MainForm\\textBox1"));
                Assert.Equal("sub/b.htm", again.TopicMap[box].Url);
                form.Close();
            }
        }
    }
}

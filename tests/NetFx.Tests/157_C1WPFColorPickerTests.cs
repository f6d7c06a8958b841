using C1.WPF.ColorPicker;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.ColorPicker on Mono: its controls and its colours (System.Windows.Media.Color) need PresentationCore and
    // PresentationFramework, which Mono lacks. The queue the basic part remembers the recent colours in is plain logic
    // and runs here (with names for colours): the part enqueues a new colour and moves a known one to the newest place.
    public class C1WPFColorPickerTests
    {
        static void Pick(FixedQueue<string> recent, string color)
        {
            // as C1BasicColorPickerPart.UpdateRecentColors does on each selected colour
            if (recent.Contains(color))
                recent.ForceEnqueue(color);
            else
                recent.Enqueue(color);
        }

        [Fact]
        public void RecentColorsKeepTheNewestUpToTheCapacityWithoutRepeats()
        {
            var recent = new FixedQueue<string>(3);
            foreach (var color in new[] { "Red", "Green", "Blue", "Red", "Yellow" })
                Pick(recent, color);

            // Red was picked again before Yellow came: Green, the oldest, is dropped, and no colour shows twice
            Assert.Equal(new[] { "Blue", "Red", "Yellow" }, recent.ToList());

            // the list handed out is a copy
            recent.ToList().Clear();
            Assert.Equal(3, recent.Count);

            // an unknown colour is not moved in
            recent.ForceEnqueue("Black");
            Assert.False(recent.Contains("Black"));
        }
    }
}

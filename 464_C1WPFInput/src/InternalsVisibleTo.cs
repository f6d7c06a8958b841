using System.Runtime.CompilerServices;

// The tests reach the stops slider's stop collection, which only the slider creates.
[assembly: InternalsVisibleTo("NetFx.Tests")]
// C1.WPF.Menu and C1.WPF.TabControl place their popups through the element helpers written here.
[assembly: InternalsVisibleTo("C1.WPF.Menu")]
[assembly: InternalsVisibleTo("C1.WPF.TabControl")]
// C1.WPF.ColorPicker updates its validation visual states through the helper written here.
[assembly: InternalsVisibleTo("C1.WPF.ColorPicker")]
// C1.WPF.Ribbon's select tool turns its combo box's items into text through the converter bridge.
[assembly: InternalsVisibleTo("C1.WPF.Ribbon")]
// C1.WPF.4 (618_C1WPF) diffs its numeric and masked boxes' edits through this assembly's CompositeTextUtils.
[assembly: InternalsVisibleTo("C1.WPF.4")]
// C1.WPF.DataFilter's conditional and filter-editor items refresh their texts through the language change notifier.
[assembly: InternalsVisibleTo("C1.WPF.DataFilter")]

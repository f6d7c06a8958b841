// Written for the build: PropertyListbox.cs and MethodBox.cs import C1.WPF.PropertyGrid.Localization and
// C1.WPF.PropertyGrid.Themes, which no file of the part fills; they use nothing from them.
namespace C1.WPF.PropertyGrid.Localization { }
namespace C1.WPF.PropertyGrid.Themes { }

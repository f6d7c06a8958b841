// Written for the build: PropertyBox.cs imports C1.WPF.Extended.PropertyGrid.Tools, which no file of the part fills;
// it uses nothing from it.
namespace C1.WPF.Extended.PropertyGrid.Tools { }

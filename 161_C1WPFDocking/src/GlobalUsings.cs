// The older base C1.WPF.4 (618_C1WPF) is referenced under the alias wpf4: its public enum C1.WPF.Dock would hide
// System.Windows.Controls.Dock inside namespace C1.WPF.Docking. The floating window's base C1Window and the visual
// state helper that 162_C1WPFDocking's window and preview call (C1.WPF.4 lets this assembly see its internals) are
// named here, and C1.WPF.Core's template check, which 162's window calls without a using.
extern alias wpf4;

global using C1Window = wpf4::C1.WPF.C1Window;
global using VisualStateHelper = wpf4::C1.WPF.VisualStateHelper;
global using ApplyTemplateHelper = C1.WPF.Core.ApplyTemplateHelper;

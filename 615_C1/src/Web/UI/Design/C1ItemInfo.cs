// The item description that 615's item editor forms name as C1ItemInfo is the web controls' designers' own
// (357's public C1.Web.Wijmo.Controls.Design.C1ItemInfo), taken by reference rather than copied.
global using C1ItemInfo = C1.Web.Wijmo.Controls.Design.C1ItemInfo;

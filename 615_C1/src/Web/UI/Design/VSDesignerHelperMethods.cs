// The page-script helpers that 615's designers and editors name as VSDesignerHelperMethods are the web controls'
// designers' own (357's public C1.Web.Wijmo.Controls.Design.Utils.VSDesignerHelperMethods), taken by reference
// rather than copied.
global using VSDesignerHelperMethods = C1.Web.Wijmo.Controls.Design.Utils.VSDesignerHelperMethods;

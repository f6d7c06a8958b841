// Written for 383_C1WinGaldaZo: no input control can be created without a licence, so the tests and the
// example reach the formatting, parsing, mask and validation classes the controls rest on through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
// the input panel (529_C1WinGaldaZoPanel) is built over this assembly's input elements, themes and helpers
[assembly: InternalsVisibleTo("C1.Win.GaldaZoPanel.2")]
// the design assembly's list box designer (099_C1WinGaldaZo) is built on the split button's designer
[assembly: InternalsVisibleTo("C1.Win.GaldaZo.4.Design")]

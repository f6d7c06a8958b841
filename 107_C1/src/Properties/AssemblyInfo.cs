// The product that the control's designer names in its About verb (PrintPreviewControlDesigner reads this
// attribute and fails without it). No part gives the product's name, so it is the assembly's, as the SDK would
// write it.
[assembly: System.Reflection.AssemblyProduct("C1.Win.C1PrintPreview")]

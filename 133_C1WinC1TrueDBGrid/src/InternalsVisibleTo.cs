// The column's expression editor (133's src/Design/ExpressionEditorUITypeEditor.cs), which 131's C1DataColumn names in
// C1.Win.BrateTra.4.Design (088_C1 builds it there), finds the grid through this assembly's column designer form.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.BrateTra.4.Design")]

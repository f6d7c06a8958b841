// Written for 028_App: the data library's product name (as its Messages.ProductName gives it), which the component
// designers of C1.Data.Design.2 read from the component's assembly for their About verb.
using System.Reflection;

[assembly: AssemblyProduct("C1 DataObjects")]

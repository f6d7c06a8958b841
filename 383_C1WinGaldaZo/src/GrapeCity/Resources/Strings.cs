// Written from its callers (SR<Strings> in 245's and 383's editor helpers): the string table of the editors' helper
// classes, the plain texts of Strings.resx beside it under this class's full name.
namespace C1.Win.GaldaZo.GrapeCity.Resources
{
	internal sealed class Strings
	{
	}
}

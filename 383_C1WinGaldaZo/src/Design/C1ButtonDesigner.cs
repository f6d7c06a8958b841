// The designer of C1Button, named by its Designer attribute and by C1SplitButtonDesigner, its subclass, and in no
// part: written from them as the generic control designer of the input controls (with its About verb).
namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1ButtonDesigner : GenericControlDesigner
	{
	}
}

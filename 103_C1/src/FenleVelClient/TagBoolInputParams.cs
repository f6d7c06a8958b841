/*
 * Boolean tag input parameters add no fields of their own, so serialization and AssignFrom copying
 * rely entirely on the base TagInputParams.
 */
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class TagBoolInputParams : TagInputParams
	{
		public TagBoolInputParams()
		{
		}

		public override void AssignFrom(TagInputParams source)
		{
			base.AssignFrom(source);
		}
	}
}

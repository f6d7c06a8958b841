/*
 * Builds an empty CodeDom constructor, returned typed as a plain CodeMemberMethod.
 */
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

internal class ConstructorSerializer : TypeCodeDomSerializer
{
	public static CodeMemberMethod CreateConstructorMember()
	{
		return new CodeConstructor();
	}
}

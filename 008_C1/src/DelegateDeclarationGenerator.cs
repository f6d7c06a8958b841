/*
 * Builds, through CodeDOM, a public delegate declaration named by the given type name, with an
 * object sender parameter and an event-arguments parameter whose type is given as a string. The
 * base class then adds that declaration to the generated output.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

internal class DelegateDeclarationGenerator : CodeGeneratorBase
{
    public DelegateDeclarationGenerator(IDesignerSerializationManager manager, string typeName, string eventArgsType, ExtenderContext output) : base(manager, null, output) 
	{
		// The type name becomes the delegate's own name through DelegateName.
		this.proxyTypeName = typeName;
        this.eventArgsType = eventArgsType;
	}

    #region Private imp.
    [System.Runtime.CompilerServices.SpecialName]
    public string EventArgsTypeName() 
    {
        return this.eventArgsType;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.CodeDom.CodeTypeDeclaration GetDelegateDeclaration() 
    {
        // The declaration is built once and cached, so repeated calls, including the one from
        // AddDelegateMember, return the same object.
        if (this.proceduralEventTypeDef == null) 
        {
            this.proceduralEventTypeDef = new CodeTypeDelegate(this.DelegateName());
            this.proceduralEventTypeDef.Attributes = MemberAttributes.Public;
            this.proceduralEventTypeDef.Parameters.Add(new System.CodeDom.CodeParameterDeclarationExpression(typeof(Object), "sender"));
            // The arguments type is passed as a string, so CodeDOM emits it by name without
            // resolving it.
            this.proceduralEventTypeDef.Parameters.Add(new System.CodeDom.CodeParameterDeclarationExpression(this.EventArgsTypeName(), "e"));

            NameNormalizer.MarkAsGenerated(this.proceduralEventTypeDef);
        }
        return this.proceduralEventTypeDef;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string DelegateName() 
    {
        return this.proxyTypeName;
    }

    public override void AddDelegateMember() 
	{
		this.AddMember(this.GetDelegateDeclaration());
	}

    #endregion

    private CodeTypeDelegate proceduralEventTypeDef;
    private string eventArgsType;
    private string proxyTypeName;
}

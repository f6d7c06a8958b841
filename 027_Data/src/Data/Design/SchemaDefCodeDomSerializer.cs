/*
 * Code-generation serializer that lets the standard component serializer write the usual
 * statements first. For a sited C1SchemaDef, C1ExpressTable or C1ExpressConnection, it then moves
 * the XML into resources and adds statements that load it back. Deserialize and the first step of
 * Serialize both go through the serializer that the manager returns for Component. The added
 * statements call GetSchemaFromResources, and for C1SchemaDef also
 * GetDesignTimeOptionsFromResources, on the component's reference expression.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using C1.Data;
using C1.Data.Express;

namespace C1.Data.Design
{
	/// <summary>
	/// Code Dom Serializer
	/// </summary>
	public class SchemaDefCodeDomSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer
	{
		/// <summary>
		/// Override Deserialize method referencing to old model with CodeDomSerializer
		/// </summary>
		/// <param name="manager">Serializer manager</param>
		/// <param name="codeObj">Deserialized code object</param>
		/// <returns>Deserialized object</returns>
		public override object Deserialize(IDesignerSerializationManager manager, object codeObj)
		{
   		// Delegates entirely to the serializer that the manager gives for Component.
   		return GetSerializer(manager).Deserialize(manager, codeObj);
		}

		/// <summary>
		/// Override Serialize method referencing to old model with CodeDomSerializer
		/// </summary>
		/// <param name="manager">Serializer manager</param>
		/// <param name="value">Serialized object</param>
		/// <returns>Serialized code dom object</returns>
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			IComponent valueAsAComponent = value as IComponent;

			// Object to statements
			object obj = GetSerializer(manager).Serialize(manager, value);
			
			// An unsited value has no site name from which to build resource keys or property
			// references, so the base output is returned unchanged.
			if (valueAsAComponent == null || valueAsAComponent.Site == null)
				return obj;

			CodeStatementCollection statements = obj as CodeStatementCollection;

			// Serailize to .Net Resources
			if (valueAsAComponent is C1SchemaDef)
			{
				// Resource names are the site name plus the property name, such as
				// c1SchemaDef1.SerializedSchemaXML.
				SerializeResource(manager, valueAsAComponent.Site.Name + ".SerializedSchemaXML", (valueAsAComponent as C1SchemaDef).SerializedSchemaXML);
				SerializeResource(manager, valueAsAComponent.Site.Name + ".SerializedDesignTimeOptionsXML", 
					(valueAsAComponent as C1SchemaDef).SerializedDesignTimeOptionsXML);
			}
			else if (valueAsAComponent is C1ExpressTable)
			{
				C1ExpressTable xmlCollection = valueAsAComponent as C1ExpressTable;
				SerializeResource(manager, valueAsAComponent.Site.Name + ".SerializedSchemaXML", xmlCollection.SerializedSchemaXML);
			}
			else if (valueAsAComponent is C1ExpressConnection)
			{
				C1ExpressConnection xmlCollection = valueAsAComponent as C1ExpressConnection;
				SerializeResource(manager, valueAsAComponent.Site.Name + ".SerializedSchemaXML", xmlCollection.SerializedSchemaXML);
			}

			// Add code line to read back from resouce to new object
			CodeExpression invokeExpression = SerializeToReferenceExpression(manager, valueAsAComponent, "GetSchemaFromResources");
			CodeThisReferenceExpression thisReference = new CodeThisReferenceExpression();
			CodePropertyReferenceExpression compPropRef = new CodePropertyReferenceExpression(thisReference, valueAsAComponent.Site.Name);		
			CodePropertyReferenceExpression variable = new CodePropertyReferenceExpression(compPropRef, "SerializedSchemaXML");
			CodeAssignStatement assignStatement = new CodeAssignStatement(variable, invokeExpression);
			statements.Add(assignStatement);

			// Only C1SchemaDef gets the second assignment, which matches the second resource
			// written for it above.
			if (valueAsAComponent is C1SchemaDef)
			{
				// Add code line to read back from resouce to new object
				invokeExpression = SerializeToReferenceExpression(manager, valueAsAComponent, "GetDesignTimeOptionsFromResources");
				thisReference = new CodeThisReferenceExpression();
				compPropRef = new CodePropertyReferenceExpression(thisReference, valueAsAComponent.Site.Name);		
				variable = new CodePropertyReferenceExpression(compPropRef, "SerializedDesignTimeOptionsXML");
				CodeAssignStatement assignStatement2 = new CodeAssignStatement(variable, invokeExpression);
				statements.Add(assignStatement2);
			}

			return statements;
		}

		// Helper
		private System.ComponentModel.Design.Serialization.CodeDomSerializer GetSerializer(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager)
		{
			// Uses the serializer registered for Component, not the one for the value's own type.
			return (System.ComponentModel.Design.Serialization.CodeDomSerializer)manager.GetSerializer(typeof(System.ComponentModel.Component), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));
		}

		// Helper
		private System.CodeDom.CodeExpression SerializeToReferenceExpression(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, IComponent comp, string methodName)
		{
			// The arguments are the resources variable, the site name as a string literal and a
			// this reference, in that order; the method's target comes from the base two-argument
			// SerializeToReferenceExpression for the component.
			CodeVariableReferenceExpression resources = new CodeVariableReferenceExpression("resources");
			CodePrimitiveExpression newObjName = new CodePrimitiveExpression(comp.Site.Name);
			CodeThisReferenceExpression format = new CodeThisReferenceExpression();
			CodeExpression qType = SerializeToReferenceExpression(manager, comp);
			CodeMethodReferenceExpression method = new CodeMethodReferenceExpression(qType, methodName);
			CodeMethodInvokeExpression createNameExp = new CodeMethodInvokeExpression(method);
			createNameExp.Parameters.Add(resources);
			createNameExp.Parameters.Add(newObjName);
			createNameExp.Parameters.Add(format);
			return createNameExp;
		}
	}
}

/*
 * Extends designer code generation for a schema component. The serializer registered for Component
 * produces the usual statements, then extra assignments are appended that reload XML strings from
 * resources at run time. For any sited component, an assignment of SerializedSchemaXML through
 * GetSchemaFromResources is appended. For a C1SchemaDef, SerializedSchemaXML and
 * SerializedDesignTimeOptionsXML are first written as resources named after the site. A second
 * assignment through GetDesignTimeOptionsFromResources is then added. Deserializing is handed
 * entirely to the Component serializer.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Data;
using C1.Data.SchemaObjects;

namespace C1.Data.Design
{
    public class SchemaDefCodeDomSerializer : CodeDomSerializer
    {
        #region ** interface and overrides

        /// <summary>Deserializes the specified CodeDom object.</summary>
        /// <param name="manager">Serialization manager to use while performing the serialization.</param>
        /// <param name="codeObj">CodeDom object to deserialize.</param>
        public override object Deserialize(IDesignerSerializationManager manager, object codeObj)
        {
            CodeDomSerializer serializer = GetTraceSerializer(manager);
            return serializer.Deserialize(manager, codeObj);
        }

        /// <summary>Serialize the specified object into a CodeDom object.</summary>
        /// <param name="manager">Serialization manager to use while performing the serialization.</param>
        /// <param name="value">Object to serialize.</param>
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            IComponent component = value as IComponent;
            // The default serializer runs first, so the added statements follow the component's
            // own property assignments. A value that is not a component, or a component without a
            // site, gets only that default output.
            object ret = GetTraceSerializer(manager).Serialize(manager, value);
            if (component == null || component.Site == null) return ret;
            CodeStatementCollection statements = ret as CodeStatementCollection;

            if (component is C1SchemaDef)
            {
                // Resource names are the site name plus the property name, for example
                // "schemaDef1.SerializedSchemaXML" for a component sited as schemaDef1.
                SerializeResource(manager, component.Site.Name + ".SerializedSchemaXML", (component as C1SchemaDef).SerializedSchemaXML);
                SerializeResource(manager, component.Site.Name + ".SerializedDesignTimeOptionsXML", (component as C1SchemaDef).SerializedDesignTimeOptionsXML);
            }

            // The generated line has the shape this.<name>.SerializedSchemaXML =
            // <reference>.GetSchemaFromResources(resources, "<name>", this). The resources
            // variable is referenced by name and is not declared by this code.
            CodeExpression resourceExpression =
                GetResourceExpression(manager, component, "GetSchemaFromResources");
            CodeThisReferenceExpression thisRef3 = new CodeThisReferenceExpression();
            CodePropertyReferenceExpression schemaXML1 = new CodePropertyReferenceExpression(thisRef3, component.Site.Name);
            CodePropertyReferenceExpression schemaXML2 = new CodePropertyReferenceExpression(schemaXML1, "SerializedSchemaXML");
            CodeAssignStatement statement1 = new CodeAssignStatement(schemaXML2, resourceExpression);
            statements.Add(statement1);

            if (component is C1SchemaDef)
            {
                resourceExpression =
GetResourceExpression(manager, component, "GetDesignTimeOptionsFromResources");
                thisRef3 = new CodeThisReferenceExpression();
                schemaXML1 = new CodePropertyReferenceExpression(thisRef3, component.Site.Name);
                schemaXML2 = new CodePropertyReferenceExpression(schemaXML1, "SerializedDesignTimeOptionsXML");
                statement1 = new CodeAssignStatement(schemaXML2, resourceExpression);
                statements.Add(statement1);
            }
            return statements;
        }
        #endregion

        #region ** private


        /// <summary>
        /// Fetches the serializer the manager provides for the Component type and casts it; both
        /// Serialize and Deserialize delegate their CodeDom work to it.
        /// </summary>
        private CodeDomSerializer GetTraceSerializer(IDesignerSerializationManager manager)
        {
            return (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
        }
        /// <summary>
        /// Builds &lt;reference&gt;.&lt;method&gt;(resources, "&lt;site name&gt;", this), where the
        /// reference comes from SerializeToReferenceExpression. The site name passed is the prefix
        /// of the resource names Serialize writes.
        /// </summary>
        private CodeExpression GetResourceExpression(IDesignerSerializationManager manager, IComponent component, string method)
        {
            CodeVariableReferenceExpression voidResourcesExpression =
                 new CodeVariableReferenceExpression("resources");
            CodePrimitiveExpression resourceIdExpression =
                                  new CodePrimitiveExpression(component.Site.Name);
            CodeThisReferenceExpression componentExpression =
                                new CodeThisReferenceExpression();
            CodeExpression referenceExpression =
                                SerializeToReferenceExpression(manager, component);
            CodeMethodReferenceExpression findStyleSheetExpression =
                new CodeMethodReferenceExpression(referenceExpression, method);
            CodeMethodInvokeExpression getStyleSheetExpression =
                    new CodeMethodInvokeExpression(findStyleSheetExpression);
            getStyleSheetExpression.Parameters.Add(voidResourcesExpression);
            getStyleSheetExpression.Parameters.Add(resourceIdExpression);
            getStyleSheetExpression.Parameters.Add(componentExpression);
            return getStyleSheetExpression;
        }

        #endregion
    }
}

/*
 * Customizes the designer code generated for C1DataView components. Serialize first lets the
 * serializer registered for C1DataView's base type produce the default statements. It changes them
 * only when the view belongs to a view set whose designer reports root design. In that case it
 * rewrites the declared type of the first statement, and the type in the matching construction
 * expression, so that both name the generated view class. The generated class name is joined with
 * "+" to the full name of the containing class, which is normalized by its code model when one is
 * available. Deserialization is passed unchanged to the base type's serializer.
 */
namespace C1.C1DataExtender.Design
{
    using System;
    using System.CodeDom;

    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;



    public class C1DataViewCodeDomSerializer : CodeDomSerializer
    {
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            // The serializer is looked up for the base type, not for C1DataView, so that the call
            // does not come back into this class. The base serializer produces the statements that
            // the rest of the method edits.
            CodeDomSerializer baseSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(C1.C1DataExtender.C1DataView).BaseType, typeof(CodeDomSerializer));
            object codeObject = baseSerializer.Serialize(manager, value);

            // bulletproofing
            C1DataView dataView = value as C1DataView;
            // Every link from value through ViewSet and Designer must be non-null and the designer
            // must be in root design. If any check fails, the base output is returned untouched.
            bool flag = (dataView != null && dataView.ViewSet != null && dataView.ViewSet.Designer != null && dataView.ViewSet.Designer.IsRootDesign);
            if (!flag)
            {
                return codeObject;
            }

            // change base type:
            CodeStatementCollection coll = codeObject as CodeStatementCollection;
            if (coll != null && coll.Count > 0)
            {
                // Rewriting needs the first statement to be a variable declaration. If it is
                // anything else, the collection is returned as the base serializer built it.
                CodeVariableDeclarationStatement varDeclarator = coll[0] as CodeVariableDeclarationStatement;
                if (varDeclarator != null)
                {
                    DataViewCodeGenerator generator = new DataViewCodeGenerator(manager, dataView, null);

                    // Containing class preceding:
                    string preceedingNamespace = null;
                    DteWrappers.CodeClassWrapper codeClass = new DteWrappers.CodeClassWrapper(generator.GetCodeClass());
                    if (codeClass.Wrapped != null)
                    {
                        preceedingNamespace = codeClass.FullName;
                        DteWrappers.SafeNameWrapper nameWrapper = codeClass.ContainingModel;
                        if (nameWrapper.Wrapped != null)
                        {
                            preceedingNamespace = nameWrapper.NormalizeName(preceedingNamespace);
                        }
                    }
                    // The "+" separator is the CLR spelling for a nested type. For example, a
                    // containing class "MyApp.Form1" and a generated name "View1" give
                    // "MyApp.Form1+View1". With no containing class, the result is just "View1".
                    preceedingNamespace = NullHelper.IsNullOrEmpty(preceedingNamespace) ? "" : preceedingNamespace + "+";

                    // define view type name:
                    string viewNamespace = preceedingNamespace + generator.GeneratedClassName();

                    // A declared type that already names the same class is kept as written. The
                    // comparison ignores case, and it ignores any namespace or outer-class prefix.
                    if ( !CompareViewBaseType( varDeclarator.Type.BaseType, viewNamespace ) )
                    {
                        varDeclarator.Type.BaseType = viewNamespace;
                    }

                    CodeObjectCreateExpression codeObjectCreate = varDeclarator.InitExpression as CodeObjectCreateExpression; 
                    // When the declaration has no initializer, the construction is searched for in
                    // the second statement. It must be an assignment whose right side is a
                    // new-object expression.
                    if (codeObjectCreate == null && coll.Count>=2)
                    {
                        CodeAssignStatement assignStatement = coll[1] as CodeAssignStatement;
                        if (assignStatement != null)
                        {
                            codeObjectCreate = assignStatement.Right as CodeObjectCreateExpression;
                        }
                    }
                    if ( codeObjectCreate != null && !CompareViewBaseType( codeObjectCreate.CreateType.BaseType, viewNamespace ) )
                    {
                        codeObjectCreate.CreateType.BaseType = viewNamespace;
                    }
                }
            }

            return codeObject;
        }

        /// <summary>
        /// Both names are trimmed and lower-cased before comparing. If the full names differ, the
        /// types still count as the same when their last segments match. For example,
        /// "ns.form1+view1" and "view1" both reduce to "view1", so the result is true.
        /// </summary>
        private bool CompareViewBaseType( string baseTypeName, string viewTypeName)
        {
            baseTypeName = baseTypeName.Trim().ToLower();
            viewTypeName = viewTypeName.Trim().ToLower();
            if ( baseTypeName == viewTypeName )
            {
                return true;
            }
            string baseTypeClass = GetClassName( baseTypeName );
            string viewTypeClass = GetClassName( viewTypeName );
            return (baseTypeClass == viewTypeClass);
        }

        /// <summary>
        /// Returns the text after the last '.' or '+'. For example, "a.b+c" gives "c". Null or
        /// empty input, or a name ending in a separator, gives "". A name without any separator is
        /// returned whole.
        /// </summary>
        private static string GetClassName( string baseType )
        {
            if ( baseType == null || baseType.Length == 0 )
            {
                return "";
            }
            int pos = baseType.LastIndexOfAny(new char[] { '.', '+'});
            if ( pos >= 0 )
            {
                if ( pos < baseType.Length-1 )
                {
                    return baseType.Substring(pos+1);
                }
                return "";
            }
            return baseType;
        }


        /// <summary>
        /// Reading generated code is delegated entirely to the base type's serializer; this class
        /// adds nothing on that path.
        /// </summary>
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            CodeDomSerializer baseSerializer = (CodeDomSerializer)manager.GetSerializer( typeof(C1DataView).BaseType, typeof(CodeDomSerializer));
            object obj = baseSerializer.Deserialize(manager, codeObject);
            return obj;
        }

        /// <summary>
        /// Forwards to the default instance creation with unchanged arguments.
        /// </summary>
        protected override object DeserializeInstance(IDesignerSerializationManager manager, Type type, object[] parameters, string name, bool addToContainer)
        {
            return base.DeserializeInstance(manager, type, parameters, name, addToContainer);
        }
    }
}

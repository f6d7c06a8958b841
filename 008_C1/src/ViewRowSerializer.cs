/*
 * Builds the CodeDOM class for a typed row of a C1DataView for a designer serializer.
 * GenerateMembers drives the work. It takes the declaration from CreateTypeDeclaration, which
 * swaps the base types for CodeTypeNames.f, then adds a typed View property and, for each column,
 * a value property and an Is…Null property. It also adds parent-row accessors for the parent
 * relation and one GetChild…Rows method per child relation, then hands the declaration to a().
 * Extra serializers for related views are built only to read their row type names.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using C1.C1DataExtender;

internal class ViewRowSerializer : TypedDataSerializer
{
    // Methods
    public ViewRowSerializer(IDesignerSerializationManager A_0, ViewDescriptor A_1) : base(A_0, typeof(C1ViewRow), (A_1 != null) ? A_1.r() : null)
    {
        this.viewInfo = A_1;
    }

    // Properties
    public ViewDescriptor ViewInfo
    {
        get { return this.viewInfo; }
    }

    public override string GetRowTypeName
    {
        get
        {
            // The name is cached only once it has been computed. While ViewInfo or its f view is
            // missing, the getter returns null and tries again on the next call. The name is
            // NameFormatter.c applied to the view name, followed by "Row".
            if ((this.cachedRowTypeName == null) && ((this.ViewInfo != null) && (this.ViewInfo.f != null)))
            {
                this.cachedRowTypeName = NameFormatter.c(this.ViewInfo.f.ViewName) + "Row";
            }
            return this.cachedRowTypeName;
        }
    }

    public override CodeTypeDeclaration CreateTypeDeclaration
    {
        get
        {
            CodeTypeDeclaration class2 = base.CreateTypeDeclaration;
            if (class2 != null)
            {
                // Any base types produced by the base declaration are dropped, so CodeTypeNames.f
                // is the only base type.
                class2.BaseTypes.Clear();
                class2.BaseTypes.Add(CodeTypeNames.f);
            }
            return class2;
        }
    }

    // Methods
    public override void GenerateMembers()
    {
        // The declaration is read once here so that every member below is added to this one object
        // before it reaches a().
        CodeTypeDeclaration declaration = this.CreateTypeDeclaration;
        C1DataView view = ((this.ViewInfo != null) ? this.ViewInfo.f : null);
        // With no view, no members are added, but the declaration still goes to a() at the end.
        if (view != null)
        {
            CodeMemberProperty item = this.CreateViewProperty();
            if (item != null)
            {
                declaration.Members.Add(item);
            }
            // Each column's value property comes before its Is…Null property. A builder that
            // returns null is skipped without stopping the loop.
            foreach (C1ViewColumn column in view.Columns)
            {
                CodeMemberProperty property2 = this.CreateColumnProperty(column);
                if (property2 != null)
                {
                    declaration.Members.Add(property2);
                }
                CodeMemberProperty property3 = this.CreateIsNullProperty(column);
                if (property3 != null)
                {
                    declaration.Members.Add(property3);
                }
            }
            // Descriptors for related views reuse the type names that q() returns for this
            // descriptor.
            CodeTypeNames class3 = (this.ViewInfo != null) ? this.ViewInfo.q() : null;
            if ((view.ParentRelation != null) && (view.ParentRelation.ParentView != null))
            {
                // A second serializer is created for the parent view only so that GetParent…Rows
                // and Parent…Row are typed with that parent's row class name.
                ViewDescriptor lA_ = new ViewDescriptor(this.ab, view.ParentRelation.ParentView, class3);
                ViewRowSerializer lA_2 = new ViewRowSerializer(this.ab, lA_);
                string lA_3 = "GetParent" + NameFormatter.c(lA_.f.ViewName) + "Rows";
                declaration.Members.Add(this.CreateGetParentRowsMethod(lA_3, lA_2.GetRowTypeName));
                string lA_4 = "Parent" + NameFormatter.c(lA_.f.ViewName) + "Row";
                declaration.Members.Add(this.CreateParentRowProperty(lA_4, lA_2.GetRowTypeName));
            }
            foreach (C1ViewRelation relation in view.ChildRelations)
            {
                // Relations with no child view are skipped. The child view name is also passed as
                // a string so the generated code can find that view by name at run time.
                if (relation.ChildView != null)
                {
                    ViewDescriptor lA_5 = new ViewDescriptor(this.ab, relation.ChildView, class3);
                    ViewRowSerializer lA_6 = new ViewRowSerializer(this.ab, lA_5);
                    string lA_7 = "GetChild" + NameFormatter.c(relation.ChildView.ViewName) + "Rows";
                    declaration.Members.Add(this.CreateGetChildRowsMethod(lA_7, lA_6.GetRowTypeName, relation.ChildView.ViewName));
                }
            }
        }
        this.a(declaration);
    }

    private CodeMemberProperty CreateColumnProperty(C1ViewColumn A_0)
    {
        if (A_0 == null)
        {
            return null;
        }
        CodeMemberProperty property = new CodeMemberProperty
        {
            Name = NameFormatter.c(A_0.ColumnName),
            HasGet = true
        };
        // The property type is the column's DataType. For an Int32 column, the getter returns
        // this[column reference] cast to Int32.
        CodeTypeReference reference = new CodeTypeReference(A_0.DataType);
        property.Type = reference;
        property.Attributes = MemberAttributes.Final | MemberAttributes.Public;
        CodePropertyReferenceExpression lA_ = this.CreateColumnReference(A_0);
        CodeThisReferenceExpression lA_2 = new CodeThisReferenceExpression();
        CodeIndexerExpression lA_3 = new CodeIndexerExpression(lA_2, new CodeExpression[] { lA_ });
        property.GetStatements.Add(new CodeMethodReturnStatement(new CodeCastExpression(reference, lA_3)));
        // Read-only columns get only a getter. Otherwise the setter assigns value through the same
        // indexer expression the getter reads.
        property.HasSet = !A_0.ReadOnly;
        if (property.HasSet)
        {
            property.SetStatements.Add(new CodeAssignStatement(lA_3, new CodePropertySetValueReferenceExpression()));
        }
        return property;
    }

    private CodeMemberProperty CreateIsNullProperty(C1ViewColumn A_0)
    {
        if (A_0 == null)
        {
            return null;
        }
        CodeMemberProperty property = new CodeMemberProperty
        {
            Name = "Is" + NameFormatter.c(A_0.ColumnName) + "Null",
            Attributes = MemberAttributes.Final | MemberAttributes.Public,
            Type = new CodeTypeReference(typeof(bool)),
            HasGet = true,
            HasSet = false
        };
        // The generated getter is return this.IsNull(column reference). The property never has a
        // setter.
        CodeStatementCollection statements = property.GetStatements;
        CodeThisReferenceExpression lA_ = new CodeThisReferenceExpression();
        string lA_2 = "IsNull";
        CodeExpression[] parameters = new CodeExpression[] { this.CreateColumnReference(A_0) };
        statements.Add(new CodeMethodReturnStatement(new CodeMethodInvokeExpression(lA_, lA_2, parameters)));
        return property;
    }

    private CodePropertyReferenceExpression CreateColumnReference(C1ViewColumn A_0)
    {
        // Produces this.View followed by the member name that ViewInfo.b returns for the column.
        // It resolves against the typed View property that CreateViewProperty adds to the same
        // class.
        return new CodePropertyReferenceExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "View"), this.ViewInfo.b(A_0));
    }

    private CodeMemberProperty CreateViewProperty()
    {
        // MemberAttributes.New hides the base row's View inside the generated class. Its getter
        // casts base.View to the type named by ViewInfo.a.
        CodeMemberProperty property = new CodeMemberProperty
        {
            Attributes = MemberAttributes.New | MemberAttributes.Final | MemberAttributes.Public
        };
        CodeTypeReference reference = new CodeTypeReference(this.ViewInfo.a);
        property.Type = reference;
        property.HasGet = true;
        property.HasSet = false;
        property.Name = "View";
        property.GetStatements.Add(new CodeMethodReturnStatement(new CodeCastExpression(reference, new CodePropertyReferenceExpression(new CodeBaseReferenceExpression(), "View"))));
        return property;
    }

    private CodeMemberMethod CreateGetParentRowsMethod(string A_0, string A_1)
    {
        CodeMemberMethod method = new CodeMemberMethod
        {
            Name = A_0,
            Attributes = MemberAttributes.Final | MemberAttributes.Public
        };
        // Rank 1 makes the return type an array of the parent row type. The body returns
        // base.GetParentRows() cast to that array type.
        CodeTypeReference lA_ = new CodeTypeReference(A_1, 1);
        method.ReturnType = lA_;
        CodeExpression[] expressionArray1 = new CodeExpression[] { new CodeCastExpression(lA_, new CodeMethodInvokeExpression(new CodeBaseReferenceExpression(), "GetParentRows", new CodeExpression[0])) };
        method.Statements.Add(new CodeMethodReturnStatement(expressionArray1[0]));
        return method;
    }

    private CodeMemberProperty CreateParentRowProperty(string A_0, string A_1)
    {
        CodeMemberProperty property = new CodeMemberProperty
        {
            Name = A_0,
            Attributes = MemberAttributes.Final | MemberAttributes.Public
        };
        CodeTypeReference lA_ = new CodeTypeReference(A_1);
        property.Type = lA_;
        property.HasGet = true;
        property.HasSet = false;
        // The single-row counterpart returns base.GetParentRow() cast to the parent row type.
        CodeExpression[] expressionArray1 = new CodeExpression[] { new CodeCastExpression(lA_, new CodeMethodInvokeExpression(new CodeBaseReferenceExpression(), "GetParentRow", new CodeExpression[0])) };
        property.GetStatements.Add(new CodeMethodReturnStatement(expressionArray1[0]));
        return property;
    }

    private CodeMemberMethod CreateGetChildRowsMethod(string A_0, string A_1, string A_2)
    {
        CodeMemberMethod method = new CodeMemberMethod
        {
            Name = A_0,
            Attributes = MemberAttributes.Final | MemberAttributes.Public
        };
        CodeTypeReference lA_ = new CodeTypeReference(A_1, 1);
        method.ReturnType = lA_;
        CodePropertyReferenceExpression left = new CodePropertyReferenceExpression(new CodeBaseReferenceExpression(), "View");
        // The generated body first declares viewSet = base.View.ViewSet, so both the Relations
        // lookup and the Views lookup use the same view set.
        CodeVariableDeclarationStatement statement = new CodeVariableDeclarationStatement(typeof(C1DataViewSet), "viewSet", new CodePropertyReferenceExpression(left, "ViewSet"));
        method.Statements.Add(statement);
        CodeVariableReferenceExpression lA_2 = new CodeVariableReferenceExpression(statement.Name);
        CodePropertyReferenceExpression lA_3 = new CodePropertyReferenceExpression(lA_2, "Relations");
        CodePropertyReferenceExpression lA_4 = new CodePropertyReferenceExpression(lA_2, "Views");
        CodeExpression[] expressionArray1 = new CodeExpression[] { left, new CodeIndexerExpression(lA_4, new CodeExpression[] { new CodePrimitiveExpression(A_2) }) };
        // The relation is looked up by its two views, base.View and viewSet.Views["ChildName"],
        // not by relation name. The result of base.GetChildRows is then cast to the child row
        // array type.
        CodeExpression lA_5 = new CodeIndexerExpression(lA_3, expressionArray1);
        method.Statements.Add(new CodeMethodReturnStatement(new CodeCastExpression(lA_, new CodeMethodInvokeExpression(new CodeBaseReferenceExpression(), "GetChildRows", new CodeExpression[] { lA_5 }))));
        return method;
    }

    // Fields
    private ViewDescriptor viewInfo;
    private string cachedRowTypeName;
}

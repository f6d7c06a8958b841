/*
 * Builds CodeDOM for a typed view class based on a C1DataView. DataViewCodeGenerator fills the
 * view's type declaration with three kinds of members: cached column accessors, members that cast
 * base results to the view item type, and a hiding event plus an overriding On... raiser for each
 * view event. It then hands the declaration to AddCodeOnceOnly. After that, a
 * C1DataViewDesignHelper resolves the item type, and for each event the code runs a
 * DelegateDeclarationGenerator and then a RowPropertyGenerator or a ViewPropertyGenerator, which
 * add a Row or View property with the narrowed type. The same name strings, built from the view
 * name, are passed to every sub-generator, so the types named in generated casts match the types
 * they declare.
 */
using System;
using System.CodeDom;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using C1.C1DataExtender;

internal class DataViewCodeGenerator : CodeGeneratorBase
{
	/// <summary>
	/// Keeps the view and the CodeDomGenerator in fields as well as passing them to the base, so
	/// the typed DataView and ExtenderInfo accessors below can return them.
	/// </summary>
	public DataViewCodeGenerator(IDesignerSerializationManager manager, C1DataView v, CodeDomGenerator t)
		: base(manager, v, t)
	{
		_v = v;
		_t = t;
	}

	public C1DataView DataView
	{
		get { return _v; }
	}

	public CodeDomGenerator ExtenderInfo
	{
		get { return _t; }
	}

	public override string GeneratedName
	{
		get
		{
			// The name is computed once and cached; while DataView is null nothing is cached and
			// null is returned, so a later call with a view set still builds it.
			if (_name == null && DataView != null)
			{
				// create a name based on view name
				_name = string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "View");
			}

			return _name;
		}
	}

	public override CodeTypeDeclaration TypeDeclaration
	{
		get
		{
			// Each time the getter runs, any base types on the declaration from the base property
			// are replaced by the single CodeDomGenerator.ViewType, so repeated reads leave the
			// same one base type.
			CodeTypeDeclaration decl = base.TypeDeclaration;
			if (decl != null)
			{
				decl.BaseTypes.Clear();
				decl.BaseTypes.Add(CodeDomGenerator.ViewType);
			}

			return decl;
		}
	}

	/// <summary>
	/// Order matters here: members are added to the declaration first, then AddCodeOnceOnly, then
	/// the helper resolves, and only then are the delegate and event-argument classes generated
	/// from the names computed in the events section.
	/// </summary>
	public override void GenerateMembers()
	{
		// Without a view there are no names to derive, and every name method below dereferences
		// DataView.ViewName.
		if (DataView == null)
			return;

		CodeTypeDeclaration decl = TypeDeclaration;
		if (decl == null)
			return;

		// columns
		foreach (C1ViewColumn column in DataView.Columns)
		{
			// A column with a null or empty name gets neither a field nor a property, and a field
			// is only added together with its property, so the pair never appears half-generated.
			CodeMemberField columnField = CreateColumnField(column);
			if (columnField != null)
			{
				CodeMemberProperty columnProperty = CreateColumnProperty(column, columnField);
				if (columnProperty != null)
				{
					decl.Members.Add(columnField);
					decl.Members.Add(columnProperty);
				}
			}
		}

		// The helper is built from this generator, and its ViewItemName is the type name that the
		// CreateCrudeRow, indexer, Current, AddNew and Row members all cast to.
		C1DataViewDesignHelper h = new C1DataViewDesignHelper(Manager, this);

		decl.Members.Add(CreateCrudeRowGenerator(h.ViewItemName));
		decl.Members.Add(CreateViewItemIndexer(h.ViewItemName));
		decl.Members.Add(CreateCurrentViewItemProperty(h.ViewItemName));
		decl.Members.Add(CreateAddViewItemMethod(h.ViewItemName));

		// The ViewSet property is emitted only when a CodeDomGenerator was supplied, because its
		// type name comes from ExtenderInfo.ViewSetTypeName.
		if (ExtenderInfo != null)
			decl.Members.Add(CreateViewItemSetProperty(ExtenderInfo.ViewSetTypeName));

		// events
		String column_calculate_event = CalculateEventArgsName();
		String column_calculate_event_handler = CalculateEventHandlerName();
		CreateEventMembers("CalculateColumn", column_calculate_event_handler, column_calculate_event, typeof(C1ViewColumnCalculateEventArgs), "OnCalculateColumn");
		decl.Members.Add(CreateCrudeEventArgsRelatedMethod(MemberAttributes.Family, "CreateCrudeCalculateColumnEventArgs", typeof(C1ViewColumnCalculateEventArgs), column_calculate_event));

		String row_change_event = RowChangeEventArgsName();
		String row_change_event_handler = RowChangeEventHandlerName();
		// RowChanging and RowChanged share one handler delegate and one args type, so a single
		// delegate and args class serve both events; ColumnChanging and ColumnChanged below work
		// the same way.
		CreateEventMembers("RowChanging", row_change_event_handler, row_change_event, typeof(C1ViewRowChangeEventArgs), "OnRowChanging");
		CreateEventMembers("RowChanged", row_change_event_handler, row_change_event, typeof(C1ViewRowChangeEventArgs), "OnRowChanged");
		decl.Members.Add(CreateCrudeEventArgsRelatedMethod(MemberAttributes.Family, "CreateCrudeRowChangeEventArgs", typeof(C1ViewRowChangeEventArgs), row_change_event));

		String column_change_event = ColumnChangeEventArgsName();
		String column_change_event_handler = ColumnChangeEventHandlerName();
		CreateEventMembers("ColumnChanging", column_change_event_handler, column_change_event, typeof(C1ViewColumnChangeEventArgs), "OnColumnChanging");
		CreateEventMembers("ColumnChanged", column_change_event_handler, column_change_event, typeof(C1ViewColumnChangeEventArgs), "OnColumnChanged");
		decl.Members.Add(CreateCrudeEventArgsRelatedMethod(MemberAttributes.Family, "CreateCrudeColumnChangeEventArgs", typeof(C1ViewColumnChangeEventArgs), column_change_event));

		String row_addnew_event = RowAddNewEventArgsName();
		String row_addnew_event_handler = RowAddNewEventHandlerName();
		CreateEventMembers("RowAddNew", row_addnew_event_handler, row_addnew_event, typeof(C1ViewRowAddNewEventArgs), "OnRowAddNew");
		decl.Members.Add(CreateCrudeEventArgsRelatedMethod(MemberAttributes.Family, "CreateCrudeRowAddNewEventArgs", typeof(C1ViewRowAddNewEventArgs), row_addnew_event));

		String current_changed_event = CurrentChangedEventArgsName();
		String current_changed_event_handler = CurrentChangedEventHandlerName();
		// CurrentChanged is the one event whose args class gets a View property typed as this view
		// (GeneratedName) instead of a Row property typed as the view item.
		CreateEventMembers("CurrentChanged", current_changed_event_handler, current_changed_event, typeof(C1ViewCurrentChangedEventArgs), "OnCurrentChanged");
		decl.Members.Add(CreateCrudeEventArgsRelatedMethod(MemberAttributes.Family, "CreateCrudeCurrentChangedEventArgs", typeof(C1ViewCurrentChangedEventArgs), current_changed_event));

		String filter_row_event = FilterRowEventArgsName();
		String filter_row_event_handler = FilterRowEventHandlerName();
		CreateEventMembers("FilterRow", filter_row_event_handler, filter_row_event, typeof(C1ViewFilterRowEventArgs), "OnFilterRow");
		decl.Members.Add(CreateCrudeEventArgsRelatedMethod(MemberAttributes.Family, "CreateCrudeFilterRowEventArgs", typeof(C1ViewFilterRowEventArgs), filter_row_event));

		// add members collected to CodeDOM

		AddCodeOnceOnly(decl);

		// resolve members recursively

		h.Resolve();

		new DelegateDeclarationGenerator(Manager, column_calculate_event_handler, column_calculate_event, Renderer).AddDelegateMember();
		new RowPropertyGenerator(Manager, column_calculate_event, typeof(C1ViewColumnCalculateEventArgs), h.ViewItemName, Renderer).GenerateMembers();
		new DelegateDeclarationGenerator(Manager, row_change_event_handler, row_change_event, Renderer).AddDelegateMember();
		new RowPropertyGenerator(Manager, row_change_event, typeof(C1ViewRowChangeEventArgs), h.ViewItemName, Renderer).GenerateMembers();
		new DelegateDeclarationGenerator(Manager, column_change_event_handler, column_change_event, Renderer).AddDelegateMember();
		new RowPropertyGenerator(Manager, column_change_event, typeof(C1ViewColumnChangeEventArgs), h.ViewItemName, Renderer).GenerateMembers();
		new DelegateDeclarationGenerator(Manager, row_addnew_event_handler, row_addnew_event, Renderer).AddDelegateMember();
		new RowPropertyGenerator(Manager, row_addnew_event, typeof(C1ViewRowAddNewEventArgs), h.ViewItemName, Renderer).GenerateMembers();
		new DelegateDeclarationGenerator(Manager, current_changed_event_handler, current_changed_event, Renderer).AddDelegateMember();
		// Passes GeneratedName as the type for the View property, so it must already be non-null
		// here; DataView was checked at the top.
		new ViewPropertyGenerator(Manager, current_changed_event, typeof(C1ViewCurrentChangedEventArgs), GeneratedName, Renderer).GenerateMembers();
		new DelegateDeclarationGenerator(Manager, filter_row_event_handler, filter_row_event, Renderer).AddDelegateMember();
		new RowPropertyGenerator(Manager, filter_row_event, typeof(C1ViewFilterRowEventArgs), h.ViewItemName, Renderer).GenerateMembers();
	}

	public string ColumnPropertyName(C1ViewColumn column)
	{
		if (column == null)
			return null;

		// Indexes with the view-based prefix removed: only the column name plus the Column suffix,
		// which keeps property names distinct per column within one view type.
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(column.ColumnName), "Column");
	}

	/// <summary>
	/// This and the following name methods all take the same shape: the view name with spaces
	/// replaced, plus a fixed suffix. They require DataView to be non-null and are the single
	/// source for the names used by GenerateMembers.
	/// </summary>
	public string CalculateEventHandlerName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "CalculateColumnEventHandler");
	}

	public string CalculateEventArgsName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "CalculateColumnEventArgs");
	}

	public string RowChangeEventHandlerName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "RowChangeEventHandler");
	}

	public string RowChangeEventArgsName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "RowChangeEventArgs");
	}

	public string ColumnChangeEventHandlerName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "ColumnChangeEventHandler");
	}

	public string ColumnChangeEventArgsName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "ColumnChangeEventArgs");
	}

	public string RowAddNewEventHandlerName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "RowAddNewEventHandler");
	}

	public string RowAddNewEventArgsName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "RowAddNewEventArgs");
	}

	public string CurrentChangedEventHandlerName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "CurrentChangedEventHandler");
	}

	public string CurrentChangedEventArgsName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "CurrentChangedEventArgs");
	}

	public string FilterRowEventHandlerName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "FilterRowEventHandler");
	}

	public string FilterRowEventArgsName()
	{
		return string.Concat(IdentifierHelper.ReplaceSpacesWithUnderscore(DataView.ViewName), "FilterRowEventArgs");
	}

	private CodeMemberField CreateColumnField(C1ViewColumn column)
	{
		if (column == null || StringHelper.IsNullOrEmpty(column.ColumnName))
			return null;

		// The field name adds an m_ prefix to the property name, so field and property never
		// clash; it starts out null so the property getter can fill it on first use.
		CodeMemberField columnField = new CodeMemberField(typeof(C1ViewColumn), string.Concat("m_", IdentifierHelper.ReplaceSpacesWithUnderscore(column.ColumnName), "Column"));
		columnField.Attributes = MemberAttributes.Private;
		columnField.Type = new CodeTypeReference(typeof(C1ViewColumn));
		columnField.InitExpression = new CodePrimitiveExpression(null);
		return columnField;
	}

	private CodeMemberProperty CreateColumnProperty(C1ViewColumn column, CodeMemberField columnField)
	{
		if (column == null || StringHelper.IsNullOrEmpty(column.ColumnName) ||
			columnField == null || StringHelper.IsNullOrEmpty(columnField.Name))
			return null;

		CodeMemberProperty columnProperty = new CodeMemberProperty();
		columnProperty.Name = ColumnPropertyName(column);
		columnProperty.HasGet = true;
		columnProperty.HasSet = false;
		columnProperty.Type = columnField.Type;
		columnProperty.Attributes = MemberAttributes.Public | MemberAttributes.Final;

		NameNormalizer.AddDebuggerNonUserCode(columnProperty, false);

		CodeFieldReferenceExpression fieldref = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), columnField.Name);
		CodeBinaryOperatorExpression fieldnull = new CodeBinaryOperatorExpression(fieldref, CodeBinaryOperatorType.IdentityEquality, new CodePrimitiveExpression(null));

		// Generated getter: if the cached field is null, load this.Columns indexed by the raw
		// column name (spaces kept) and store it; then return the field. The lookup happens once,
		// and later reads return the cached column.
		CodeConditionStatement ifstmt = new CodeConditionStatement(fieldnull, new CodeStatement[] {
			new CodeAssignStatement(fieldref, new CodeIndexerExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "Columns"), new CodePrimitiveExpression(column.ColumnName)))
			});
		columnProperty.GetStatements.Add(ifstmt);
		columnProperty.GetStatements.Add(new CodeMethodReturnStatement(fieldref));
		return columnProperty;
	}

	private CodeMemberProperty CreateViewItemIndexer(string viewitemtype)
	{
		CodeMemberProperty indexer = new CodeMemberProperty();
		// CodeDOM renders a property named Item that has parameters as the language's indexer, for
		// example this[int index] in C#.
		indexer.Name = "Item"; // indexer is conventionally named "Item"
		indexer.Attributes = MemberAttributes.Public | MemberAttributes.Final | MemberAttributes.New;
		NameNormalizer.AddDebuggerNonUserCode(indexer, false);
		CodeTypeReference type = new CodeTypeReference(viewitemtype);
		indexer.Type = type;
		CodeParameterDeclarationExpression param = new CodeParameterDeclarationExpression(typeof(int), "index");
		indexer.Parameters.Add(param);
		indexer.HasGet = true;
		indexer.HasSet = false;
		// Generated body returns (ItemType)base[index], hiding the base indexer with one that is
		// typed to the view item class.
		indexer.GetStatements.Add(new CodeMethodReturnStatement(
			new CodeCastExpression(type,
			new CodeIndexerExpression(
			new CodeBaseReferenceExpression(),
			new CodeArgumentReferenceExpression(param.Name))
			)));
		return indexer;
	}

	private CodeMemberProperty CreateCurrentViewItemProperty(string viewitemtype)
	{
		CodeMemberProperty prop = new CodeMemberProperty();
		prop.Name = "Current";
		prop.Attributes = MemberAttributes.Public | MemberAttributes.Final | MemberAttributes.New;
		NameNormalizer.AddDebuggerNonUserCode(prop, false);
		CodeTypeReference type = new CodeTypeReference(viewitemtype);
		prop.Type = type;
		prop.HasGet = true;
		prop.HasSet = false;
		// Generated body returns (ItemType)base.Current; the cast throws if the base current row
		// is not of the generated item type.
		prop.GetStatements.Add(new CodeMethodReturnStatement(
			new CodeCastExpression(type,
			new CodePropertyReferenceExpression(
			new CodeBaseReferenceExpression(),
			"Current")
			)));
		return prop;
	}

	private CodeMemberMethod CreateAddViewItemMethod(string viewitemtype)
	{
		CodeMemberMethod method = new CodeMemberMethod();
		method.Name = "AddNew";
		method.Attributes = MemberAttributes.Public | MemberAttributes.Final | MemberAttributes.New;
		CodeTypeReference type = new CodeTypeReference(viewitemtype);
		method.ReturnType = type;
		// Calls base.AddNew() and casts the new row to the item type; this relies on the
		// CreateCrudeRow override below producing instances of that type.
		method.Statements.Add(new CodeMethodReturnStatement(
			new CodeCastExpression(viewitemtype,
			new CodeMethodInvokeExpression(
			new CodeBaseReferenceExpression(),
			"AddNew")
			)));
		return method;
	}

	private CodeMemberProperty CreateViewItemSetProperty(string viewsettype)
	{
		CodeMemberProperty prop = new CodeMemberProperty();
		prop.Name = "ViewSet";
		prop.Attributes = MemberAttributes.Public | MemberAttributes.Final | MemberAttributes.New;
		NameNormalizer.AddDebuggerNonUserCode(prop, false);
		CodeTypeReference type = new CodeTypeReference(viewsettype);
		prop.Type = type;
		prop.HasGet = true;
		prop.HasSet = false;
		// Generated ViewSet getter casts base.ViewSet to the set type named by ExtenderInfo.
		prop.GetStatements.Add(new CodeMethodReturnStatement(
			new CodeCastExpression(type,
			new CodePropertyReferenceExpression(
			new CodeBaseReferenceExpression(),
			"ViewSet")
			)));
		return prop;
	}

	private CodeTypeMember CreateEvent(string name, string handler)
	{
		// C# and VB receive literal source lines: "public new event Handler Name;" and "Public
		// Shadows Event Name As Handler". Both hide the base event of the same name. Other
		// languages fall back to a CodeMemberEvent carrying the New attribute.
		if (IsCSharp)
		{
			return new CodeSnippetTypeMember(string.Concat("public new event ", handler, " ", name, ";"));
		}
		else if (IsVB)
		{
			return new CodeSnippetTypeMember(string.Concat("Public Shadows Event ", name, " As ", handler));
		}
		else
		{
			CodeMemberEvent e = new CodeMemberEvent();
			e.Name = name;
			e.Attributes = MemberAttributes.Public | MemberAttributes.Overloaded | MemberAttributes.Final | MemberAttributes.New;
			e.Type = new CodeTypeReference(handler);
			return e;
		}
	}

	/// <summary>
	/// Callers pass name as the On... method name, eventname as the hiding event, and methodname as
	/// the view-specific args type; for CalculateColumn this yields an OnCalculateColumn override
	/// that raises the CalculateColumn event.
	/// </summary>
	private CodeMemberMethod CreateOnEventMethod(MemberAttributes backing, string name, Type parameter_type, string eventname, string methodname)
	{
		CodeMemberMethod method = new CodeMemberMethod();
		method.Attributes = backing | MemberAttributes.Override;
		method.Name = name;
		// add parameter
		method.Parameters.Add(new CodeParameterDeclarationExpression(parameter_type, "e"));
		// event invocation
		CodeEventReferenceExpression eventexp = new CodeEventReferenceExpression(new CodeThisReferenceExpression(), eventname);
		CodeVariableReferenceExpression e = new CodeVariableReferenceExpression("e");
		CodeBinaryOperatorExpression eventnotnull = new CodeBinaryOperatorExpression(eventexp, CodeBinaryOperatorType.IdentityInequality, new CodePrimitiveExpression(null));
		// Generated code: if this.Event is not null, invoke it with this and e cast to the view
		// args type; the cast succeeds only when e really is that type, such as the instances
		// produced by the matching CreateCrude...EventArgs override.
		CodeConditionStatement ifstmt = new CodeConditionStatement(eventnotnull, new CodeStatement[] {
			new CodeExpressionStatement(new CodeDelegateInvokeExpression(
			eventexp,
			new CodeExpression[] {
			new CodeThisReferenceExpression(), 
			new CodeCastExpression(methodname, e) 
			}
			))
			});
		method.Statements.Add(ifstmt);

		// execute base class handler
		method.Statements.Add(new CodeMethodInvokeExpression(
			new CodeBaseReferenceExpression(),
			name,
			new CodeExpression[] { e }));

		return method;
	}

	/// <summary>
	/// Generates a protected override whose declared return type is the library args type but which
	/// returns a new instance of the view-specific args class named by methodname.
	/// </summary>
	private CodeMemberMethod CreateCrudeEventArgsRelatedMethod(MemberAttributes backing, string name, Type returntype, string methodname)
	{
		CodeMemberMethod method = new CodeMemberMethod();
		method.Attributes = backing | MemberAttributes.Override;
		method.Name = name;
		method.ReturnType = new CodeTypeReference(returntype);
		method.Statements.Add(new CodeMethodReturnStatement(new CodeObjectCreateExpression(methodname)));
		return method;
	}

	/// <summary>
	/// Overrides CreateCrudeRow to construct the generated item type, returned as C1ViewRow; this
	/// is what makes the casts in the indexer, Current and AddNew succeed for rows created by the
	/// view.
	/// </summary>
	private CodeMemberMethod CreateCrudeRowGenerator(string rowtype)
	{
		CodeMemberMethod method = new CodeMemberMethod();
		method.Attributes = MemberAttributes.Family | MemberAttributes.Override;
		method.Name = "CreateCrudeRow";
		method.ReturnType = new CodeTypeReference(typeof(C1ViewRow));
		method.Statements.Add(new CodeMethodReturnStatement(new CodeObjectCreateExpression(rowtype)));
		return method;
	}

	private static MemberAttributes GetAttributesFromMethodInfo(MethodBase methodBase)
	{
		MemberAttributes attributes = default(MemberAttributes);
		if (methodBase.IsPublic)
		{
			attributes = MemberAttributes.Public;
		}
		else if (methodBase.IsFamilyOrAssembly)
		{
			attributes = MemberAttributes.FamilyOrAssembly;
		}
		else if (methodBase.IsFamilyAndAssembly)
		{
			attributes = MemberAttributes.FamilyAndAssembly;
		}
		else if (methodBase.IsFamily)
		{
			attributes = MemberAttributes.Family;
		}
		else
		{
			attributes = MemberAttributes.Private;
		}
		return attributes;
	}

	private void CreateEventMembers(string onhandler_name, string handler, string eventarg, Type handler_arg_type, string eventname)
	{
		// Re-reads TypeDeclaration, which again resets the base types; there is no null check
		// here, so callers must first confirm the declaration exists, as GenerateMembers does.
		CodeTypeDeclaration decl = TypeDeclaration;
		// member declaration
		decl.Members.Add(CreateEvent(onhandler_name, handler));
		// member invocation
		decl.Members.Add(CreateOnEventMethod(MemberAttributes.Family, eventname, handler_arg_type, onhandler_name, eventarg));
	}

	[CLSCompliant(false)]
	protected C1DataView _v;
	private string _name;
	private CodeDomGenerator _t;
}

internal class RowPropertyGenerator : CodeGeneratorBase
{
	/// <summary>
	/// The base is given the library args type, while GeneratedName returns the view-specific args
	/// name, so this generator works on the class derived for one view's events.
	/// </summary>
	public RowPropertyGenerator(IDesignerSerializationManager manager, string name, Type argstype, string rowtype, ExtenderContext context)
		: base(manager, argstype, context)
	{
		_name = name;
		_rowtype = rowtype;
	}

	public override string GeneratedName
	{
		get { return _name; }
	}

	public string RowTypeName
	{
		get { return _rowtype; }
	}

	/// <summary>
	/// Adds the Row property, then passes the declaration to AddCodeOnceOnly; nothing is added when
	/// the base provides no declaration.
	/// </summary>
	public override void GenerateMembers()
	{
		if (TypeDeclaration == null)
			return;

		CodeMemberProperty prop = CreateRowProperty();
		if (prop != null)
		{
			TypeDeclaration.Members.Add(prop);
		}

		AddCodeOnceOnly(TypeDeclaration);
	}

	private CodeMemberProperty CreateRowProperty()
	{
		CodeMemberProperty prop = new CodeMemberProperty();
		prop.Name = "Row";
		prop.Attributes = MemberAttributes.Public | MemberAttributes.Final | MemberAttributes.New;
		prop.Type = new CodeTypeReference(RowTypeName);
		prop.HasGet = true;
		prop.HasSet = false;
		// Generated getter returns (RowType)base.Row, where RowType is the view item name supplied
		// by C1DataViewDesignHelper.
		prop.GetStatements.Add(new CodeMethodReturnStatement(
			new CodeCastExpression(RowTypeName,
			new CodePropertyReferenceExpression(
			new CodeBaseReferenceExpression(),
			"Row")
			)));
		return prop;
	}

	private string _name;
	private string _rowtype;
}

internal class ViewPropertyGenerator : CodeGeneratorBase
{
	/// <summary>
	/// Same pattern as RowPropertyGenerator, except that the extra type name is the generated view
	/// class rather than its item class.
	/// </summary>
	public ViewPropertyGenerator(IDesignerSerializationManager manager, string name, Type argstype, string viewtype, ExtenderContext context)
		: base(manager, argstype, context)
	{
		_name = name;
		_viewtype = viewtype;
	}

	public override string GeneratedName
	{
		get { return _name; }
	}

	public string ViewTypeName
	{
		get { return _viewtype; }
	}

	public override void GenerateMembers()
	{
		if (TypeDeclaration == null)
			return;

		CodeMemberProperty prop = CreateViewProperty();
		if (prop != null)
		{
			TypeDeclaration.Members.Add(prop);
		}

		AddCodeOnceOnly(TypeDeclaration);
	}

	private CodeMemberProperty CreateViewProperty()
	{
		CodeMemberProperty prop = new CodeMemberProperty();
		prop.Name = "View";
		prop.Attributes = MemberAttributes.Public | MemberAttributes.Final | MemberAttributes.New;
		prop.Type = new CodeTypeReference(ViewTypeName);
		prop.HasGet = true;
		prop.HasSet = false;
		// Generated getter returns (ViewType)base.View, which fails at run time if the event was
		// raised by a view that is not of the generated type.
		prop.GetStatements.Add(new CodeMethodReturnStatement(
			new CodeCastExpression(ViewTypeName,
			new CodePropertyReferenceExpression(
			new CodeBaseReferenceExpression(),
			"View")
			)));
		return prop;
	}

	private string _name;
	private string _viewtype;
}

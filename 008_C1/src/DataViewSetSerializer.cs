using System;
using System.Reflection;
using System.Windows.Forms;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Collections.Generic;

using C1.C1DataExtender;

/// <summary>
/// Provides code serialization for a C1DataViewSet.
/// </summary>
internal class DataViewSetSerializer : TypeCodeDomSerializer {

	#region Method
	/// <summary>
	/// Wraps the base type's serializer. It adds the notification call, moves wrapped fields into
	/// the generated declarations, stores generated code as a resource, and schedules regeneration
	/// on the next flush.
	/// </summary>
	public override CodeTypeDeclaration Serialize(IDesignerSerializationManager manager, object value, ICollection members) {
		// Clearing the cache makes IsWrappedField read the project references once per pass.
		this.references = null;
		C1DataViewSet viewSet = value as C1DataViewSet;
		ViewSetRootDesigner designer = viewSet.Designer as ViewSetRootDesigner;
		if (designer != null)
		{
			viewSet.DiagramXML = designer.GetDiagramXML();
		}
		TypeCodeDomSerializer baseSerializer = (TypeCodeDomSerializer)manager.GetSerializer(typeof(C1DataViewSet).BaseType, typeof(TypeCodeDomSerializer));
		CodeTypeDeclaration typeDecl = baseSerializer.Serialize(manager, value, members);
		CodeTypeDeclaration code = typeDecl;
		this.type = null;
		this.codeOutputFieldName = null;

		if (code != null)
		{
			// At most one notification call is added, because an existing call is detected first.
			CodeMemberMethod initComponentMethod = FindInitializeComponentMethod(code);
			if (initComponentMethod != null)
			{
				//Put InitializeComponentNotification in the InitializeComponent
				SetInitializeComponentNotification(initComponentMethod.Statements ,true);
			}

			#region List the wrapped fields
			// Regular replacements
			FieldDictionary typedReplacements = new FieldDictionary(); 

			// A wrapped field is one whose type resolves but comes from an assembly the project
			// does not reference.
			bool foundWrappedFields = false;

			foreach(CodeTypeMember member in code.Members) {
				CodeMemberField field = member as CodeMemberField;
				if (field != null && field.Type != null)
				{
					if (IsWrappedField(field.Type.BaseType, manager))
					{
						foundWrappedFields = true;
						typedReplacements[field.Name] = field;
					}
				}
			}

			// if we have not found wrapped fields in the members
			// maybe they are defined in local variables in the InitializeComponent method.
			if (!foundWrappedFields && initComponentMethod != null) {
				// Locals only flag that wrapped types exist and are not added to
				// typedReplacements. The replacement loop then adds nothing, but code generation
				// still runs.
				foreach(CodeStatement statement in initComponentMethod.Statements) {
					CodeVariableDeclarationStatement localVar = statement as CodeVariableDeclarationStatement;
					if (localVar != null && localVar.Type != null) {
						if (IsWrappedField(localVar.Type.BaseType, manager)) {
							foundWrappedFields = true;
							break;
						}
					}
				}	
			}
			#endregion
			
			if (foundWrappedFields)
			{
				this.type = typedReplacements;
				CodeDomGenerator gridSerializerHelper = new CodeDomGenerator(manager, (C1DataViewSet)value, null, null);
				CodeTypeDeclaration td = gridSerializerHelper.GetRootTypeDeclaration();
				CodeTypeDeclaration v = gridSerializerHelper.GetViewsTypeDeclaration();
				CodeTypeDeclaration ae = gridSerializerHelper.GetMembersTypeDeclaration();
				CodeDomProvider provider = td.UserData[typeof(CodeDomProvider)] as CodeDomProvider;

				
				foreach(CodeMemberField member in typedReplacements.Values) {
					member.UserData[typeof(CodeDomProvider)] = provider;
					//Replace an existing field with the same name
					CodeMemberField oldField = null;
					// Names match case-insensitively, so a field that differs only in case is
					// replaced. Only the first match is removed.
					for (int i = 0; i<ae.Members.Count; i++)
					{
						CodeMemberField smb = ae.Members[i] as CodeMemberField;
						if (smb != null && string.Compare(member.Name, smb.Name, true) == 0)
						{
							oldField = smb;
							break;
						}
					}
					if (oldField != null)
					{
						ae.Members.Remove(oldField);
						if (v.Members.Contains(oldField))
						{
							v.Members.Remove(oldField);
						}
					}
					// Each wrapped field goes into both the members declaration and the root
					// declaration, carrying the root's CodeDomProvider in its UserData.
					ae.Members.Add(member);
					td.Members.Add(member);
				}
				
				CodeDomGenerator gridGenerator = new CodeDomGenerator(manager, (C1DataViewSet)value, this.type, null);
				string initComponentsCode = null;
				gridGenerator.GenerateCode(out initComponentsCode);

				if (!StringHelper.IsNullOrEmpty(initComponentsCode))
				{
					// For example, a base name of "viewSet1" gives "viewSet1_WrappedCodeDom". The
					// resource is written only when generation produced text.
					this.codeOutputFieldName = gridSerializerHelper.GetBaseName() + "_WrappedCodeDom";
					this.SerializeResource(manager, codeOutputFieldName, initComponentsCode);
				}
			}
		}
		// Kept for ShowDesigner, which runs on the next Flushed event.
		this.manager = manager;
		this.viewSet = value as C1DataViewSet;

		this.designSurface = manager.GetService(typeof(DesignSurface)) as DesignSurface;
		// ShowDesigner detaches itself, so each subscription made here fires for a single flush.
		designSurface.Flushed += new EventHandler(ShowDesigner);
		return typeDecl;
	}

	/// <summary>
	/// Type references in InitializeComponent are rewritten to wrapped names before the base
	/// serializer runs, so it creates the wrapped types.
	/// </summary>
	public override object Deserialize(IDesignerSerializationManager manager, System.CodeDom.CodeTypeDeclaration codeCompileUnit) {
		this.references = null; 
		TypeCodeDomSerializer baseSerializer = (TypeCodeDomSerializer)manager.GetSerializer(typeof(C1DataViewSet).BaseType, typeof(TypeCodeDomSerializer));
		manager.GetService(typeof(CodeTypeDeclaration));
		DictionaryEntry[] array = this.GetUserData(codeCompileUnit);
		foreach (DictionaryEntry entry in array)
		{
			List<CodeTypeDeclaration> childList = entry.Value as List<CodeTypeDeclaration>;
			if (childList != null)
			{
				foreach (CodeTypeDeclaration childDecl in childList)
				{
					array = this.GetUserData(childDecl);
				}
			}
		}
		foreach (CodeTypeMember childType in codeCompileUnit.Members)
		{
			array = this.GetUserData(childType);
		}
		
		
		#region Wrap
		ITypeDiscoveryService typeDiscoveryService = (ITypeDiscoveryService)manager.GetService(typeof(ITypeDiscoveryService));
		typeDiscoveryService.GetTypes(typeof(C1DataView), false);
					

		// Prepare the type resolution
		ITypeResolutionService typeResolutionService = (ITypeResolutionService)manager.GetService(typeof(ITypeResolutionService));
		string str = "WindowsApplication15.C1TypedDataViewSet1+ProductsView";
		typeResolutionService.GetType(str);
		
		// Resolve the wrapped type names
		CheckSpecialViewSet(manager, codeCompileUnit);

		#endregion

		
		// Deserialize the object, by using the base serializer.
		object value = baseSerializer.Deserialize(manager, codeCompileUnit);
		
		manager.GetService(typeof(CodeTypeDeclaration));
	
		return value;
	}

	/// <summary>
	/// Adjusts the type references of the declarations and object creations in the 
	/// InitializeComponent method to their wrapped type names.
	/// </summary>
	private static void CheckSpecialViewSet(IServiceProvider provider, CodeTypeDeclaration compileUnit) {
		if (provider == null)
			return;

		CodeMemberMethod m = FindInitializeComponentMethod(compileUnit);
		if (m == null)
			return;

		// The cache is keyed case-insensitively and is sized by the statement count.
		Dictionary<string, string> miniCache = new Dictionary<string, string>(m.Statements.Count, StringComparer.InvariantCultureIgnoreCase);
		foreach (CodeStatement  statement in m.Statements) {
			CodeObjectCreateExpression create = null;

			CodeVariableDeclarationStatement decl = statement as CodeVariableDeclarationStatement;
			if (decl != null) {
				ResolveType(provider, decl.Type, miniCache);
				create = decl.InitExpression as CodeObjectCreateExpression;
			} else {
				CodeAssignStatement ass = statement as CodeAssignStatement;
				if (ass != null) {
					create = ass.Right as CodeObjectCreateExpression;
				}
			}

			if (create != null) { 
				ResolveType(provider, create.CreateType, miniCache);							
			}
		}
	}

	/// <summary>
	/// Rewrites type.BaseType in place. The cache limits each name to one GetWrappedTypeName lookup
	/// per method.
	/// </summary>
	private static void ResolveType(IServiceProvider provider, CodeTypeReference type, Dictionary<string, string> miniCache) {
		string wrapped = "";
		
		// First use the miniCache if we have already encountered this type
		// If we know that this type is not overwritten, null will be inserted into the dictionary
		// So dicCache.TryGetValue(type.BaseType, out wrapped) will be true, but returned string will be null.
		if (miniCache.TryGetValue(type.BaseType,  out wrapped)) {
			if (wrapped != null)
				type.BaseType = wrapped;
			return;
		} 
			
		// Perhaps it is a wrapped type
		bool found, extend, datatables;
		wrapped = BrowsableAttributeApplier.GetWrappedTypeName(provider, type.BaseType, out found, out extend, out datatables);

		// We found a wrapped type, adjust the compile unit):
		if (found) {
			// The original name is the key, recorded before BaseType is overwritten.
			miniCache.Add(type.BaseType, wrapped);
			type.BaseType = wrapped;
			return;
		} 
			
		// We did not find it, record it to prevent repetitions.
		miniCache.Add(type.BaseType, null);
	}

	/// <summary>
	/// Sets or removes the InitializeComponentNotification Statement in a method.
	/// </summary>
	/// <param name="statements"></param>
	/// <param name="add">If true adds the statement, if false removes the statement.</param>
	static public void SetInitializeComponentNotification(CodeStatementCollection statements, bool add)
	{
		if (statements == null)
			return;

		// Find the statement
		CodeStatement foundToRemove = null;
		// Only the first matching statement is considered, so with add false only that one is
		// removed.
		foreach (CodeStatement statement in statements)
		{
			if (IsInitializeComponentNotification(statement))
			{
				foundToRemove = statement;
				break;
			}
		}

		if (add && foundToRemove == null)
		{
			// Adds the InitializeComponentNotification statement
			statements.Add(
				new CodeExpressionStatement(
					new CodeMethodInvokeExpression(
					new CodeBaseReferenceExpression(),
					"InitializeComponentNotification")
					)
				);
			return;
		}

		if (!add && foundToRemove != null)
		{
			statements.Remove(foundToRemove);
		}
	}
	/// <summary>
	/// Checks if the CodeStatement represents the InitializeComponentNotification Statement.
	/// </summary>
	/// <param name="statement"></param>
	/// <returns>Returns true, if the CodeStatement represents the InitializeComponentNotification Statement.</returns>
	static public bool IsInitializeComponentNotification(CodeStatement statement)
	{
		// Make sure that it is a CodeExpressionStatement
		CodeExpressionStatement exStatement = statement as CodeExpressionStatement;
		if (exStatement != null)
		{
			// And that it contains a CodeMethodInvokeExpression
			if (exStatement.Expression is CodeMethodInvokeExpression)
			{
				// And that we call to the InitializeComponentNotification
				CodeMethodInvokeExpression method = (CodeMethodInvokeExpression)exStatement.Expression;
				// A call counts only when its target is base and its name matches
				// case-insensitively. A call on this or another target does not count, and
				// arguments are not checked.
				return method.Method != null &&
					   method.Method.TargetObject is CodeBaseReferenceExpression &&
					   string.Compare(method.Method.MethodName, "InitializeComponentNotification", true) == 0;
			}
		}
		return false;
	}


	/// <summary>
	/// Returns the first method named InitializeComponent, ignoring case, or null when the
	/// declaration is null or has none.
	/// </summary>
	public static CodeMemberMethod FindInitializeComponentMethod(CodeTypeDeclaration code)
	{
		if (code == null)
		{
			return null;
		}
		foreach (CodeTypeMember member in code.Members)
		{
			if (member is CodeMemberMethod && string.Compare(member.Name, "InitializeComponent", true) == 0)
			{
				return (CodeMemberMethod)member;
			}
		}
		return null;
	}


	/// <summary>
	/// Copies the UserData entries into an array in enumeration order.
	/// </summary>
	private DictionaryEntry[] GetUserData(CodeObject child)
	{
		IDictionaryEnumerator entrys = child.UserData.GetEnumerator();
		DictionaryEntry[] ret = new DictionaryEntry[child.UserData.Count] ;
		for (int i = 0; i<child.UserData.Count; i++)
		{
			entrys.MoveNext();
			ret[i] = entrys.Entry;
		}
		return ret;
	}

	private void ShowDesigner(object sender, EventArgs e)
	{
		//perform the single visual studio flush requirement
		this.designSurface.Flushed -= new EventHandler(ShowDesigner);

		CodeDomGenerator gen = new CodeDomGenerator(manager, viewSet, type, null);
		gen.GenerateCode();
	}

	/// <summary>
	/// Returns true if the type can be resolved and its assembly is not referenced by the project.
	/// </summary>
	/// <param name="typeName">The type name too check.</param>
	/// <returns>
	/// True, if the type is wrapped, otherwise false.
	/// </returns>
	private bool IsWrappedField(string typeName, IServiceProvider provider) {
		if (StringHelper.IsNullOrEmpty(typeName) || provider == null)
			return false;
			
		// The reference list is fetched once per pass, because Serialize and Deserialize both
		// reset it. If none is available, every field is reported as not wrapped.
		if ( this.references == null) {
			this.references = VsProjectHelper.GetReferences(provider);
		}
		
		if (this.references == null)
			return false;
		
		ITypeResolutionService typeResService = (ITypeResolutionService)provider.GetService(typeof(ITypeResolutionService));
		if (typeResService == null)
			return false;
			
		Type t = typeResService.GetType(typeName);
		if ( t == null) 
			return false;

		AssemblyName asmName = t.Assembly.GetName();
		
		// Indexes run from 1 to Count inclusive. Any case-insensitive match on the assembly name
		// means the type is referenced, so it is not wrapped.
		for (int i = 1, count = references.Count; i <= count; ++i) {
			VsProjectHelper.ReferenceWrapper reference = references.GetItem(i);
			if (string.Compare(reference.Name, asmName.Name, true) == 0)
				return false;
		}
		return true;
	}
	#endregion

	#region Field
	private DesignSurface designSurface;
	private IDesignerSerializationManager manager;
	private C1DataViewSet viewSet;
	private FieldDictionary type;
	private VsProjectHelper.ReferencesWrapper references;
	private string codeOutputFieldName;
	#endregion
}

/*
 * Supplies design-time editing for the data components: drop-down editors that list names read
 * from a schema or from the open designers, and a CodeDOM serializer for schema definition
 * components. BaseEnumEditor runs the drop-down and calls FillListBox, which each subclass
 * overrides to load its schema source on demand and add sorted names. The serializer runs the
 * default component serialization first, then appends one statement that sets SerializedSchemaXML
 * from resources.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using Microsoft.Win32;

using C1.Data;
using C1.Data.SchemaObjects;


namespace C1.Data {
	#region DropDownBaseEditor
	/// <summary>
	/// Base for string-valued drop-down editors; subclasses only supply the items, and the value
	/// returned is the chosen item itself.
	/// </summary>
	public abstract class BaseEnumEditor:UITypeEditor {
		/// <summary>
		/// Set only while the drop-down is open, so the list box Click handler can close it.
		/// </summary>
		private IWindowsFormsEditorService _svc = null;
		public abstract void FillListBox(ListBox box, ITypeDescriptorContext context);
		protected BaseEnumEditor() {}
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{ 
			// Context, instance and container are all needed by EditValue and the subclasses; if
			// any is missing, the base style is used, which offers no drop-down.
			if(context != null && context.Instance != null && context.Container != null) { 
                return UITypeEditorEditStyle.DropDown; 
            } 
            return base.GetEditStyle(context); 
        } 
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
        {
			if(context == null || context.Container == null || provider == null) {
				return value;
			}
			// Without the editor service no drop-down can be shown, so the current value is
			// returned unchanged.
			_svc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));

            if (_svc == null) { 
                return value;
            }
			ListBox box = new ListBox();
			// Any click on the list closes the drop-down, so a single click both chooses and
			// commits.
			box.Click +=new EventHandler(OnClick);
			box.BorderStyle = BorderStyle.None;
			FillListBox(box, context);
			int index = -1;
			// The current value is cast to string and looked up among the items; a value not in
			// the list leaves nothing preselected.
			if (value != null) {
				index = box.Items.IndexOf((string)value);
			}
			if (index > -1) {
				box.SelectedIndex = index;
			}

			// DropDownControl blocks until the drop-down closes, either through OnClick or by the
			// user dismissing it.
			_svc.DropDownControl(box);
			_svc = null;
			// With no selection, e.g. an empty list, or no click on a value that was not
			// preselected, the original value is kept.
			if (box.SelectedItem == null) {
				return value;
			}
			return box.Items[box.SelectedIndex];
        }
		private void OnClick(object sender, System.EventArgs e) {
			_svc.CloseDropDown();
		}
	}

	#endregion

    #region EntityNameEditor
    public class EntityNameEditor:BaseEnumEditor {
		public EntityNameEditor() {}
		public override void FillListBox(ListBox box, ITypeDescriptorContext context) {
			C1TableLogic t = context.Instance as C1TableLogic;
			if (t == null) {
				return;
			}
			
			// A schema reached through a C1SchemaRef is loaded on demand; table names are then
			// sorted without removing duplicates.
			if(t.Schema == null && t.SchemaComponent != null && t.SchemaComponent is C1SchemaRef) {
				((C1SchemaRef)t.SchemaComponent).LoadSchema(true);
			}
			
			if(t.Schema == null || t.Schema.Schema == null) {
				return;
			}
			ArrayList entityNames = new ArrayList();
            foreach (Table e in t.Schema.Schema.Tables) {
				entityNames.Add(e.Name);
			}
            entityNames.Sort();
            box.Items.AddRange(entityNames.ToArray());
		}
    }
	#endregion
	#region ViewEntityNameEditor
	public class ViewEntityNameEditor:BaseEnumEditor {
		public ViewEntityNameEditor() {}
		public override void FillListBox(ListBox box, ITypeDescriptorContext context) {
			C1DataView v = context.Instance as C1DataView;
			if (v == null || v.DataSet == null) {
				return;
			}
			// The data set's schema is opened before Schema and Diagram are read; without a
			// diagram the list stays empty.
			v.DataSet.OpenSchema();
			
			if(v.DataSet.Schema == null) {
				return;
			}
			
			if(v.DataSet.Diagram != null) {
				ArrayList entityNames = new ArrayList();
				// GetTables fills the list with Table objects; only SimpleTable entries are kept,
				// each name once, e.g. two entries named Orders give one Orders item.
				v.DataSet.Diagram.GetTables(entityNames, null);
				ArrayList distinctEntityNames = new ArrayList();
				foreach(Table t in entityNames) {
                    if ((t is SimpleTable) && !distinctEntityNames.Contains(t.Name)) {
						distinctEntityNames.Add(t.Name);
					}
				}
                distinctEntityNames.Sort();
                box.Items.AddRange(distinctEntityNames.ToArray());
			}
		}
	}
	#endregion
	
	#region DiagramNameEditor
	public class DiagramNameEditor : BaseEnumEditor {
		public DiagramNameEditor() : base() {}
		public override void FillListBox(ListBox box, ITypeDescriptorContext context) {
			// Two sources are tried: a C1DataSetLogic's schema, loaded through a C1SchemaRef if
			// needed, and otherwise a C1DataSet whose schema is opened directly.
			C1DataSetLogic logic = context.Instance as C1DataSetLogic;
			if (logic != null && logic.Schema == null && logic.SchemaComponent != null 
				&& logic.SchemaComponent is C1SchemaRef) {
                    ((C1SchemaRef)logic.SchemaComponent).LoadSchema(true);
			}
			if(logic != null && logic.Schema != null && logic.Schema.Schema != null) {
				ArrayList defNames = new ArrayList();
				foreach(Diagram dataSetDef in logic.Schema.Schema.DataSetDefs) {
					defNames.Add(dataSetDef.Name);
				}
				defNames.Sort();
				box.Items.AddRange(defNames.ToArray());
			} else {
				// Also reached for a C1DataSetLogic whose schema could not be loaded; items are
				// then added only if the instance is also a C1DataSet.
				C1DataSet dataSet = context.Instance as C1DataSet;
				if(dataSet != null) {
					dataSet.OpenSchema(false);
					if(dataSet.Schema != null) {
						ArrayList dataSetNames = new ArrayList();
						foreach (DataSetDef dataSetDef in dataSet.Schema.DataSetDefs) {
							dataSetNames.Add(dataSetDef.Name);
						}
						dataSetNames.Sort();
						box.Items.AddRange(dataSetNames.ToArray());
					}
				}
			}
		}
	}
	#endregion
	#region DiagramEntityNameEditor
	public class DiagramEntityNameEditor : BaseEnumEditor {
		public DiagramEntityNameEditor() : base() {}
		public override void FillListBox(ListBox box, ITypeDescriptorContext context) {
			// Lists the table view names of the source's data set diagram, sorted but with no
			// duplicate check; no data set or no diagram gives an empty list.
			C1DataTableSource source = context.Instance as C1DataTableSource;
			if (source == null) {
				return;
			}
			C1DataSet dataSet = source.DataSet;
			if(dataSet != null) {
				dataSet.OpenSchema();
				ArrayList distinctEntityNames = new ArrayList();
				if(dataSet.Diagram != null) {
					foreach(TableView t in dataSet.Diagram.TableViews) {
						distinctEntityNames.Add(t.Name);
					}
				}
				distinctEntityNames.Sort();
				box.Items.AddRange(distinctEntityNames.ToArray());
			}
		}
	}

	#endregion
	#region ViewDiagramEntityNameEditor
	public class ViewDiagramEntityNameEditor:BaseEnumEditor {
		public ViewDiagramEntityNameEditor() {}
		/// <summary>
		/// Same list as DiagramEntityNameEditor but for a C1DataView, returning early when the
		/// opened schema is null.
		/// </summary>
		public override void FillListBox(ListBox box, ITypeDescriptorContext context) {
			C1DataView v = context.Instance as C1DataView;
			if (v == null || v.DataSet == null) {
				return;
			}
			v.DataSet.OpenSchema();
			
			if(v.DataSet.Schema == null) {
				return;
			}
			
			if(v.DataSet.Diagram != null) {
				ArrayList distinctEntityNames = new ArrayList();
				foreach(TableView t in v.DataSet.Diagram.TableViews) {
					distinctEntityNames.Add(t.Name);
				}
				distinctEntityNames.Sort();
				box.Items.AddRange(distinctEntityNames.ToArray());
			}
		}
	}
	#endregion

	#region SchemaNameEditor
	public class SchemaNameEditor : BaseEnumEditor
	{
		public SchemaNameEditor() : base() {}

		public override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			// Schema definitions are gathered from every designer the IDesignerEventService
			// reports, so C1SchemaDef components in other open documents are offered too; unsited
			// ones are skipped, since the site name is the item text.
			ISite site = ((IComponent)context.Instance).Site;
			if(site == null)
			{
				return;
			}
			IDesignerEventService service = site.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			if(service == null)
			{
				return;
			}
			ArrayList schemaList = new ArrayList();
			foreach(IDesignerHost host in service.Designers)
			{
				IContainer container = host.Container;
				if(container != null)
				{
					for(int i = 0; i < container.Components.Count; i++)
					{
						C1SchemaDef schemaDef = container.Components[i] as C1SchemaDef;
						if(schemaDef != null && schemaDef.Site != null)
						{
							schemaList.Add(schemaDef.Site.Name);
						}
					}
				}
			}
			schemaList.Sort();
			box.Items.AddRange(schemaList.ToArray());
		}
	}
	#endregion
	#region SchemaDef Serializer
	/// <summary>
	/// Keeps the default serialization of a schema definition component and adds one assignment of
	/// SerializedSchemaXML built from resources.
	/// </summary>
	public class SchemaDefCodeDomSerializer : CodeDomSerializer
	{
		
		/// <summary>
		/// Uses the serializer the manager holds for the Component type, so everything but the
		/// extra statement follows standard component serialization.
		/// </summary>
		private CodeDomSerializer RemotingSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(Component), typeof(CodeDomSerializer));
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return RemotingSerializer(manager).Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			IComponent component = value as IComponent;
			object data = RemotingSerializer(manager).Serialize(manager, value);
            // Components without a site get only the default output, since the added statement
            // names the component by its site name.
            if (component == null || component.Site == null)
            {
                return data;
            }
			CodeStatementCollection statements = data as CodeStatementCollection;
			// Properties carrying SchemaDefPropertyAttribute are written to resources, the same
			// store the added GetSchemaFromResources call is handed.
			SerializePropertiesToResources(manager, statements, component, new Attribute[] { new SchemaDefPropertyAttribute() });

            CodeExpression schemaString = SerializeSchemaResourcesAsString(manager, component);
            CodeThisReferenceExpression thisReferenceExpression = new CodeThisReferenceExpression();
            // Builds the target this.<site name>.SerializedSchemaXML, e.g. a component sited as
            // schemaDef1 gives this.schemaDef1.SerializedSchemaXML.
            CodePropertyReferenceExpression leftPropertyReferenceExpression = new CodePropertyReferenceExpression(thisReferenceExpression, component.Site.Name);
            CodePropertyReferenceExpression rightPropertyReferenceExpression = new CodePropertyReferenceExpression(leftPropertyReferenceExpression, "SerializedSchemaXML");
            CodeAssignStatement assignment = new CodeAssignStatement(rightPropertyReferenceExpression, schemaString);
            // Removes the first earlier assignment to any property named SerializedSchemaXML so a
            // reserialization leaves a single one; the loop breaks right after Remove, so
            // enumeration does not go on over the changed collection.
            foreach (object statement in statements)
            {
                CodeAssignStatement existingAssignment = statement as CodeAssignStatement;
                if (existingAssignment != null)
                {
                    CodePropertyReferenceExpression existingProperty = existingAssignment.Left as CodePropertyReferenceExpression;
                    if (existingProperty != null && existingProperty.PropertyName == "SerializedSchemaXML")
                    {
                        statements.Remove(existingAssignment);
                        break;
                    }
                }
            }
            statements.Add(assignment);
            return statements;
        }

		private CodeExpression SerializeSchemaResourcesAsString(IDesignerSerializationManager manager, IComponent componentInstance)
		{
			// The call passes a variable named resources, which the generated code must declare,
			// the site name as a string literal, and this; it is invoked on the component's own
			// reference expression.
			CodeVariableReferenceExpression resourceManager = new CodeVariableReferenceExpression("resources");
			CodePrimitiveExpression name = new CodePrimitiveExpression(componentInstance.Site.Name);
            CodeThisReferenceExpression thisReferenceExpression = new CodeThisReferenceExpression();
			CodeExpression target = base.SerializeToReferenceExpression(manager, componentInstance);
			CodeMethodReferenceExpression methodReferenceExpression = new CodeMethodReferenceExpression(target, "GetSchemaFromResources");
			CodeMethodInvokeExpression createMetaModel = new CodeMethodInvokeExpression(methodReferenceExpression, new CodeExpression[0]);
			createMetaModel.Parameters.Add(resourceManager);
			createMetaModel.Parameters.Add(name);
            createMetaModel.Parameters.Add(thisReferenceExpression);
			return createMetaModel;
		}
	}
	#endregion
	#region SchemaComponent
	/// <summary>
	/// Marker attribute with no members; only its presence selects the properties written to
	/// resources.
	/// </summary>
	public class SchemaDefPropertyAttribute : Attribute
	{
		public SchemaDefPropertyAttribute() {}
	}
	#endregion
}

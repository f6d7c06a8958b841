/*
 * Designer base for schema components that adds a Business Logic Events verb. The verb opens, or
 * reuses, a BusinessLogicForm filled with the schema's table names and data set definition names,
 * and the form calls SelectComponentByTable to move the designer selection to the logic bound to
 * the chosen name. Designer and form hold references to each other, and the designer closes the
 * form when disposed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Data;
using C1.Data.SchemaObjects;

namespace C1.Data.Design
{
	/// <summary>
	/// An ComponentDesigner object is an optional custom designer class that is associated
	/// with a component through the DesignerAttribute.
	/// </summary>
    public class SchemaComponentDesigner : C1DataComponentDesigner
	{
		protected DesignerVerb m_businessLogicVerb = null;
		protected BusinessLogicForm m_businessLogicForm = null;
		internal SchemaComponentDesigner() 
		{
		}

		#region Event Handlers
		/// <summary>
		/// An open form is activated and refilled rather than a second one created; Setup and Show
		/// run in both cases.
		/// </summary>
		internal void OnShowBusinessLogicVerb(object sender, System.EventArgs e) {
			if (this.m_businessLogicForm != null) {
				this.m_businessLogicForm.Activate();
			}
			else {
				this.m_businessLogicForm = new BusinessLogicForm();
			}

			Schema schema = this.SchemaDefinition.Schema;
			ArrayList _entities = new ArrayList();
			ArrayList _schemas = new ArrayList();
			foreach(Table entity in schema.Tables) {
				_entities.Add(entity.Name);
			}
			foreach(Diagram schemaDef in schema.DataSetDefs) {
				_schemas.Add(schemaDef.Name);
			}
			this.m_businessLogicForm.Setup(this, SchemaDefinition.Site.Name, _entities, _schemas);
			this.m_businessLogicForm.Show();
		}

        /// <summary>
        /// Takes the first logic whose Table, or DataSetDef when isDiagram is true, equals the
        /// name; with no match an empty list is selected, which clears the selection.
        /// </summary>
        internal void SelectComponentByTable(bool isDiagram, string tableName)
        {
            Component component = null;
            foreach (Component c in SchemaDefinition.Logics)
            {
                C1TableLogic tableLogic = c as C1TableLogic;
                if (!isDiagram && tableLogic != null && tableLogic.Table == tableName)
                {
                    component = c;
                    break;
                }
                else
                {
                    C1DataSetLogic dataSetLogic = c as C1DataSetLogic;
                    if (isDiagram && dataSetLogic != null && dataSetLogic.DataSetDef == tableName)
                    {
                        component = c;
                        break;
                    }
                }
            }
            ISelectionService selectionService = Component.Site.GetService(typeof(ISelectionService)) as ISelectionService;
            ArrayList selected = new ArrayList();
            if (component != null)
            {
                selected.Add(component);
            }
            selectionService.SetSelectedComponents(selected);
        }
        /// <summary>
        /// Close raises the form's Closed handler, which already nulls this reference through
        /// BusinessLogicForm; the assignment keeps it null either way.
        /// </summary>
        internal void CloseBusinessLogicForm() {
			if (this.m_businessLogicForm != null) {
				this.m_businessLogicForm.Close();
			}
			this.m_businessLogicForm = null;
		}
		#endregion

		#region Dispose
		protected override void Dispose (bool disposing) { 
			if (disposing) {
				CloseBusinessLogicForm();
			}
			base.Dispose (disposing);
		}
		#endregion

		#region builds list of associated components
		/// <summary>
		/// Only logics that have a site are reported, so unsited ones are not treated as associated
		/// with the schema component.
		/// </summary>
		public override ICollection AssociatedComponents {
			get {
				ArrayList components = new ArrayList();
				foreach (System.ComponentModel.IComponent c in SchemaDefinition.Logics) {
					if (c.Site != null) {
						components.Add(c);	//only components that live inside schema for now
					}
				}
				return components;
			}
		}
		#endregion
		#region verbs
		public override DesignerVerbCollection Verbs {
			get {
				DesignerVerbCollection verbs = base.Verbs;
				// Created once and added only when absent, so reading Verbs again does not
				// duplicate it.
				if (m_businessLogicVerb == null) {
					m_businessLogicVerb = new DesignerVerb(Strings.DesignerVerb_BusinessLogicEvents, new EventHandler(OnShowBusinessLogicVerb));
				}
				if (verbs.IndexOf(m_businessLogicVerb) == -1) {
					verbs.Add(m_businessLogicVerb);
				}
				return verbs;
			}
		}
		#endregion
		#region verbs
		internal BusinessLogicForm BusinessLogicForm {
			get {
				return this.m_businessLogicForm;
			}
			set {
				this.m_businessLogicForm = value;
			}
		}
		/// <summary>
		/// Casts Component to SchemaBase, so this designer works only on SchemaBase components.
		/// </summary>
		internal SchemaBase SchemaDefinition {
			get {
				return (SchemaBase)Component;
			}
		}
		#endregion
	}
}

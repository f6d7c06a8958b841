using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using C1.Data;

namespace C1.Data.Design
{
	/// <summary>
	/// Designer for C1DataObjects component.
	/// </summary>
	public class SchemaComponentDesigner : C1DataComponentDesigner
	{
		DesignerVerb		businessLogicVerb = null ;

		BusinessLogicForm	businessLogicForm ;

		// Public: Mono's designer host creates designers through their public constructor only.
		public SchemaComponentDesigner() : base()
		{
		}


		// The conversion wizard (C1.Data.Design.ConversionWizard) stands in no part, and no verb
		// or caller starts it: left out of the compile.
#if CONVERSION_WIZARD
		internal void ShowConversionWizard(object sender, EventArgs evtArgs)
		{
			IWindowsFormsEditorService svc = 
				this.GetService(typeof(IWindowsFormsEditorService)) 
				as IWindowsFormsEditorService;

			C1.Data.Design.ConversionWizard.ConversionForm cwforms = 
				new C1.Data.Design.ConversionWizard.ConversionForm();
			cwforms.Component = this.Component;
			
			// Falls back to a plain modal dialog when no editor service is available.
			if (svc != null)
				svc.ShowDialog(cwforms);
			else
				cwforms.ShowDialog();
		}
#endif

		internal void ShowBusinessLogicForm(object sender, EventArgs evtArgs)
		{
			// At most one form exists per designer. An open form is activated, and its lists are
			// refreshed below.
			if (businessLogicForm != null)
			{
				businessLogicForm.Activate() ;
			}
			else
			{
				businessLogicForm = new BusinessLogicForm() ;
			}

			// get list of schema tables/diagrams
			C1.Data.SchemaObjects.Schema schema = this.SchemaBase.Schema ;

			ArrayList tables = new ArrayList() ;
			ArrayList diagrams = new ArrayList() ;

			if (schema!=null)
			{
				foreach(C1.Data.SchemaObjects.Table t in schema.Tables)
					tables.Add(t.Name) ;

				foreach(C1.Data.SchemaObjects.Diagram d in schema.DataSetDefs)
					diagrams.Add(d.Name) ;
			}

			// Called on every show, so a reopened form reflects the current schema.
			businessLogicForm.SetData(this, (this.SchemaBase as IComponent).Site.Name, tables, diagrams) ;

			businessLogicForm.Show() ;

		}

		internal void SelectComponent(bool bTable, string name)
		{
			IComponent target = null ;

			// The first matching component wins. With no match, the selection is cleared because
			// an empty collection is passed.
			foreach(IComponent component  in DesignTimeHelper.DefComponents(this.SchemaBase))
			{
				C1TableLogic tableLogic = component as C1TableLogic ;

				if (!bTable && tableLogic != null && tableLogic.Table == name)
				{
					target = component ;
					break ;
				}

				C1DataSetLogic datasetLogic = component as C1DataSetLogic ;
				if (bTable && datasetLogic != null && datasetLogic.DataSetDef == name)
				{
					target = component ;
					break ;
				}
			}

			// select component
			ISelectionService selSvc = Component.Site.GetService(typeof(ISelectionService)) as ISelectionService ;
			ArrayList comps = new ArrayList( );
			if (target != null)
				comps.Add(target);
			selSvc.SetSelectedComponents(comps);

		}

		internal void CloseBusinessLogicForm()
		{
			// Close runs the form's Closed handler, which also clears the reference. The
			// assignment below covers the case where no form is open.
			if (BusinessLogicFormObj != null)
				BusinessLogicFormObj.Close() ;
			BusinessLogicFormObj = null ;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				CloseBusinessLogicForm() ;

			base.Dispose (disposing);
		}

		/// <summary>
		/// Only components that have a Site are included.
		/// </summary>
		public override System.Collections.ICollection AssociatedComponents 
		{
			get 
			{
				ArrayList list = new ArrayList();

				foreach(IComponent component in DesignTimeHelper.DefComponents(this.SchemaBase))
				{
					if(component.Site!=null)
						list.Add(component) ;
				}

				return list ;
			}
		}

		

		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection coll = base.Verbs ;

				if (businessLogicVerb == null)
				{

					businessLogicVerb = new DesignerVerb(
						DesignStrings.BusinessLogicEventsTitle, 
						new EventHandler(this.ShowBusinessLogicForm));
				}

				// Verbs can be read many times. The check keeps the verb from being added twice to
				// the collection returned by base.Verbs.
				if (coll.IndexOf(businessLogicVerb) == -1)
					coll.Add(businessLogicVerb) ;
				return coll ;
			}
		}
		
		#region Properties

		internal BusinessLogicForm BusinessLogicFormObj 
		{ 
			get { return businessLogicForm ; }
			set { businessLogicForm = value ; }
		}

		internal DesignerVerb BusinessLogicVerb
		{
			get { return businessLogicVerb ; }
			set { businessLogicVerb = value ; }
		}

		internal SchemaBase SchemaBase
		{
			// The cast requires the designed component to be a SchemaBase. Any other component
			// throws InvalidCastException.
			get {return (SchemaBase)this.Component ; }
		}
		#endregion

	}
}

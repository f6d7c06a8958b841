using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Data.Design;
using System.Drawing.Design;
using C1.Util.Localization;
using System.Windows.Forms;

namespace C1.Data
{
	/// <summary>
	/// The C1SchemaRef component provides a link to the C1SchemaDef component
	/// that defines a Schema.
	/// </summary>
	[Designer("C1.Data.Design.SchemaComponentDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
	[ToolboxBitmap(typeof(C1.Data.C1SchemaRef), "C1SchemaRef.png")]
	public class C1SchemaRef : C1.Data.SchemaBase
	{
		/// <summary>
		/// Holds the result of the last lookup. FindSchemaDef resets it first, so it is null
		/// whenever the named component was not found.
		/// </summary>
		private C1.Data.C1SchemaDef _schemaDefComp;
		private string _schemaDef = "";

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="C1SchemaRef"/> class.
		/// </summary>
		public C1SchemaRef()
		{
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="C1SchemaRef"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1SchemaRef(IComponent owner) : base(owner)
		{
		}

		//-------------------------------------------------------------------------------

		internal C1.Data.C1SchemaDef FindSchemaDef(bool signalError)
		{
			_schemaDefComp = null;
			// An empty name, or a component without a site, cannot be resolved, so the lookup
			// returns null without searching.
			if (_schemaDef.Length == 0) return null;
			if (Site == null) return null;
			// check open documents
			IDesignerEventService	desSrv = 
				Site.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			if (desSrv == null) return null;
			foreach (IDesignerHost host in desSrv.Designers)
			{
				IContainer grid = host.Container;
				if (grid == null) continue;
				// The scan stops once a match is found. Later designers are still enumerated, but
				// their inner loop ends at once, so the first match by site name across the open
				// documents wins.
				for (int i = 0; _schemaDefComp == null && i < grid.Components.Count; i++)
				{
					C1.Data.C1SchemaDef comp =
						grid.Components[i] as C1.Data.C1SchemaDef;
					if (comp == null || comp.Site == null) continue;
					if (comp.Site.Name == _schemaDef)
						_schemaDefComp = comp;
				}
			}
			// signal error if not found
			if (_schemaDefComp == null && signalError)
				if (InDesignMode)
					ReportMissingSchemaDef();
			// Returns null when nothing matches. The message box is shown only when signalError is
			// set and the component is in design mode.
			return _schemaDefComp;
		}

		//-------------------------------------------------------------------------------

		internal void ReportMissingSchemaDef()
		{
			// Relies on Site being non-null. This holds when called from FindSchemaDef, which
			// returns early without a site.
			MessageBox.Show(Site.Name + ": " + Messages.SchemaDefClassName + " component " 
					+ _schemaDef + " not found in the open documents", Messages.ProductName);
		}

		#region ** object model

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Gets or sets the name of the <see cref="C1SchemaDef"/> component referred to by this component.
		/// </summary>
		[Editor("C1.Data.Design.SchemaNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
		[LocalizedCategory("Schema")]
		[LocalizedDescription("C1SchemaRef.SchemaDef", "Returns or sets the name of the C1SchemaDef component referred to by this component.")]
		public string SchemaDef
		{
			get { return _schemaDef; }
			set
			{
				_schemaDef = value;
                // Re-resolves on every assignment and passes false, so setting the name never
                // shows an error dialog.
                FindSchemaDef(false);
			}
		}

		//-------------------------------------------------------------------------------

		internal C1.Data.C1SchemaDef SchemaDefComp
		{
			get
			{
				// While unresolved, the lookup is retried on each read, so a C1SchemaDef opened
				// after this component is found later.
				if (_schemaDefComp == null) FindSchemaDef(false);
				return _schemaDefComp;
			}
		}

		//-------------------------------------------------------------------------------

		/// <summary>
		/// Gets the <see cref="Schema"/> object of the <see cref="C1SchemaDef"/> component referred to by this component.
		/// </summary>
		[LocalizedDescription("C1SchemaRef.Schema", "Returns the Schema object of the C1SchemaDef component referred to by this component.")]
		public override C1.Data.SchemaObjects.Schema Schema
		{
			get
			{
				C1.Data.C1SchemaDef schemaDef = SchemaDefComp;
				// Null when the name is empty, the component has no site, or no open document
				// holds a matching C1SchemaDef.
				if (schemaDef == null) return null;
				return schemaDef.Schema;
			}
			// Assignments are ignored; the schema always comes from the referenced C1SchemaDef.
			set{}
		}

		#endregion object model
	}
}

/*
 * Provides components that expose a Schema, including one that borrows the schema of a C1SchemaDef
 * found by site name among the documents open in the designer. SchemaBase keeps a list of
 * registered components without duplicates and searches it for the table or data set logic bound
 * to a name. C1SchemaRef resolves its SchemaDef name through the designer event service and caches
 * the result, so without a site or that service it yields no schema.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Schema base
	/// </summary>
	public abstract class SchemaBase : BaseComponent
	{
		private IComponent _owner;
		private ArrayList _refList = new ArrayList();

		protected SchemaBase()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected SchemaBase(IComponent owner)
		{
			_owner = owner;
		}
		
		[
		C1Category("Schema"),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public abstract C1.Data.SchemaObjects.Schema Schema { get; set; }

		/// <summary>
		/// A component already in the list is ignored, so each appears at most once.
		/// </summary>
		internal void RegisterComponent(Component c)
		{
			if (_refList.IndexOf(c) == -1)
				_refList.Add(c);
		}
		
		internal void UnregisterComponent(Component c)
		{
			if (_refList.IndexOf(c) != -1)
				_refList.Remove(c);
		}

		/// <summary>
		/// Returns the first registered C1TableLogic whose Table equals the name exactly, case
		/// included, or null.
		/// </summary>
		internal C1TableLogic FindTableLogic(string table)
		{
			foreach (Component item in Components)
			{
				C1TableLogic tl = item as C1TableLogic;
				if (tl != null && tl.Table == table)
					return tl;
			}
			return null;
		}

		internal C1DataSetLogic FindDataSetLogic(string dataSetDef)
		{
			foreach (Component item in Components)
			{
				C1DataSetLogic tl = item as C1DataSetLogic;
				if (tl != null && tl.DataSetDef == dataSetDef)
					return tl;
			}
			return null;
		}

		internal ICollection Components
		{
			get
			{
				return _refList;
			}
		}
		
		/// <summary>
		/// True when this component, or its owner's site, is in design mode; false when there is no
		/// owner or owner site.
		/// </summary>
		internal bool IsDesignMode
		{
			get
			{
				if (DesignMode)
					return true;

				if (_owner == null || _owner.Site == null)
					return false;
	
				return _owner.Site.DesignMode;
			}
		}

		protected internal IComponent Owner
		{
			get
			{
				return _owner;
			}
		}
	}

	[
	ToolboxBitmap(typeof(C1SchemaRef)),
	Designer("C1.Data.Design.SchemaComponentDesigner, C1.Data.Design")
	]
	public class C1SchemaRef : SchemaBase
	{
		public C1SchemaRef()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1SchemaRef(IComponent owner)
		: base (owner)
		{
		}

		
		/// <summary>
		/// Clears the cache, then searches the containers of all designer hosts for a C1SchemaDef
		/// whose site name equals SchemaDef. After a match the inner loop stops for every later
		/// host, so the first match wins. Returns null for an empty name, a missing site or a
		/// missing service; the not-found message shows only when requested and in design mode.
		/// </summary>
		internal C1SchemaDef ResolveSchemaDef(bool bShowMessage)
		{
			_schemaComponent = null;
			if (_schemaDef.Length == 0)
				return null;

			if (Site == null)
				return null;

			IDesignerEventService ds = Site.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			if (ds == null)
				return null;

			foreach (IDesignerHost host in ds.Designers)
			{
				IContainer ic = host.Container;
				if (ic != null)
				{
					for (int i = 0; _schemaComponent == null && i < ic.Components.Count; i ++)
					{
						C1SchemaDef tmp = ic.Components[i] as C1SchemaDef;
						if (tmp != null && tmp.Site != null && tmp.Site.Name == _schemaDef)
							_schemaComponent = tmp;
					}
				}
			}
				
			if (_schemaComponent == null)
			{
				if (bShowMessage && IsDesignMode)
					ShowNotFoundMessage();
			}
            return _schemaComponent;
		}
		
		internal void ShowNotFoundMessage()
		{
			MessageBox.Show(Site.Name + ": " + ErrorMessages.OrganizeSchemaDef + " component " + _schemaDef  + " not found in the open documents", ErrorMessages.C1Schema);
		}

		/// <summary>
		/// Resolves lazily and without a message; while unresolved, each read searches again.
		/// </summary>
		internal C1SchemaDef ResolvedSchemaDef
		{ 
			get 
			{ 
				if (_schemaComponent == null)
					ResolveSchemaDef(false);
				return _schemaComponent; 
			} 
		}
		
		[C1Description("C1SchemaRef.SchemaDef", "Returns or sets the name of the C1SchemaDef component referred to by this component.")]
		[
		C1Category("Schema"),
		Editor("C1.Data.Design.SchemaNameEditor, C1.Data.Design", typeof(System.Drawing.Design.UITypeEditor))
		]
		public string SchemaDef
		{
			get
			{
				return _schemaDef;
			}
			
			// Changing the name re-resolves at once, replacing or clearing the cached component.
			set
			{
				_schemaDef= value;
				ResolveSchemaDef(false);
			}
		}

		[C1Description("C1SchemaRef.Schema", "Returns the Schema object of the C1SchemaDef component referred to by this component.")]
		public override C1.Data.SchemaObjects.Schema Schema
		{
			get
			{
				C1SchemaDef tmp = ResolvedSchemaDef;
				if (tmp == null)
					return null;
				return tmp.Schema;
			}
			// Assignments are ignored; the schema always comes from the referenced C1SchemaDef.
			set { }
		}

		/// <summary>
		/// Empty by default, which resolves to no schema.
		/// </summary>
		string _schemaDef = "";
		C1SchemaDef _schemaComponent;
	}
}

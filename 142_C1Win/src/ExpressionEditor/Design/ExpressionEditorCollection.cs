/*
 * Provides design-time support for an ExpressionEditorCollection component. The designer adds an
 * About verb and applies property writes through the component's property descriptors. After each
 * write it raises the component-change notifications. The action list's smart-tag items read
 * DataSource and DataMember directly from the component but write them through the designer's
 * SetProperty, so edits made from the smart tag are announced the same way.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Resources;
using C1.Win.ExpressionEditor.Localization.Strings;

namespace C1.Win.ExpressionEditor.Design
{
	/// <summary>
	/// ExpressionEditorCollection designer.
	/// </summary>
	public class ExpressionEditorCollectionDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		/// <summary>
		/// Set in Initialize with an "as" cast, so it is null when the component is not an
		/// ExpressionEditorCollection; the change methods below test it before use.
		/// </summary>
		private ExpressionEditorCollection _expressionEditorCollection;

		#region Initialize Verbs and DesignerActionList

		/// <summary>
		/// Initialize method of the ExpressionEditorCollection designer.
		/// </summary>
		/// <param name="component">ExpressionEditorCollection.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			if (component == null)
			{
				throw new ArgumentException();
			}

			_expressionEditorCollection = component as ExpressionEditorCollection;

			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_expressionEditorCollection.GetType().Name), new EventHandler(this.AboutBox)));
		}
		#endregion // Initialize Verbs and DesignerActionList

		#region Change Component

		/// <summary>
		/// Returns true only when the collection is sited and its site supplies an
		/// IComponentChangeService; it raises nothing itself and only gates SetProperty.
		/// </summary>
		internal bool OnChanging()
		{
			if (_expressionEditorCollection != null && _expressionEditorCollection.Site != null && (IComponentChangeService)_expressionEditorCollection.Site.GetService(typeof(IComponentChangeService)) != null)
			{
				return true;
			}
			return false;
		}

		internal void OnChanged()
		{
			if (_expressionEditorCollection != null && _expressionEditorCollection.Site != null)
			{
				IComponentChangeService changeService = (IComponentChangeService)_expressionEditorCollection.Site.GetService(typeof(IComponentChangeService));

				if (changeService != null)
				{
					try
					{
						// Changing is raised after SetProperty has already stored the value, and
						// Changed passes a null member and null values, so the whole component is
						// reported as modified rather than one property.
						changeService.OnComponentChanging(_expressionEditorCollection, null);
						changeService.OnComponentChanged(_expressionEditorCollection, null, null, null);

					}
					catch (Exception ex)
					{
						// A failure from the change service is shown to the user instead of
						// propagating out of the designer.
						System.Windows.Forms.MessageBox.Show(ex.Message, "Microsoft Visual Studio");
					}
				}
			}
		}

		internal void SetProperty(string propertyName, object value)
		{
			if ((_expressionEditorCollection != null) && OnChanging())
			{
				try
				{
					// The lookup is by name through TypeDescriptor, so an unknown name yields null
					// and nothing is set or announced.
					PropertyDescriptor myPropertyDescriptor = TypeDescriptor.GetProperties(_expressionEditorCollection)[propertyName];
					if (myPropertyDescriptor != null && _expressionEditorCollection != null)
					{
						// An exception from the property setter is swallowed by the empty catch
						// below, so a rejected value leaves the component unchanged and raises no
						// notification.
						myPropertyDescriptor.SetValue(_expressionEditorCollection, value);
						OnChanged();
					}
				}
				catch
				{
				}
			}
		}
		#endregion // Change Component

		#region Verb events
		private void AboutBox(System.Object sender, System.EventArgs e)
		{
			this._expressionEditorCollection.ShowAboutBox();
		}

		/// <summary>
		/// Fills the localized caption format with the current culture, inserting the component's
		/// type name.
		/// </summary>
		internal static string GetAboutVerbCaption(string name)
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
		}
		#endregion // Verb events
	}

	#region DesignerActionListMethod

	/// <summary>
	/// ExpressionEditorCollectionDesigner's action class.
	/// </summary>
	#region DoNotObfuscateAttribute + ObfuscationAttribute handling
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	#endregion
	internal class ExpressionEditorCollectionActionList : DesignerActionList
	{
		private DesignerActionUIService _designerActionUIservice;
		private ExpressionEditorCollectionDesigner _designer;
		private ExpressionEditorCollection _collection;
		private DesignerActionItemCollection _actions;

		/// <summary>
		/// Initializes a new instance of the ExpressionEditorCollectionActionList class.
		/// </summary>
		public ExpressionEditorCollectionActionList(ExpressionEditorCollectionDesigner designer) : base(designer.Component)
		{
			this._designer = designer;
			this._collection = designer.Component as ExpressionEditorCollection;
			this._designerActionUIservice = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		#region DesignerActionProperties

		/// <summary>
		/// Gets or sets the DataMember.
		/// </summary>
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember
		{
			get
			{
				return this._collection.DataMember;
			}
			set
			{
				// Routed through the designer rather than the component so the change-service
				// notifications fire.
				this._designer.SetProperty("DataMember", value);
			}
		}

		/// <summary>
		/// Gets or sets the DataSource.
		/// </summary>
		[AttributeProvider(typeof(System.ComponentModel.IListSource))]
		public object DataSource
		{
			get
			{
				return this._collection.DataSource;
			}
			set
			{
				this._designer.SetProperty("DataSource", value);
			}
		}
		#endregion // DesignerActionProperties

		private void ShowAboutBox()
		{
			this._collection.ShowAboutBox();
		}

		/// <summary>
		/// Gets the action item collection.
		/// </summary>
		/// <returns>An action item collection holding the data source, data member and about items.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The items are built on the first call, and the same cached collection is returned on
			// every later call.
			if (this._actions == null)
			{
				this._actions = new DesignerActionItemCollection();
				// The empty category string puts both property items in the same unnamed group,
				// with no header item.
				this._actions.Add(new DesignerActionPropertyItem("DataSource", "DataSource", string.Empty, DesignStrings.Description.DataSource));
				this._actions.Add(new DesignerActionPropertyItem("DataMember", "DataMember", string.Empty, DesignStrings.Description.DataMember));
				// The method item refers to the private ShowAboutBox by name, so renaming that
				// method breaks the item.
				this._actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1ExpressionEditorDesigner.GetAboutVerbCaption(this._collection.GetType().Name)));
			}
			return this._actions;
		}
	}
	#endregion // DesignerActionListMethod
}

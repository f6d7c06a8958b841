/*
 * Provides design-time support for C1ExpressionEditor. The designer adds an About verb and builds
 * the smart-tag action list the first time it is asked for it. The action list shows DataSource,
 * DataMember, UnderlineErrors and SyntaxHighlighting as proxy properties: reads go straight to the
 * editor, and writes go through the designer's SetProperty. SetProperty finds the property by name
 * with TypeDescriptor, sets it, then raises component-change notifications so the host records the
 * edit. A write happens only when the editor is sited and its site supplies
 * IComponentChangeService; otherwise it is dropped without notice.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor.Design
{
	/// <summary>
	/// Represents the C1ExpressionEditor designer.
	/// </summary>
	public class C1ExpressionEditorDesigner : ControlDesigner
    {
        /// <summary>
        /// Set once by Initialize; SetProperty and OnChanged test it for null before using it.
        /// </summary>
        private C1ExpressionEditor _editor;
		/// <summary>
		/// Created on the first read of ActionLists and reused afterwards, so the smart tag always
		/// gets the same action list instance.
		/// </summary>
		private DesignerActionListCollection _actions;

		/// <summary>
		/// Initializes the designer with the specified component.  <see cref="IDesigner.Initialize"/>
		/// </summary>
		/// <param name="component">The component to accociate the designer with. This component must always be an instance of <see cref="Control"/>.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			// The base designer is initialized first; any component that is not a Control is then
			// rejected with ArgumentException.
			if (!(component is Control))
				throw new ArgumentException();
			_editor = component as C1ExpressionEditor;

			// The caption is the localized About format with the runtime type name inserted at
			// {0}, e.g. "About {0}" and C1ExpressionEditor give "About C1ExpressionEditor".
			Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_editor.GetType().Name), new EventHandler(AboutBox)));
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1ExpressionEditorDesigner"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		/// <summary>
		/// Returns true only when the editor is sited and its site returns IComponentChangeService.
		/// SetProperty uses this as its gate for writing; no event is raised here.
		/// </summary>
		internal bool OnChanging()
		{
			if (_editor != null && _editor.Site != null)
			{
				IComponentChangeService s = (IComponentChangeService)_editor.Site.GetService(typeof(IComponentChangeService));
				if (s !=  null)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Raises changing and then changed with null member and values, so the host learns the
		/// editor changed but not which property. An exception from the service is shown in a
		/// message box and is not rethrown.
		/// </summary>
		internal void OnChanged()
		{
			if (_editor != null && _editor.Site != null)
			{
				IComponentChangeService s = (IComponentChangeService)_editor.Site.GetService(typeof(IComponentChangeService));
				if (s != null)
				{
					try
					{
						s.OnComponentChanging(_editor, null);
						s.OnComponentChanged(_editor, null, null, null);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, "Microsoft Visual Studio");
					}
				}
			}
		}

		/// <summary>
		/// Writes a property by name through its PropertyDescriptor, then calls OnChanged. Nothing
		/// happens if the editor is unsited, the name matches no property, or the setter throws,
		/// because every exception is swallowed. For example, SetProperty("UnderlineErrors", true)
		/// on a sited editor sets the flag and then notifies the host.
		/// </summary>
		internal void SetProperty(string propertyName, object value)
		{
			if (_editor != null && OnChanging())
			{
				try
				{
					PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_editor)[propertyName];
					if (propDesc != null && _editor != null)
					{
						propDesc.SetValue(_editor, value);
						OnChanged();
					}
				}
				catch {} // ignore all errors...
			}
		}

		private void AboutBox(object sender, EventArgs e)
		{
			// Bring up the AboutBox dialog box.
			_editor.ShowAboutBox();
		}
        /// <summary>
        /// Shared with the action list so the verb and the smart-tag method item show the same
        /// caption.
        /// </summary>
        internal static string GetAboutVerbCaption(string name)
        {
            return string.Format(CultureInfo.CurrentCulture, DesignStrings.StrAboutVerbCaption, name);
        }

		/// <summary>
		/// List of action items to display in the smart tag panel for the C1ExpressionEditor control.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if(_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new C1ExpressionEditorActionList(this));
				}
				return _actions;
			}
		}
	}

    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class C1ExpressionEditorActionList : DesignerActionList
    {
        private DesignerActionUIService _designerActionUIservice;
        private C1ExpressionEditorDesigner _designer;
        private C1ExpressionEditor _editor;
        /// <summary>
        /// Built on the first GetSortedActionItems call and returned unchanged afterwards.
        /// </summary>
        private DesignerActionItemCollection _actions;

        /// <summary>
        /// Keeps the designer so property writes are routed through its SetProperty and get change
        /// notification.
        /// </summary>
        public C1ExpressionEditorActionList(C1ExpressionEditorDesigner designer)
            : base(designer.Component)
        {
            _designer = designer;
            _editor = designer.Component as C1ExpressionEditor;
            _designerActionUIservice = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }


        /// <summary>
        /// The editor attribute gives this smart-tag item a drop-down of the members of the current
        /// data source.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design",
            typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return _editor.DataMember; }
            set { _designer.SetProperty("DataMember", value); }
        }

        /// <summary>
        /// Borrows the attributes of IListSource so the smart tag offers the data source picker for
        /// this item.
        /// </summary>
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _editor.DataSource; }
            set { _designer.SetProperty("DataSource", value); }
        }


        public bool UnderlineErrors
        {
            get { return _editor.UnderlineErrors; }
            set { _designer.SetProperty("UnderlineErrors", value); }
        }

        public bool SyntaxHighlighting
        {
            get { return _editor.SyntaxHighlighting; }
            set { _designer.SetProperty("SyntaxHighlighting", value); }
        }

        /// <summary>
        /// Private, but reached by name through the DesignerActionMethodItem built in
        /// GetSortedActionItems, so renaming it breaks that item.
        /// </summary>
        private void ShowAboutBox()
        {
            _editor.ShowAboutBox();
        }

        /// <summary>
        /// Two headers come first, and each property item is grouped under "Data" or "Appearance"
        /// by its category string. The second constructor argument is the label shown and the
        /// fourth is the description.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();

                _actions.Add(new DesignerActionHeaderItem(DesignStrings.Data, "Data"));
                _actions.Add(new DesignerActionHeaderItem(DesignStrings.Appearance, "Appearance"));

                _actions.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.ChooseDataSource, "Data", DesignStrings.DataSource));
                _actions.Add(new DesignerActionPropertyItem("DataMember", DesignStrings.SetDataMember, "Data", DesignStrings.DataMember));
                _actions.Add(new DesignerActionPropertyItem("UnderlineErrors", DesignStrings.EnableUnderlineErrors, "Appearance", DesignStrings.UnderlineErrors));
                _actions.Add(new DesignerActionPropertyItem("SyntaxHighlighting", DesignStrings.EnableSyntaxHighlighting, "Appearance", DesignStrings.SyntaxHighlighting));
                _actions.Add(new DesignerActionMethodItem(this,
                "ShowAboutBox", C1ExpressionEditorDesigner.GetAboutVerbCaption(_editor.GetType().Name)));

            }
            return _actions;
        }
    }
}

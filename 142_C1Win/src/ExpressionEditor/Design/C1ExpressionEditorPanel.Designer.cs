using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.Win.ExpressionEditor;
using C1.Win.ExpressionEditor.Localization.Strings;

namespace C1.Win.ExpressionEditor.Design
{
	using C1.Win.Localization;

	#region Designer for expression editor panel

	/// <summary>
	/// Implements the design-time services for a <see cref="C1.Win.ExpressionEditor.C1ExpressionEditorPanel"/>.
	/// </summary>
	#region DoNotObfuscateAttribute + ObfuscationAttribute handling
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	#endregion
	internal class C1ExpressionEditorPanelActionList : System.ComponentModel.Design.DesignerActionList
	{
		private System.ComponentModel.Design.DesignerActionUIService _designerActionUIservice;
		private C1ExpressionEditorPanelDesigner _designer;
		private C1ExpressionEditorPanel _panel;
		private System.ComponentModel.Design.DesignerActionItemCollection _actions;

		/// <summary>
		/// Initializes a new instance of the C1ExpressionEditorPanelActionList class.
		/// </summary>
		/// <param name="designer">Designer instance.</param>
		public C1ExpressionEditorPanelActionList(C1ExpressionEditorPanelDesigner designer) : base(designer.Component)
		{
			_designer = designer;
			_panel = designer.Component as C1ExpressionEditorPanel;
			_designerActionUIservice = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Gets or sets the C1ExpressionEditor object.
		/// </summary>
		public C1ExpressionEditor ExpressionEditor
		{
			get
			{
				return _panel.ExpressionEditor;
			}
			set
			{
				_designer.SetProperty("ExpressionEditor", value);
			}
		}

		private void ShowAboutBox()
		{
			_panel.ShowAboutBox();
		}

		/// <summary>
		/// Returns the collection of DesignerActionItem objects contained in the list.
		/// </summary>
		/// <returns>The collection of DesignerActionItem objects contained in the list.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();
				_actions.Add(new DesignerActionHeaderItem(DesignStrings.Data, "Data"));
				_actions.Add(new DesignerActionPropertyItem("ExpressionEditor", DesignStrings.ChooseExpressionEditor, "Data", DesignStrings.Description.ExpressionEditor));
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1ExpressionEditorPanelDesigner.GetAboutVerbCaption(_panel.GetType().Name)));
			}
			return _actions;
		}
	}

	/// <summary>
	/// UITypeEditor for the PanelItemCategories property.
	/// </summary>
	#region DoNotObfuscateAttribute + ObfuscationAttribute handling
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	#endregion
	internal class ExpressionItemCategoriesCollectionUITypeEditor : System.ComponentModel.Design.CollectionEditor
	{
		public ExpressionItemCategoriesCollectionUITypeEditor(Type type) : base(type)
		{
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();

			if ((this.Context.Instance is C1ExpressionEditorPanel))
			{
				Button btnResetCategories = new Button();
				btnResetCategories.Name = "btnResetCategories";
				btnResetCategories.Text = DesignStrings.ResetCategories;
				btnResetCategories.AutoSize = true;
				btnResetCategories.Click += new EventHandler(Btn_Click);

				TableLayoutPanel TL = (TableLayoutPanel)form.Controls[0].Controls[6];
				TL.ColumnCount = 3;
				TL.SetColumn(TL.Controls[0], 1);
				TL.SetColumn(TL.Controls[1], 2);

				TL.Controls.Add(btnResetCategories, 0, 0);
			}
			form.Text = DesignStrings.ExpressionItemCategoriesCollectionUITypeEditor;

			return form;
		}

		private void Btn_Click(object sender, EventArgs e)
		{
			C1ExpressionEditorPanel lan = Context.Instance as C1ExpressionEditorPanel;
			if (lan != null)
			{
				MethodInfo m = lan.GetType().GetMethod("ResetCategories", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (m != null)
				{
					m.Invoke(lan, null);
					this.Context.OnComponentChanged();
				}
			}

			Control ctrl = sender as Control;
			if (ctrl != null)
			{
				Form form = ctrl.FindForm();
				if (form != null)
				{
					form.Close();
				}
			}
		}
	}

	#endregion
}

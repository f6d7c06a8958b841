using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using C1.Web.UI.Controls.C1ComboBox;
using SR = C1.Web.UI.Design.Localization.C1Localizer;

namespace C1.Web.UI.Design
{
	[SupportsPreviewControl(true)]
	public class C1ComboBoxDesigner : DataBoundControlDesigner
	{
		#region fields
		private C1ComboBox _control;
		private TemplateGroupCollection _templateGroups;
		#endregion
		#region members

		internal delegate bool EditMethod();

		public string DataTextField
		{
			get
			{
				return _control.DataTextField;
			}
			set
			{
				_control.DataTextField = value;
			}
		}
		public string DataValueField
		{
			get
			{
				return _control.DataValueField;
			}
			set
			{
				_control.DataValueField = value;
			}
		}

		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection lists = new DesignerActionListCollection();
				lists.AddRange(base.ActionLists);
				lists.Add(new C1ComboBoxActionList(this, Component));

				return lists;
			}
		}

		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				TemplateGroupCollection baseCollection = base.TemplateGroups;

				_templateGroups = new TemplateGroupCollection();

				AddCommonTemplateGroup(_templateGroups, "HeaderTemplate", "Header");
				AddCommonTemplateGroup(_templateGroups, "ItemsTemplate", "Items");
				AddCommonTemplateGroup(_templateGroups, "FooterTemplate", "Footer");

				for (int i = 0; i < _control.Columns.Count; ++i)
				{
					if (_control.Columns[i] is C1ComboBoxBindColumn)
						AddCommonTemplateGroup(_templateGroups, _control.Columns[i].HeaderText, "Content");
				}

				baseCollection.AddRange(_templateGroups);

				return baseCollection;
			}
		}

		protected virtual void AddCommonTemplateGroup(TemplateGroupCollection templateGroups, string templateName, string templatePrefix)
		{
			TemplateGroup templateGroup = new TemplateGroup(templateName);

			TemplateDefinition templateDef = new TemplateDefinition(this, templateName, Component, string.Format("{0}Template", templatePrefix));
			templateDef.SupportsDataBinding = true;

			templateGroup.AddTemplateDefinition(templateDef);
			templateGroups.Add(templateGroup);
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			_control = (C1ComboBox)component;
			SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		internal void BuildItems()
		{
			InvokeItemsCollectionEditor(this.EditItems);
		}

		internal bool InvokeItemsCollectionEditor(EditMethod m)
		{
			IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
			using (DesignerTransaction trans = host.CreateTransaction(SR.GetString("C1ComboBox.ItemsCollectionEditor")))
			{
				IComponentChangeService ccs = (IComponentChangeService)Component.Site.GetService(typeof(IComponentChangeService));
				if (ccs != null)
				{
					try
					{
						ccs.OnComponentChanging(Component, null);
					}
					catch (CheckoutException ex)
					{
						if (ex == CheckoutException.Canceled)
							return false;
						else
							throw ex;
					}
				}

				if (!m())
				{
					trans.Cancel();
					return false;
				}

				if (ccs != null)
				{
					ccs.OnComponentChanged(Component, null, null, null);
				}
				trans.Commit();
			}

			return true;
		}

		private bool EditItems()
		{
			C1ComboBoxDesignerForm dlg = new C1ComboBoxDesignerForm(_control);
			return dlg.ShowDialog() == DialogResult.OK;
		}

		public override string GetDesignTimeHtml()
		{
			try
			{
				return base.GetDesignTimeHtml();
			}
			catch (Exception ex)
			{
				return GetErrorDesignTimeHtml(ex);
			}
		}
		#endregion
		#region logic
		private bool EditColumns()
		{
			C1ComboBoxColumnsForm dlg = new C1ComboBoxColumnsForm(_control);
			return dlg.ShowDialog() == DialogResult.OK;
		}
		internal void BuildColumns()
		{
			InvokeItemsCollectionEditor(this.EditColumns);
		}
		#endregion
	}
}

namespace C1.Web.Wijmo.Controls.Design.C1Maps {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Data;
	using System.Windows.Forms;


	using Controls;
	using C1.Web.Wijmo.Controls.Design.Localization;
	using C1.Web.Wijmo.Controls.C1Maps;
	using C1.Web.Wijmo.Controls.Design.C1Maps.Wizard;

	[ToolboxItem(false)]
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	internal class C1MapsDesigner : C1DataBoundControlDesigner {

		#region ** fields

		private DesignerActionListCollection _c1MapsActionLists;
		private DesignerVerbCollection _c1MapsVerbs;

		#endregion

		#region ** constructor

		public C1MapsDesigner() {
		}

		#endregion

		#region ** DesignerVerbs and DesignerActionList support

		public override DesignerVerbCollection Verbs {
			get {
				if (_c1MapsVerbs == null) {
					_c1MapsVerbs = new DesignerVerbCollection();
					Version v = typeof(System.Web.Configuration.CompilationSection).Assembly.GetName().Version;
					if (v.Major >= 3 && v.Minor >= 5)
					{ 
						_c1MapsVerbs.Add(new DesignerVerb(C1Localizer.GetString("Base.About"), OnShowAbout));
					}
					_c1MapsVerbs.Add(new DesignerVerb("C1Maps " + C1Localizer.GetString("Base.Tasks.Edit") + "...", OnShowTasks));
				}
				return _c1MapsVerbs;
			}
		}

		public override DesignerActionListCollection ActionLists {
			get {
				if (this._c1MapsActionLists == null) {
					this._c1MapsActionLists = new DesignerActionListCollection();
					this._c1MapsActionLists.Add(new C1MapsDesignerActionList(this));
				}
				return this._c1MapsActionLists;
			}
		}

		#endregion

		#region ** methods
#if Wizard
		public override bool OnShowWizard() {
			using (C1WizardForm dlg = new C1WizardForm(Control, Context)) {
				Version v = typeof(System.Web.Configuration.CompilationSection).Assembly.GetName().Version;
				if (v.Major >= 3 && v.Minor >= 5)
				{ 
					dlg.ShowAboutWithDesigner(this);
				} else {
					if (dlg.ShowDialog(this.Component, this.Component.Site) == DialogResult.OK) {
						dlg.ApplyChanges(this.Component);
					}
				}
			}
			return true;
		}
#endif
		private void OnShowAbout(object sender, EventArgs e)
		{
			DialogResult res;
			if (Helper.RestoreLicense(out res) && res == DialogResult.OK)
			{
				using (C1WizardForm dlg = new C1WizardForm(Control, Context))
				{dlg.ShowAboutWithDesigner(this);}
			}
		}

		private void OnShowTasks(object sender, EventArgs e) {
			if (TryToAddLicense()) {
				OnShowWizard();
			}
		}

		#endregion
	}
}

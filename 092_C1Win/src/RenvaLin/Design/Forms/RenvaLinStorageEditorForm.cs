// Written from their callers (092's StorageEditor and GanttViewBaseMappingControl): the dialog that hosts a Gantt
// storage's mapping page, and the contract the page fills. The page is added to Controls after construction; OK
// refuses while a required mapping is unset and otherwise writes the page's mappings to its storage.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design.Forms
{
	// A mapping page of a storage
	internal interface IMappingPageControl
	{
		C1BindingSource Storage { get; }
		bool HasRequiredMappingsSelected();
		bool ApplyMappings();
	}

	// 116's storage dialog (the page with OK and Cancel under it); OK goes through the page contract
	internal class RenvaLinStorageEditorForm : C1.Win.MisaVia.Design.Forms.StorageEditorForm
	{
		protected override void _btnOk_Click(object sender, EventArgs e)
		{
			IMappingPageControl page = Page as IMappingPageControl;
			if (page != null)
			{
				if (!page.HasRequiredMappingsSelected())
				{
					MessageBox.Show(Strings.DesignStrings.NotAllMappings, Text, MessageBoxButtons.OK);
					return;
				}
				if (!page.ApplyMappings())
					return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}

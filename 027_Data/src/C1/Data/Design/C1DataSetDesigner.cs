/*
 * Adds a design-time verb to C1DataSet components that refreshes the dataset's schema definition,
 * asks the user for a target file, and writes the dataset's export DataSet there as indented XML
 * that includes its schema.
 */
using System;
using System.ComponentModel.Design;
using C1.Data;
using System.Windows.Forms;
using System.Data;
using System.Xml;

namespace C1.Data.Design
{
	public class C1DataSetDesigner : BaseFormAwareDesigner
	{
		private DesignerVerb _vrbExportSchema;

		public C1DataSetDesigner()
		{ }

		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection coll = base.Verbs;
				// The verb is created once and added only when the collection lacks it, so reading
				// Verbs repeatedly does not add duplicates.
				if (_vrbExportSchema == null)
					_vrbExportSchema = new DesignerVerb(DesignStrings.SaveExportXmlSchemaMenuText, new EventHandler(OnExportClicked));
				if (coll.IndexOf(_vrbExportSchema) == -1)
					coll.Add(_vrbExportSchema);
				return coll;
			}
		}

		internal void OnExportClicked(object sender, EventArgs e)
		{
			ExportSchemaXml((C1DataSet)Component);
		}

		internal static void ExportSchemaXml(C1DataSet dataSet)
		{
			// The refresh runs before the dialog, so GetExportDataSet below works from the current
			// schema definition; cancelling the dialog still leaves the refresh done.
			DesignTimeHelper.RefreshSchemaDef(dataSet, false);

			// user file
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "XML files (*.xml)|*.xml|All files|*.*";
			dlg.DefaultExt = "xml";
			dlg.Title = DesignStrings.SaveSchemaToFileText;
			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			// write xml
			XmlTextWriter w = new XmlTextWriter(dlg.FileName, null);
			try
			{
				w.Formatting = System.Xml.Formatting.Indented;
				DataSet exportSchemaDS = dataSet.GetExportDataSet(true);
				exportSchemaDS.WriteXml(w, XmlWriteMode.WriteSchema);
			}
			finally
			{
				// Closing in finally releases the file even when WriteXml throws.
				w.Close();
			}
		}

	}
}

/*
 * Edits a super-tooltip image collection, where adding an item means picking image files instead
 * of constructing an object. CreateInstance shows a multi-select open-file dialog, sends the
 * chosen paths to the design server and returns the entries it creates as one ArrayList.
 * ShowDialog parents the file dialog to the designer window when the UI service is available.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Client;
using C1.Win.Localization;
using Microsoft.DotNet.DesignTools.Client;
using C1.Win.Design.Protocol.Endpoints.Common;

namespace C1.Win.Design.Client.Editors.SuperTooltip
{
    internal class ImageCollectionEditor : CollectionEditor
    {
        public ImageCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.SuperTooltip.Design.ImageCollectionEditor";

        protected override ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
        {
            var form = base.CreateCollectionForm(viewModel);

            if (form is Form dialog)
            {
                dialog.Text = DesignStrings.EditImageCollection;
            }
            return form;
        }

        protected override object CreateInstance(Type itemType)
        {
            // If the instance is not an ObjectProxy, comp is null and no request is sent, so a
            // file selection ends in a null return.
            var comp = Context.Instance as ObjectProxy;
            ArrayList imageEntries = new ArrayList();

            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                // Configure open file dialog box
                openFileDialog1.Filter = Strings.ImageFilter;
                // The preset file name shows the accepted extensions as a wildcard pattern in the
                // name box.
                openFileDialog1.FileName = "*.bmp;*.dib;*.ico;*.cur;*.gif;*.jpg;*.wmf;*.emf;*.png";
                openFileDialog1.Multiselect = true;

                // Process open file dialog box results
                if (ShowDialog(openFileDialog1) == DialogResult.OK)
                {
                    var response = comp?.Client.SendRequest<GetNewEntriesResponse>(new GetNewEntriesRequest(openFileDialog1.FileNames));
                    var entries = response?.Entries;
                    // A missing entry list returns null, while a cancelled dialog returns an empty
                    // ArrayList.
                    if (entries == null)
                        return null;
                    foreach (var item in entries)
                    {
                        imageEntries.Add(item);
                    }
                }
            }
            // Returns the object to add to the collection
            return imageEntries;
        }

        private DialogResult ShowDialog(FileDialog dialog)
        {
            // Without an IUIService, the dialog opens with no owner window.
            var svc = this.GetRequiredService<IUIService>();
            if (svc == null)
            {
                return dialog.ShowDialog();
            }
            return dialog.ShowDialog(svc.GetDialogOwnerWindow());
        }
    }
}

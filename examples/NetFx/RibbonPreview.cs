using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1RibbonPreview;

namespace Examples
{
    /// <summary>
    /// 112_C1WinC1RibbonPreview (C1.Win.C1RibbonPreview.4): the preview control itself stands in no part, so what runs
    /// is what it is built from: the zoom dialog's captions in a property grid (a caption changed is serialized, a
    /// reset brings back its default) and a preview command's event data, which a handler cancels.
    /// </summary>
    public static class RibbonPreview
    {
        public static void Run(string[] args)
        {
            var strings = (ZoomDialogStrings)Activator.CreateInstance(typeof(ZoomDialogStrings), true);
            var caption = TypeDescriptor.GetProperties(strings)["DialogCaption"];
            using (var form = new Form())
            using (var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = strings })
            {
                form.Controls.Add(grid);
                form.Show();
                Console.WriteLine("zoom dialog caption: " + strings.DialogCaption + ", serialized: " + caption.ShouldSerializeValue(strings));
                caption.SetValue(strings, "Zoom to");
                Console.WriteLine("changed: " + strings.DialogCaption + ", serialized: " + caption.ShouldSerializeValue(strings));
                caption.ResetValue(strings);
                Console.WriteLine("reset: " + strings.DialogCaption + ", serialized: " + caption.ShouldSerializeValue(strings));
            }

            CancelEventHandler refusePrint = (s, e) => e.Cancel = ((UserRibbonPreviewActionEventArgs)e).Action == RibbonPreviewAction.Print;
            foreach (var action in new[] { RibbonPreviewAction.NextPage, RibbonPreviewAction.Print })
            {
                var e = new UserRibbonPreviewActionEventArgs(action);
                refusePrint(null, e);
                Console.WriteLine(action + (e.Cancel ? ": cancelled by the handler" : ": goes ahead"));
            }
        }
    }
}

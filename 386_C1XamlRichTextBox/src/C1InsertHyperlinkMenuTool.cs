/*
 * Shows a dialog that adds, edits or removes a hyperlink on the rich text box selection.
 * C1InsertHyperlinkMenuTool routes both OnClick and Do to C1InsertHyperlinkAction.Do and passes
 * itself as the anchor for the popup. Do fills the dialog from the selection and picks a Flyout
 * or, on a Windows Phone device, a full-screen dialog. It then registers a Completed handler that
 * closes whichever one was shown and applies the change inside one DocumentHistoryGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml;
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml.RichTextBox
{
    internal class C1InsertHyperlinkAction
    {
        internal static void Do(C1RichTextBox rtb, bool TrimRuns, object options)
        {
            if (rtb == null)
            {
                return;
            }

            C1HyperlinkDialog dialog = new C1HyperlinkDialog()
            {
                Text = rtb.Selection.Text
            };

            // If the selection holds an inline or block UI container, the first one found switches
            // the dialog to placeholder text with the "IsImage" tag. It also stops the selection
            // from later being replaced by a text run.
            C1TextElement TextInsertion = rtb.Selection.ContainedElements.FirstOrDefault(el => el is C1InlineUIContainer || (el is C1BlockUIContainer));
            if (TextInsertion != null)
            {
                dialog.Text = C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Selected_Document;
                dialog.Tag = "IsImage";
            }

            // An existing link is looked up from the single selected run, or failing that from the
            // single run with non-empty text, so that its NavigateUri can prefill Url.
            C1Hyperlink hyperlink = null;
            List<C1Run> selectedRuns = rtb.Selection.Runs.ToList();
            if (selectedRuns.Count == 1)
            {
                hyperlink = selectedRuns[0].GetClosestParent(p => p is C1Hyperlink) as C1Hyperlink;
            }

            if (hyperlink == null)
            {
                List<C1Run> nonEmptyRuns = rtb.Selection.Runs.Where(r => !string.IsNullOrEmpty(r.Text)).ToList();
                if (nonEmptyRuns.Count == 1)
                {
                    hyperlink = nonEmptyRuns[0].GetClosestParent(p => p is C1Hyperlink) as C1Hyperlink;
                }
            }

            if (hyperlink != null && hyperlink.NavigateUri != null)
            {
                dialog.Url = hyperlink.NavigateUri.OriginalString;
            }

            Flyout popup = null;
            C1FullscreenDialog fullDialog = null;
            // Only one of popup and fullDialog is created; the Completed handler and the show step
            // test the same platform flag to pick the matching one.
            if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
            {
                popup = new Flyout
                {
                    Content = dialog,
                    Placement = FlyoutPlacementMode.Top
                };
            }
            else
            {
                dialog.VerticalAlignment = VerticalAlignment.Top;
                dialog.Margin = new Thickness(0, 20, 0, 0);
                fullDialog = new C1FullscreenDialog
                {
                    Content = dialog
                };
            }

            dialog.Completed += (a, d) =>
            {
                if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
                {
                    popup.Hide();
                }
                else
                {
                    fullDialog.Close();
                }

                // Non-empty text with an empty Url removes links from the exact edit ranges; empty
                // text leaves the document untouched.
                if (!string.IsNullOrEmpty(dialog.Text) && string.IsNullOrEmpty(dialog.Url))
                {
                    // Remove hyperlink
                    using (new DocumentHistoryGroup(rtb.DocumentHistory))
                    {
                        C1TextRange range = rtb.Selection;
                        // The TrimRuns argument decides whether the selection is trimmed and
                        // written back before links are removed.
                        if (TrimRuns)
                        {
                            range.TrimRuns();
                            rtb.Selection = range;
                        }

                        foreach (C1TextRange run in range.ExactEditRanges)
                        {
                            run.RemoveHyperlinks();
                        }

                        rtb.Focus();
                    }
                }
                else if (!string.IsNullOrEmpty(dialog.Text) && !string.IsNullOrEmpty(dialog.Url))
                {
                    Uri uri = null;

                    try
                    {
                        uri = new Uri(dialog.Url, UriKind.Absolute);
                    }
                    catch (FormatException)
                    {
                        try
                        {
                            uri = new Uri("http://" + dialog.Url, UriKind.Absolute);
                        }
                        catch (FormatException)
                        {
                            MessageDialog msgbox = new MessageDialog(
                            string.Format(C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink_InvalidURL, dialog.Url),
                            C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Error);
                            msgbox.ShowAsync();
                            return;
                        }
                    }

                    using (new DocumentHistoryGroup(rtb.DocumentHistory))
                    {
                        // When the typed text differs from the selection and no UI container is
                        // selected, the selection is deleted and a new run holding the text is
                        // inserted at its start, linked and selected. Otherwise the existing
                        // selection is linked in place.
                        if (rtb.Selection.Text != dialog.Text && TextInsertion == null)
                        {
                            rtb.Selection.Delete(true, false);
                            C1Run newRun = new C1Run()
                            {
                                Text = dialog.Text
                            };
                            rtb.Selection.Start.InsertInline(newRun);
                            newRun.ContentRange.MakeHyperlink(uri);
                            rtb.Selection = newRun.ContentRange;
                        }
                        else
                        {
                            rtb.Selection.MakeHyperlink(uri);
                        }
                    }

                    rtb.Focus();
                }
            };

            // The dialog is shown only when options is a C1MenuTool, whose menu root element
            // anchors the Flyout.
            var menuTool = options as C1MenuTool;
            if (menuTool != null)
            {
                if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
                {
                    popup.ShowAt(menuTool.Menu.RootElement);
                }
                else
                {
                    fullDialog.Show();
                }
            }
        }
    }

    /// <summary>
    /// MenuTool to insert hyperlink.
    /// </summary>
    public class C1InsertHyperlinkMenuTool : C1MenuTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1InsertHyperlinkMenuTool"/> class.
        /// </summary>
        public C1InsertHyperlinkMenuTool()
        {
            this.DefaultStyleKey = typeof(C1InsertHyperlinkMenuTool);
        }

        /// <summary>
        /// Called when <see cref="Button.Click"/> is raised for the owner menu.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SourcedEventArgs"/> instance containing the event data.</param>
        protected override void OnClick(object sender, SourcedEventArgs e)
        {
            C1InsertHyperlinkAction.Do(this.RichTextBox, this.TrimRuns, this);
        }

        /// <summary>
        /// Performs the operation with the specified text range.
        /// </summary>
        /// <param name="range">The specified text range.</param>
        protected override void Do(C1TextRange range)
        {
            // The action reads the selection from RichTextBox rather than from the range argument.
            C1InsertHyperlinkAction.Do(RichTextBox, TrimRuns, this);
        }
    }
}

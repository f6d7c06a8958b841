/*
 * Toolbar button that opens a modal image dialog and inserts the chosen picture, from a URL or
 * from file bytes, as an inline UI container at the selection. Two dependency properties, both
 * true by default, are bound into the dialog so it can offer or hide each source. URL images are
 * inserted at once and removed again if loading fails. File images are handed their bytes first
 * and inserted only when no load failure has been reported by then. For file images the raw bytes
 * and, when the extension is known, a MIME type are attached to the BitmapImage through
 * ImageAttach.
 */
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace C1.Silverlight.RichTextBox
{
	/// <summary>
	/// The tool for inserting images.
	/// </summary>
	public class C1InsertImageTool : C1ButtonTool
	{
        /// <summary>
        /// Maps a file extension, dot included, to a MIME type; lookup ignores case, so photo.JPG
        /// gives .JPG and then image/jpeg, while unknown or missing extensions leave the image
        /// format unset.
        /// </summary>
        private static readonly Dictionary<string, string> ExtensionMimetype = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".bmp", "image/bmp" },
            { ".cod", "image/cis-cod" },
            { ".gif", "image/gif" },
            { ".ief", "image/ief" },
            { ".jpe", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".jpg", "image/jpeg" },
            { ".jfif", "image/pipeg" },
            { ".png", "image/png" },
            { ".svg", "image/svg+xml" },
            { ".tif", "image/tiff" },
            { ".tiff", "image/tiff" },
            { ".ras", "image/x-cmu-raster" },
            { ".cmx", "image/x-cmx" },
            { ".ico", "image/x-icon" },
            { ".pnm", "image/x-portable-anymap" },
            { ".pbm", "image/x-portable-bitmap" },
            { ".pgm", "image/x-portable-graymap" },
            { ".ppm", "image/x-portable-pixmap" },
            { ".rgb", "image/x-rgb" },
            { ".xbm", "image/x-xbitmap" },
            { ".xpm", "image/x-xpixmap" },
            { ".xwd", "image/x-xwindowdump" },
        };
        /// <summary>
        /// Identifies the <see cref="CanUserInsertUrl"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserInsertUrlProperty = DependencyProperty.Register("CanUserInsertUrl", typeof(bool), typeof(C1InsertImageTool), new PropertyMetadata(true));
        /// <summary>
        /// Identifies the <see cref="CanUserInsertFile"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserInsertFileProperty = DependencyProperty.Register("CanUserInsertFile", typeof(bool), typeof(C1InsertImageTool), new PropertyMetadata(true));

		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1InsertImageTool()
            : base()
		{
			DefaultStyleKey = typeof(C1InsertImageTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage);
		}

        /// <summary>
        /// Gets or sets a value indicating whether the user can insert image from URL.
        /// </summary>
        public bool CanUserInsertUrl
        {
            get { return (bool)GetValue(CanUserInsertUrlProperty); }
            set { SetValue(CanUserInsertUrlProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can insert image from file.
        /// </summary>
        public bool CanUserInsertFile
        {
            get { return (bool)GetValue(CanUserInsertFileProperty); }
            set { SetValue(CanUserInsertFileProperty, value); }
        }

        /// <summary> 
        /// Shows the dialog for inserting an image.
        /// </summary>
        protected override void OnClick()
        {
            if (RichTextBox == null)
                return;
            var dialog = new C1ImageDialog();
            // These bindings take their source from this tool, so changing CanUserInsertUrl or
            // CanUserInsertFile on the tool is reflected in the dialog.
            dialog.SetBinding(C1ImageDialog.CanUserInsertUrlProperty, new Binding().From(this, x => x.CanUserInsertUrl));
            dialog.SetBinding(C1ImageDialog.CanUserInsertFileProperty, new Binding().From(this, x => x.CanUserInsertFile));
            var window = CreateWindow(dialog, C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage);
            dialog.UrlSelected += (_, __) =>
            {
                window.Close();
                // An empty URL inserts nothing but still returns focus to the editor below.
                if (!string.IsNullOrEmpty(dialog.Url))
                {
                    Uri url = null;
                    try
                    {
                        url = new Uri(dialog.Url, UriKind.Absolute);
                    }
                    catch (UriFormatException)
                    {
                        try
                        {
                            url = new Uri("http://" + dialog.Url, UriKind.Absolute);
                        }
                        catch (UriFormatException)
                        {
                            C1MessageBox.Show(string.Format(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage_InvalidURL, dialog.Url),
                                C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage, C1MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Deleting the selection and inserting the container are recorded within one
                    // DocumentHistoryGroup.
                    using (new Documents.DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                    {
                        this.RichTextBox.Selection.Delete(true, false);
                        var image = new BitmapImage(url);

                        var newElement = new Documents.C1InlineUIContainer
                        {
                            Content = image,
                            ContentTemplate = ImageAttach.ImageTemplate
                        };
                        this.RichTextBox.Selection.Start.InsertInline(newElement);

                        // The BitmapImage loads from the URL after insertion, so a failure is only
                        // known later; this handler then removes the already inserted element and
                        // warns with the URL.
                        EventHandler<ExceptionRoutedEventArgs> imageFailed = (p, v) =>
                            {
                                newElement.Remove();
                                C1MessageBox.Show(string.Format(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage_NotLoaded, dialog.Url),
                                    C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage, C1MessageBoxIcon.Warning);
                            };
                        image.ImageFailed += imageFailed;
                    }
                }
                RichTextBox.Focus();
            };
            dialog.FileSelected += (_, __) =>
            {
                window.Close();
                if (dialog.Stream != null)
                {
                    // Unlike the URL path, the element is built here but not inserted until the
                    // bytes have been handed to the image.
                    var image = new BitmapImage();
                    var newElement = new Documents.C1InlineUIContainer
                    {
                        Content = image,
                        ContentTemplate = ImageAttach.ImageTemplate
                    };

                    var failed = false;
                    // If this runs before the insertion below, the failed flag stops that
                    // insertion and the Parent check skips removing an element that was never
                    // inserted; if it runs later, the element is removed.
                    EventHandler<ExceptionRoutedEventArgs> imageFailed = (p, v) =>
                        {
                            failed = true;
                            if (newElement.Parent != null)
                                newElement.Remove();
                            C1MessageBox.Show(string.Format(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage_NotLoaded, dialog.Filename),
                                C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage, C1MessageBoxIcon.Warning);
                        };
                    // Subscribing before SetSource means a failure reported while the source is
                    // set is not missed.
                    image.ImageFailed += imageFailed;
                    image.SetSource(new MemoryStream(dialog.Stream));
                    // The same byte array is attached to the image, next to the MIME type derived
                    // from the file name's extension.
                    ImageAttach.SetStream(image, dialog.Stream);
                    var extension = Path.GetExtension(dialog.Filename);
                    string mimetype;
                    if (ExtensionMimetype.TryGetValue(extension, out mimetype))
                        ImageAttach.SetFormat(image, mimetype);

                    // Insertion happens only if no failure was reported up to this point; the
                    // unbraced if guards the whole using block.
                    if (!failed)
                    using (new Documents.DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                    {
                        this.RichTextBox.Selection.Delete(true, false);
                        this.RichTextBox.Selection.Start.InsertInline(newElement);
                    }
                }
                RichTextBox.Focus();
            };
            // Both handlers are attached before the window is shown; each closes the window first
            // and then acts on the dialog's values.
            window.ShowModal();
        }

        /// <summary>
        /// Does nothing; the action is performed in <see cref="OnClick"/>.
        /// </summary>
        /// <param name="range">Range on which the changes are performed.</param>
        protected override void Do(Documents.C1TextRange range)
        {
        }
	}
}

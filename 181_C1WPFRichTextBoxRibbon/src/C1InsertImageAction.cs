/*
 * Runs the insert-picture dialog and places the chosen image inline at the selection. The URL path
 * validates the address and inserts a container holding a BitmapImage. If decoding or downloading
 * fails, it removes that container, and on success it fits the image to the print page. The file
 * path decodes the dialog's bytes from a memory stream before inserting anything. It also records
 * the bytes and the MIME type found from the file extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
	internal class C1InsertImageAction
	{
		internal static void Do(C1RichTextBox rtb, IImageTool self)
		{
			if (rtb == null) return;

			var dialog = new ImageDialog();
			// These bindings keep the dialog's URL and file options in step with the tool's
			// CanUserInsertUrl and CanUserInsertFile values.
			dialog.SetBinding(ImageDialog.CanUserInsertUrlProperty, BindingEx.From<IImageTool>(new System.Windows.Data.Binding(), self, x => x.CanUserInsertUrl));
			dialog.SetBinding(ImageDialog.CanUserInsertFileProperty, BindingEx.From<IImageTool>(new System.Windows.Data.Binding(), self, x => x.CanUserInsertFile));

			Window window = ButtonToolAction.CreateWindow(dialog, Ribbon.Resources.Resources.Insert_InsertImage, rtb);
			
			dialog.UrlSelected += (a, c) =>
			{
				window.Close();

				// An empty URL only closes the window and refocuses the editor.
				if (!String.IsNullOrEmpty(dialog.Url))
				{
					// validate uri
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
							var e = ButtonToolAction.ShowCustomMessageBox(string.Format(
								Ribbon.Resources.Resources.Insert_InsertImage_InvalidURL, dialog.Url), MessageBoxImage.Error, (UIElement)self);
							if (e == null || !e.Cancel)
							{
								ButtonToolAction.ShowMessageBox(string.Format(
									Ribbon.Resources.Resources.Insert_InsertImage_InvalidURL, dialog.Url), Ribbon.Resources.Resources.Insert_InsertImage, MessageBoxImage.Error, null);
							}
							return;
						}
					}

					using (new DocumentHistoryGroup(rtb.DocumentHistory))
					{
						// The selection is deleted and the image is inserted at its start within
						// one history group.
						rtb.Selection.Delete(true, false);
						var source = new BitmapImage(url);
						var newElement = new C1InlineUIContainer
						{
							Content = source,
							ContentTemplate = ImageAttach.ImageTemplate
						};

						rtb.Selection.Start.InsertInline(newElement);

						// A BitmapImage built from a URI can report failure after insertion. This
						// handler removes the element that was already inserted and reports the
						// URL.
						EventHandler<System.Windows.Media.ExceptionEventArgs> handler = (o, e) =>
						{
							newElement.Remove();
							var res = ButtonToolAction.ShowCustomMessageBox(string.Format(
								Ribbon.Resources.Resources.Insert_InsertImage_NotLoaded, dialog.Url), MessageBoxImage.Error, (UIElement)self);
							if (res == null || !res.Cancel)
							{
								ButtonToolAction.ShowMessageBox(string.Format(
									Ribbon.Resources.Resources.Insert_InsertImage_NotLoaded, dialog.Url), Ribbon.Resources.Resources.Insert_InsertImage, MessageBoxImage.Error, null);
							}
						};

						source.DecodeFailed += handler;
						source.DownloadFailed += handler;
						// The size limit waits for DownloadCompleted, so PixelWidth and
						// PixelHeight describe the loaded image.
						source.DownloadCompleted += (@as, by) =>
						{
							SetMaxSize(rtb, newElement, source);
						};
					}
				}

				rtb.Focus();
			};

			dialog.FileSelected += (a, c) =>
			{
				window.Close();
				if (dialog.Stream != null)
				{
					var bitmap = new BitmapImage();
					var newElement = new C1InlineUIContainer { Content = bitmap, ContentTemplate = ImageAttach.ImageTemplate };

					// These handlers are attached before BeginInit and EndInit, so failures raised
					// while the bitmap is set up are reported.
					EventHandler<System.Windows.Media.ExceptionEventArgs> handler = (o, e) =>
					{
						newElement.Remove();
						var res = ButtonToolAction.ShowCustomMessageBox(string.Format(
							Ribbon.Resources.Resources.Insert_InsertImage_NotLoaded, dialog.Filename), MessageBoxImage.Error, (UIElement)self);
						if (res == null || !res.Cancel)
						{
							ButtonToolAction.ShowMessageBox(string.Format(
								Ribbon.Resources.Resources.Insert_InsertImage_NotLoaded, dialog.Filename), Ribbon.Resources.Resources.Insert_InsertImage, MessageBoxImage.Error, null);
						}
					};

					bitmap.DecodeFailed += handler;
					bitmap.DownloadFailed += handler;

					// If EndInit throws, a warning or error is shown and the method returns before
					// the document is touched.
					try
					{
						bitmap.BeginInit();
						bitmap.StreamSource = new MemoryStream(dialog.Stream);
						bitmap.EndInit();
					}
					catch
					{
						var res = ButtonToolAction.ShowCustomMessageBox(string.Format(
							Ribbon.Resources.Resources.Insert_InsertImage_NotLoaded, dialog.Filename), MessageBoxImage.Warning, (UIElement)self);
						if (res == null || !res.Cancel)
						{
							ButtonToolAction.ShowMessageBox(string.Format(
								Ribbon.Resources.Resources.Insert_InsertImage_NotLoaded, dialog.Filename), Ribbon.Resources.Resources.Insert_InsertImage, MessageBoxImage.Error, null);
						}
						return;
					}

					SetMaxSize(rtb, newElement, bitmap);

					// The raw bytes and, when known, the MIME type are attached to the bitmap. The
					// lookup is case-sensitive, so ".PNG" leaves the format unset.
					ImageAttach.SetStream(bitmap, dialog.Stream);
					var extension = Path.GetExtension(dialog.Filename);
					if (ExtensionMimetype.TryGetValue(extension, out var mimeType))
						ImageAttach.SetFormat(bitmap, mimeType);

					using (new DocumentHistoryGroup(rtb.DocumentHistory))
					{
						rtb.Selection.Delete(true, false);

						rtb.Selection.Start.InsertInline(newElement);
					}
				}

				rtb.Focus();
			};

			dialog.Canceled += (a, c) =>
			{
				window.Close();
			};

			window.ShowDialog();
		}

		/// <summary>
		/// This applies only in Print view with a page layout. A wider-than-tall image is limited
		/// by content width, which is page width minus left and right margins and padding. Any
		/// other image, square ones included, is limited by content height. Example: width 816 with
		/// margins of 96 and no padding gives 624, so a 1000x500 image gets Width 624.
		/// </summary>
		private static void SetMaxSize(C1RichTextBox rtb, C1InlineUIContainer element, BitmapImage source)
		{
			if (rtb.ViewMode == TextViewMode.Print)
			{
				var layout = rtb.PrintPageLayout;
				if (layout != null)
				{
					if (source.PixelWidth > source.PixelHeight)
					{
						var maxWidth = layout.Width - layout.Margin.Left - layout.Margin.Right -
							layout.Padding.Left - layout.Padding.Right;
						if (source.PixelWidth > maxWidth)
						{
							element.Width = new C1Length(maxWidth);
						}
					} else
					{
						var maxHeight = layout.Height - layout.Margin.Top - layout.Margin.Bottom -
							layout.Padding.Top - layout.Padding.Bottom;
						if (source.PixelHeight > maxHeight)
						{
							element.Height = new C1Length(maxHeight);
						}
					}
				}
			}
		}

		/// <summary>
		/// Keys are lowercase extensions with a leading dot. An extension not listed here still
		/// inserts the image, just without a format.
		/// </summary>
		static readonly Dictionary<string, string> ExtensionMimetype = new Dictionary<string, string>
		{
			{".bmp", "image/bmp"},
			{".cod", "image/cis-cod"},
			{".gif", "image/gif"},
			{".ief", "image/ief"},
			{".jpe", "image/jpeg"},
			{".jpeg", "image/jpeg"},
			{".jpg", "image/jpeg"},
			{".jfif", "image/pipeg"},
			{".png", "image/png"},
			{".svg", "image/svg+xml"},
			{".tif", "image/tiff"},
			{".tiff", "image/tiff"},
			{".ras", "image/x-cmu-raster"},
			{".cmx", "image/x-cmx"},
			{".ico", "image/x-icon"},
			{".pnm", "image/x-portable-anymap"},
			{".pbm", "image/x-portable-bitmap"},
			{".pgm", "image/x-portable-graymap"},
			{".ppm", "image/x-portable-pixmap"},
			{".rgb", "image/x-rgb"},
			{".xbm", "image/x-xbitmap"},
			{".xpm", "image/x-xpixmap"},
			{".xwd", "image/x-xwindowdump"}
		};
	}
}

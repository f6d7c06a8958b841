/*
 * Shows an image dialog and inserts the chosen image into the rich text box at the current
 * selection. The dialog sits in a flyout above the menu tool, or in a full-screen dialog on a
 * phone. A typed address becomes an absolute URI for the bitmap to load. A picked file is loaded
 * into the bitmap, and its bytes and a MIME type are also stored on the bitmap through
 * ImageAttach. When the bitmap opens, SetMaxSize may shrink the image to fit the print page; if it
 * fails to load, the element is removed and an error is shown.
 */
namespace C1.Xaml.RichTextBox
{
	using System;
	using System.Collections.Generic;
	using C1.Silverlight.RichTextBox.Resources;
	using C1.Xaml;
	using C1.Xaml.RichTextBox.Documents;
	using Windows.Storage;
	using Windows.Storage.Pickers;
	using Windows.Storage.Streams;
	using Windows.UI.Popups;
	using Windows.UI.Xaml;
	using Windows.UI.Xaml.Controls;
	using Windows.UI.Xaml.Controls.Primitives;
	using Windows.UI.Xaml.Media.Imaging;

	internal class C1InsertImageAction
	{
		/// <summary>
		/// Keys are lower-case extensions with the dot, and the default comparer is case-sensitive,
		/// so ".JPG" finds no entry and no format is set.
		/// </summary>
		private static readonly Dictionary<string, string> ExtensionMimetype = new Dictionary<string, string>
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
		/// Returns at once for a null rtb; the dialog appears only when self is a C1MenuTool,
		/// otherwise the handlers are wired but nothing is shown.
		/// </summary>
		internal static void Do(C1RichTextBox rtb, IImageTool self)
		{
			if (rtb == null)
			{
				return;
			}

			C1ImageDialog dialog = new C1ImageDialog();
			Flyout popup = null;
			C1FullscreenDialog fullDialog = null;
			// Exactly one of popup and fullDialog is created here; each handler tests the same
			// flag so it closes the one that exists.
			if (!PlatformIndependent.IsWindowsPhoneDevice)
			{
				popup = new Flyout();
				popup.Content = dialog;
				popup.Placement = FlyoutPlacementMode.Top;
			}
			else
			{
				dialog.VerticalAlignment = VerticalAlignment.Top;
				dialog.Margin = new Thickness(0, 20, 0, 0);
				fullDialog = new C1FullscreenDialog();
				fullDialog.Content = dialog;
			}

			dialog.UrlSelected += (sender, e) =>
			{
				if (!PlatformIndependent.IsWindowsPhoneDevice)
				{
					popup.Hide();
				}
				else
				{
					fullDialog.Close();
				}

				if (!string.IsNullOrEmpty(dialog.Url))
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
							new MessageDialog(string.Format(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink_InvalidURL, dialog.Url), C1_Silverlight_RichTextBox_Toolbar.Tools_Error).ShowAsync();
							return;
						}
					}

					// Deleting the selection and inserting the image form one undo step; the load
					// handlers are attached inside the group but run later, when the bitmap
					// finishes.
					using (new DocumentHistoryGroup(rtb.DocumentHistory))
					{
						EditExtensions.Delete(rtb.Selection, true, false);
						BitmapImage source = new BitmapImage(uri);
						C1InlineUIContainer newElement = new C1InlineUIContainer { Content = source, ContentTemplate = ImageAttach.ImageTemplate };
						EditExtensions.InsertInline(rtb.Selection.Start, newElement);
						source.ImageFailed += (s, args) =>
						{
							// Takes the already inserted element back out when the URI cannot be
							// loaded as an image.
							newElement.Remove();
							new MessageDialog(string.Format(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage_NotLoaded, dialog.Url), C1_Silverlight_RichTextBox_Toolbar.Tools_Error).ShowAsync();
						};
						source.ImageOpened += (s, args) =>
						{
							SetMaxSize(rtb, newElement, source);
						};
					}
				}
				rtb.Focus();
			};

			dialog.FileSelected += async (sender, e) =>
			{
				if (!PlatformIndependent.IsWindowsPhoneDevice)
				{
					popup.Hide();
				}
				else
				{
					fullDialog.Close();
				}

				FileOpenPicker picker = new FileOpenPicker();
				picker.ViewMode = PickerViewMode.Thumbnail;
				picker.SuggestedStartLocation = PickerLocationId.PicturesLibrary;
				// Only JPEG and PNG files can be picked, so most entries of the MIME table are
				// never reached from this path.
				picker.FileTypeFilter.Add(".jpg");
				picker.FileTypeFilter.Add(".jpeg");
				picker.FileTypeFilter.Add(".png");
				StorageFile file = await picker.PickSingleFileAsync();
				if (file != null)
				{
					BitmapImage source = new BitmapImage();
					C1InlineUIContainer newElement = new C1InlineUIContainer { Content = source, ContentTemplate = ImageAttach.ImageTemplate };
					source.ImageFailed += (s, args) =>
					{
						newElement.Remove();
						new MessageDialog(string.Format(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage_NotLoaded, dialog.Url), C1_Silverlight_RichTextBox_Toolbar.Tools_Error).ShowAsync();
					};

					IRandomAccessStream stream = await file.OpenAsync(FileAccessMode.Read);
					source.ImageOpened += (s, args) =>
					{
						SetMaxSize(rtb, newElement, source);
					};
					// The bitmap gets the stream first; the reader then rewinds it with Seek(0)
					// and copies every byte so the raw data stays attached to the bitmap.
					source.SetSource(stream);
					using (DataReader reader = new DataReader(stream))
					{
						stream.Seek(0);
						byte[] bytes = new byte[stream.Size];
						await reader.LoadAsync((uint)stream.Size);
						reader.ReadBytes(bytes);
						ImageAttach.SetStream(source, bytes);
					}

					string mimetype;
					if (ExtensionMimetype.TryGetValue(file.FileType, out mimetype))
					{
						ImageAttach.SetFormat(source, mimetype);
					}

					// Insertion waits until the bytes and format are attached, and is grouped so
					// one undo removes the image and restores the deleted selection.
					using (new DocumentHistoryGroup(rtb.DocumentHistory))
					{
						EditExtensions.Delete(rtb.Selection, true, false);
						EditExtensions.InsertInline(rtb.Selection.Start, newElement);
					}
				}
				rtb.Focus();
			};

			C1MenuTool menuTool = self as C1MenuTool;
			if (menuTool != null)
			{
				if (!PlatformIndependent.IsWindowsPhoneDevice)
				{
					popup.ShowAt(menuTool.Menu.RootElement);
					return;
				}
				fullDialog.Show();
			}
		}

		/// <summary>
		/// Limits size only in print view with a page layout: a landscape image is checked against
		/// page width, anything else against page height, each less margins and padding; e.g. width
		/// 816 with margins 96 gives 624, so an 800-pixel-wide image gets Width 624, and only that
		/// one dimension is set.
		/// </summary>
		private static void SetMaxSize(C1RichTextBox rtb, C1InlineUIContainer element, BitmapImage source)
		{
			if (rtb.ViewMode == TextViewMode.Print)
			{
				C1PageLayout layout = rtb.PrintPageLayout;
				if (layout != null)
				{
					if (source.PixelWidth > source.PixelHeight)
					{
						double maxWidth = layout.Width - layout.Margin.Left - layout.Margin.Right - layout.Padding.Left - layout.Padding.Right;
						if (source.PixelWidth > maxWidth)
						{
							element.Width = new C1Length(maxWidth);
							return;
						}
					}
					else
					{
						double maxHeight = layout.Height - layout.Margin.Top - layout.Margin.Bottom - layout.Padding.Top - layout.Padding.Bottom;
						if (source.PixelHeight > maxHeight)
						{
							element.Height = new C1Length(maxHeight);
						}
					}
				}
			}
		}
	}
}

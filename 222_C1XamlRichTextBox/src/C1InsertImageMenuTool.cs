/*
 * Inserts an image into the attached rich text box, either from a URL or from a local file the
 * user picks. OnClick creates an image dialog, hosts it in a Flyout or, on a Windows Phone device,
 * a full-screen dialog, and wires its UrlSelected and FileSelected events before showing it. Both
 * handlers close the host, wrap a BitmapImage in a C1InlineUIContainer that uses
 * ImageAttach.ImageTemplate, and replace the selection with it inside a DocumentHistoryGroup. If
 * the image then fails to load, the element is removed and an error message is shown. For files,
 * the raw bytes and a MIME type looked up from the extension are attached to the bitmap through
 * ImageAttach.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using C1.Xaml.RichTextBox.Documents.TreeNodes;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.Images;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a menu tool to insert image into the document.
	/// </summary>
	public class C1InsertImageMenuTool : C1MenuTool
	{
		#region Fields


		/// <summary>
		/// Maps a file extension, including its leading dot, to a MIME type. The dictionary uses
		/// the default case-sensitive comparer, so an extension like ".JPG" finds no entry and the
		/// image format is then left unset.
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
			{ ".xwd", "image/x-xwindowdump" }
		};

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="C1InsertImageMenuTool"/> class.
		/// </summary>
		public C1InsertImageMenuTool()
		{
			this.DefaultStyleKey = typeof(C1InsertImageMenuTool);
		}

		/// <summary>
		/// Perform action in RichTextBox on tool click.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="SourcedEventArgs" /> that contains the event data.</param>
		protected override void OnClick(object sender, SourcedEventArgs e)
		{
			if (this.RichTextBox == null) return;
			//dialog
			C1ImageDialog dialog = new C1ImageDialog();
			Flyout popup = null;
			C1FullscreenDialog fullDialog = null;
			if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
			{
				popup = new Flyout();
				popup.Content = dialog;
				popup.Placement = FlyoutPlacementMode.Top;
			}
			else
			{
				dialog.VerticalAlignment = VerticalAlignment.Top;
				dialog.Margin = new Thickness(0, 20, 0, 0);
				fullDialog = new C1FullscreenDialog() { Content = dialog };
			}
			dialog.UrlSelected += async (param0, param1) =>
			{
				if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
					popup.Hide();
				else
					fullDialog.Close();
				// An empty URL just closes the dialog, and the document is left as it was.
				if (string.IsNullOrEmpty(dialog.Url)) return;
				//check url
				Uri url = null;
				try
				{
					url = new Uri(dialog.Url, UriKind.Absolute);
				}
				catch (FormatException)
				{
					try
					{
						url = new Uri("http://" + dialog.Url, UriKind.Absolute);
					}
					catch (FormatException)
					{
						var messageDialog = new MessageDialog(string.Format(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Insert_InsertHyperlink_InvalidURL, dialog.Url), C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Error);
						await messageDialog.ShowAsync();
						return;
					}
				}
				using (var group = new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
				{
					// The selection is deleted first so the image replaces it. The BitmapImage
					// loads from the URL on its own, so a failure is only reported later through
					// ImageFailed.
					this.RichTextBox.Selection.Delete(true);
					//insert new image element
					BitmapImage img = new BitmapImage(url);
					C1InlineUIContainer newElement = new C1InlineUIContainer()
					{
						Content = img,
						ContentTemplate = ImageAttach.ImageTemplate
					};
					this.RichTextBox.Selection.Start.InsertInline(newElement);
					//try display image
					img.ImageFailed += (s, args) =>
					{
						//show message
						newElement.Remove();
						var messageDialog = new MessageDialog(string.Format(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage_NotLoaded, dialog.Url), C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Error);
						messageDialog.ShowAsync();
					};
				}
				RichTextBox.Focus();
			};
			dialog.FileSelected += async (param0, param1) =>
			{
				if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
					popup.Hide();
				else
					fullDialog.Close();
				//show dialog
				FileOpenPicker openPicker = new FileOpenPicker();
				openPicker.ViewMode = PickerViewMode.Thumbnail;
				openPicker.SuggestedStartLocation = PickerLocationId.PicturesLibrary;
				// The picker only offers .jpg, .jpeg and .png files. From this path, the format
				// lookup further down normally hits one of those three ExtensionMimetype entries.
				openPicker.FileTypeFilter.Add(".jpg");
				openPicker.FileTypeFilter.Add(".jpeg");
				openPicker.FileTypeFilter.Add(".png");
				StorageFile file = await openPicker.PickSingleFileAsync();
				// Cancelling the picker returns null. Nothing is inserted, but the rich text box
				// still gets focus back.
				if (file != null)
				{
					BitmapImage bitmapImage = new BitmapImage();
					var newElement = new C1InlineUIContainer()
					{
						Content = bitmapImage,
						ContentTemplate = ImageAttach.ImageTemplate
					};
					//try display image
					bitmapImage.ImageFailed += (s, args) =>
					{
						//show message
						newElement.Remove();
						var messageDialog = new MessageDialog(string.Format(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Insert_InsertImage_NotLoaded, dialog.Url), C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Error);
						messageDialog.ShowAsync();
					};
					// The stream first feeds the bitmap for display. It is then rewound with
					// Seek(0) and read in full into a byte array sized by stream.Size, so the
					// file's original bytes are stored on the bitmap through
					// ImageAttach.SetStream.
					using (IRandomAccessStream stream = await file.OpenAsync(FileAccessMode.Read))
					{
						bitmapImage.SetSource(stream);
						using (var reader = new DataReader(stream))
						{
							stream.Seek(0);
							byte[] arr = new byte[stream.Size];
							await reader.LoadAsync((uint)stream.Size);
							reader.ReadBytes(arr);

							//load format and stream to image
							ImageAttach.SetStream(bitmapImage, arr);
						}
					}
					//load format (skipped if unknown)
					string extension = file.FileType;
					string mimetype;
					// If the extension isn't in the map, no format is attached and the image is
					// still inserted.
					if (ExtensionMimetype.TryGetValue(extension, out mimetype))
						ImageAttach.SetFormat(bitmapImage, mimetype);

					// Unlike the URL path, the element is built and loaded before the history
					// group opens, so only the deletion and the insertion form the undo step.
					using (var group = new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
					{
						this.RichTextBox.Selection.Delete(true);
						this.RichTextBox.Selection.Start.InsertInline(newElement);
					}
				}
				RichTextBox.Focus();
			};

			//click
			if (!C1.Xaml.PlatformIndependent.IsWindowsPhoneDevice)
				popup.ShowAt(this.Menu.RootElement);
			else
				fullDialog.Show();

		}

		/// <summary>
		/// Perform action in RichTextBox on tool call.
		/// </summary>
		/// <param name="range">The range on which the tool is to perform.</param>
		protected override void Do(C1TextRange range)
		{

		}
	}
}

/*
 * Writes a workbook into a zip archive as a SpreadsheetML package, one XML part per entry.
 * SaveAsync first emits the package, property, workbook and theme parts, then walks the sheets in
 * order, writing each worksheet and, where needed, its drawing, VML, comments and relationship
 * parts, and ends with styles, shared strings, macro data, workbook relationships and content
 * types. The fields _domain, _relations, _extensions and _media carry state across these calls:
 * _domain names the part being written, _relations gathers relationship targets per domain,
 * _extensions gathers content types and _media caches image paths. SaveImageAsync files each new
 * image under whichever _domain is current when it runs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions; // csharp, regex
using System.IO;
using C1.C1Zip;
using System.Globalization; // .CultureInfo
using System.Diagnostics;   // .Debug
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Text;
using Windows.UI.Xaml.Documents;
using Windows.UI.Core;
using Windows.UI.Text.Core;
using Windows.UI.Xaml.Data;
using Windows.Graphics.Display;
using Windows.UI; // Colors
using Windows.UI.Input;
using Windows.Foundation;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.Storage.Provider;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Storage.Pickers;
using Windows.ApplicationModel;
using Windows.UI.Popups;

namespace C1.Xaml.Excel
{
	internal partial class OpenXmlWriter
	{
		/// <summary>
		/// Fills zipFile with every part of the book; the order matters because later parts list
		/// targets and extensions recorded while earlier parts were written.
		/// </summary>
		public async Task SaveAsync(C1.C1Zip.C1ZipFile zipFile)
		{
			// A book with no sheets goes to C1XLBook.Throw before any entry is added to the
			// archive.
			if (_book.Sheets.Count == 0)
			{
                C1XLBook.Throw(Strings.CannotSaveEmptyBook, true);
			}

			bool containsCommentSheet = false;
			bool SharedStringTableFlg = false;
			// Kept in the field so SaveImageAsync can add media entries to the same archive.
			_zipFile = zipFile;

			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveRelationships(writer);
					writer.Flush();
					// The default XmlWriter settings use UTF-8 and write a three-byte byte-order
					// mark first, so position 3 is just past it.
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "_rels/.rels");
				}
			}

			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveAppProperties(writer);
					writer.Flush();
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "docProps/app.xml");
				}
			}

			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveCoreProperties(writer);
					writer.Flush();
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "docProps/core.xml");
				}
			}

			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveBook(writer);
					writer.Flush();
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "xl/workbook.xml");
				}
			}

			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveTheme(writer);
					writer.Flush();
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "xl/theme/theme1.xml");
				}
			}

			// Supplies the sub-streams for the sheet, drawing, VML and comments parts, and is
			// disposed only after the last sheet.
			using (var stream = new Storage(_book))
			{
				for (int sheetIndex = 0; sheetIndex < _book.Sheets.Count; sheetIndex++)
				{
					// Each sheet switches _domain for its own parts; oldDomain keeps the outer
					// domain, which receives the worksheet, drawing and comments targets and is
					// restored at the end of the iteration.
					string oldDomain = _domain;
					// Sheet index 0 becomes "sheet1", index 1 "sheet2", and so on.
					_domain = "sheet" + (sheetIndex + 1).ToString();
					XLSheet sheet = _book.Sheets[sheetIndex];
					HLinkPositionCollection hpc = null;

					Stream subStream = stream.CreateStream();
					using (var writer = XmlWriter.Create(subStream))
					{
						// The returned collection is the sheet's relation list; the blocks below
						// append drawing, VML and comments targets to it before it is saved.
						hpc = SaveSheet(writer, sheet);
						writer.Flush();
						subStream.Position = 0x3L;
						_relations[oldDomain].Add("worksheets/" + _domain + ".xml");
						zipFile.Entries.Add(subStream, "xl/worksheets/" + _domain + ".xml");								
					}
            
					if (sheet.Shapes.Count > 0)
					{
						string sheetDomain = _domain;
						int counter = 0;

						// Counting existing drawing domains yields a fresh number: with drawing1
						// and drawing2 registered this gives drawing3. Keys such as "vmlDrawing1"
						// do not match, because the comparison is case-sensitive and checks only
						// the prefix.
						foreach (string key in _relations.Keys)
						{
							if (key.StartsWith("drawing"))
							{
								counter++;
							}
						}

						_domain = "drawing" + (counter + 1).ToString();
						// Registering the key gives SaveCanvas an empty relation list, and it also
						// raises the count for the next sheet.
						_relations.Add(_domain, new List<string>());
						hpc.Add(new HLinkPosition(string.Format("../drawings/{0}.xml", _domain), 0, 0));
						HLinkPositionCollection te = null;

						subStream = stream.CreateStream();
						using (var writer = XmlWriter.Create(subStream))
						{
							te = await SaveCanvas(writer, sheet);
							writer.Flush();
							subStream.Position = 0x3L;
							_relations[oldDomain].Add("drawings/" + _domain + ".xml");
							zipFile.Entries.Add(subStream, "xl/drawings/" + _domain + ".xml");
						}

						// The drawing's own relationship part is written only when the canvas
						// reported targets.
						if (te != null && te.Count > 0)
						{
							using (var stream2 = new MemoryStream())
							{
								using (var writer2 = XmlWriter.Create(stream2))
								{
									SaveCanvasRelationships(writer2, te);
									writer2.Flush();
									stream2.Position = 0x3L;
									zipFile.Entries.Add(stream2, "xl/drawings/_rels/" + _domain + ".xml.rels");
								}
							}
						}
                
						// Restoring the sheet domain makes the sheet relationship file below take
						// the sheet's name.
						_domain = sheetDomain;
					}

					if (sheet.Comments.Count > 0)
					{
						string sheetDomain = _domain;
						int counter = 0;

						// Both the comments block and the HasDrawingEx block count "vmlDrawing"
						// keys, so a sheet that has both gets consecutive numbers, such as
						// vmlDrawing1 and then vmlDrawing2.
						foreach (string key in _relations.Keys)
						{
							if (key.StartsWith("vmlDrawing"))
							{
								counter++;
							}
						}

						_domain = "vmlDrawing" + (counter + 1).ToString();
						_relations.Add(_domain, new List<string>());
						hpc.Add(new HLinkPosition(string.Format("../drawings/{0}.vml", _domain), 0, 0));
						HLinkPositionCollection te = null;
						if (!_extensions.ContainsKey("vml")) _extensions.Add("vml", "application/vnd.openxmlformats-officedocument.vmlDrawing");

						subStream = stream.CreateStream();
						using (var writer = XmlWriter.Create(subStream))
						{
							te = await SaveCanvasVml(writer, sheet, true);
							writer.Flush();
							subStream.Position = 0x3L;
							zipFile.Entries.Add(subStream, "xl/drawings/" + _domain + ".vml");
						}

						if (te != null && te.Count > 0)
						{
							using (var stream2 = new MemoryStream())
							{
								using (var writer2 = XmlWriter.Create(stream2))
								{
									SaveCanvasRelationships(writer2, te);
									writer2.Flush();
									stream2.Position = 0x3L;
									zipFile.Entries.Add(stream2, "xl/drawings/_rels/" + _domain + ".vml.rels");
								}
							}
						}
                
						_domain = sheetDomain;
					}

					if (sheet.HasDrawingEx)
					{
						string sheetDomain = _domain;
						int counter = 0;

						foreach (string key in _relations.Keys)
						{
							if (key.StartsWith("vmlDrawing"))
							{
								counter++;
							}
						}

						_domain = "vmlDrawing" + (counter + 1).ToString();
						_relations.Add(_domain, new List<string>());
						hpc.Add(new HLinkPosition(string.Format("../drawings/{0}.vml", _domain), 0, 0));
						HLinkPositionCollection te = null;
						if (!_extensions.ContainsKey("vml")) _extensions.Add("vml", "application/vnd.openxmlformats-officedocument.vmlDrawing");

						using (var subMemoryStream = new System.IO.MemoryStream())
						{
							using (var writer = XmlWriter.Create(subMemoryStream))
							{
								te = await SaveCanvasVml(writer, sheet, false);
								writer.Flush();
								subMemoryStream.Position = 0x3L;
								zipFile.Entries.Add(subMemoryStream, "xl/drawings/" + _domain + ".vml");
							}
						}

						if (te != null && te.Count > 0)
						{
							using (var stream2 = new MemoryStream())
							{
								using (var writer2 = XmlWriter.Create(stream2))
								{
									SaveCanvasRelationships(writer2, te);
									writer2.Flush();
									stream2.Position = 0x3L;
									zipFile.Entries.Add(stream2, "xl/drawings/_rels/" + _domain + ".vml.rels");
								}
							}
						}
                
						_domain = sheetDomain;
					}

					if (sheet.Comments.Count > 0)
					{
						containsCommentSheet = true;
						// Comments parts are numbered by sheet position, not by a counter, so the
						// third sheet's comments go to "xl/comments3.xml".
						string s = "comments" + (sheetIndex + 1).ToString();
						_relations[oldDomain].Add(s + ".xml");
						hpc.Add(new HLinkPosition(string.Format("../{0}.xml", s), 0, 0));
						subStream = stream.CreateStream();
						using (var writer = XmlWriter.Create(subStream))
						{
							SaveComments(writer, sheet);
							writer.Flush();
							subStream.Position = 0x3L;
							zipFile.Entries.Add(subStream, "xl/" + s + ".xml");
						}
					}
					// The sheet relationship part is written only if the sheet or the blocks above
					// added any target; by now _domain is back to the sheet name, e.g.
					// "sheet1.xml.rels".
					if (hpc != null && hpc.Count > 0)
					{
						using (var stream2 = new MemoryStream())
						{
							using (var writer2 = XmlWriter.Create(stream2))
							{
								SaveSheetRelationships(writer2, hpc);
								writer2.Flush();
								stream2.Position = 0x3L;
								zipFile.Entries.Add(stream2, "xl/worksheets/_rels/" + _domain + ".xml.rels");
							}
						}
					}
					// Restores the outer domain so the next sheet and the shared-strings step add
					// to the same relation list.
					_domain = oldDomain;
				}
			}

			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveStyles(writer);
					writer.Flush();
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "xl/styles.xml");
				}
			}

			// Checked only after every sheet has been written; the flag set here tells
			// SaveBookRelationships to include the part.
			if (_book._sst.Count > 0)
			{
				using (var stream = new MemoryStream())
				{
					using (var writer = XmlWriter.Create(stream))
					{
						SaveSharedStringTable(writer);
						writer.Flush();
						stream.Position = 0x3L;
						_relations[_domain].Add("sharedStrings.xml");
						zipFile.Entries.Add(stream, "xl/sharedStrings.xml");
						SharedStringTableFlg = true;
					}
				}
			}

			// VBA data is copied only for the macro format with non-empty bytes; these raw bytes
			// carry no byte-order mark, so the position goes back to 0 and not 3.
			if ((_book.FileFormat == C1.Xaml.Excel.FileFormat.OpenXmlMacro ) && (_book.vbaCodeData != null) && ( _book.vbaCodeData.Length > 0 ))
			{
				using (var stream = new MemoryStream())
				{
					stream.Write(_book.vbaCodeData, 0, _book.vbaCodeData.Length );
					stream.Position = 0;
					zipFile.Entries.Add(stream, "xl/vbaProject.bin");
				}

				if (!_extensions.ContainsKey("bin"))  _extensions.Add("bin", "application/vnd.openxmlformats-officedocument.spreadsheetml.printerSettings");
			}

			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveBookRelationships(writer, containsCommentSheet, SharedStringTableFlg);
					writer.Flush();
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "xl/_rels/workbook.xml.rels");
				}
			}

			// Written last, after _extensions has received every extension added above for VML,
			// VBA and images.
			using (var stream = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(stream))
				{
					SaveContextType(writer);
					writer.Flush();
					stream.Position = 0x3L;
					zipFile.Entries.Add(stream, "[Content_Types].xml");
				}
			}
		}

		/// <summary>
		/// Returns the relative path of the image part for the current domain, adding the image to
		/// the archive only the first time it is seen.
		/// </summary>
		private async Task<string> SaveImageAsync(WriteableBitmap img, ImageFormat imgFormat)
		{
			// The cache is keyed by the bitmap's hash code, so the same bitmap object used again
			// returns its earlier path and gets no second entry.
			if (_media.ContainsKey(img.GetHashCode()))
			{
				return _media[img.GetHashCode()];
			}

			string picExt = GetImageExt(img);
			if (!_extensions.ContainsKey(picExt))
			{
				_extensions.Add(picExt, "image/" + picExt);
			}

			// The number follows the cache size: with two images already cached, a png becomes
			// "media/image3.png".
			string picName = string.Format("media/image{0}.{1}", 1 + _media.Count, picExt);

			// The target is recorded under the current _domain, one folder up from that part, e.g.
			// "../media/image3.png".
			_relations[_domain].Add("../" + picName);

			using (var b = new InMemoryRandomAccessStream())
			{
				await ImageToStreamAcync(img, b, imgFormat);
				// The bitmap is first encoded into the in-memory stream, and then that stream is
				// added under "xl/", giving "xl/media/image3.png".
				await _zipFile.Entries.AddAsync(b.AsStream(), "xl/" + picName);
			}

			_media.Add(img.GetHashCode(), "../" + picName);
			return "../" + picName;
		}
	}
}

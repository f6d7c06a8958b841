using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
#if PRINT_CORE
using C1.TorveRex;
#else
using C1.WPF.Pdf;
#endif
using C1.Util.Win;

namespace C1.FenleVel
{
	internal static class RichTextUtils
	{
		public static double GetContentAutoHeight(RenderFragment rf, double width)
		{
			IRichRenderTextFragment thisFragment = (IRichRenderTextFragment)rf;
			IRichRenderTextObject thisObject = (IRichRenderTextObject)rf.RenderObject;

			if (!thisObject.HasRtf)
				return 0;

			using (C1RichText ec = thisFragment.CreateC1RichText())
			{
				int srcPos = thisFragment.FirstCharIndex;
				double mh = 0;

				while (true)
				{
					// Height -1 asks for unbounded height, so each pass is one page-worth of the
					// remaining text measured from srcPos.
					C1RichText.MeasureInfo mi = 
						ec.Measure(rf.Document.CreationGraphics, new RectangleD(0, 0, width, -1), rf.Document.ResolvedUnit, srcPos, -1);
					mh += mi.BoundsRect.Height;
					// Stops when everything fits or nothing more fits, so a block that will not
					// fit at this width cannot loop forever.
					if (mi.AllCharsFitted || mi.FittedCharsCount <= 0)
						break;
					srcPos += mi.FittedCharsCount;
				}
				return mh;
			}
		}

		public static void Draw(RenderFragment rf, GraphicsUtils.GdiDc dc, Rectangle clipRect, Rectangle drawRect)
		{
			IRichRenderTextFragment thisFragment = (IRichRenderTextFragment)rf;
			IRichRenderTextObject thisObject = (IRichRenderTextObject)rf.RenderObject;

			if (!clipRect.IsEmpty && !clipRect.Contains(drawRect))
				dc.SetClipRegion(clipRect);
			// convert drawRect from the DPI of dc.Dc to Document.CreationDpi
			Rectangle dr = new Rectangle(
				Utils.Round(drawRect.X * rf.Document.CreationDpi / dc.DpiX),
				Utils.Round(drawRect.Y * rf.Document.CreationDpi / dc.DpiY),
				Utils.Round(drawRect.Width * rf.Document.CreationDpi / dc.DpiX),
				Utils.Round(drawRect.Height * rf.Document.CreationDpi / dc.DpiY));
			// The creation DC is used as the reference device during drawing and must be released
			// even if drawing throws.
			IntPtr hdc = rf.Document.CreationGraphics.GetHdc();
			try
			{
				// One extra pixel so that rounding in the DPI conversion does not clip the last
				// line.
				dr.Height += 1; // pixels
				using (C1RichText iec = thisFragment.CreateC1RichText())
				{
					iec.Draw(dc.Dc, hdc, dr, UnitTypeEnum.Pixel, 
						thisFragment.FirstCharIndex, thisFragment.Length);
				}
			}
			finally
			{
				rf.Document.CreationGraphics.ReleaseHdc(hdc);
			}
		}

		public static bool FindVertSplitPosContent(RenderFragment rf, SplitParams p)
		{
			IRichRenderTextFragment thisFragment = (IRichRenderTextFragment)rf;
			IRichRenderTextObject thisObject = (IRichRenderTextObject)rf.RenderObject;

			C1RichText.MeasureInfo mi;
			using (C1RichText ec = thisFragment.CreateC1RichText())
			{
				mi = ec.Measure(rf.Document.CreationGraphics, new RectangleD(0, 0, p.NonSplitDimensionContentSize, p.ContentRealSplitPos), rf.Document.ResolvedUnit, thisFragment.FirstCharIndex, thisFragment.Length);
			}
			// Returning false means not even one char fits above the split position.
			if (mi.FittedCharsCount <= 0)
				return false;
			ITextSplitParams textSplitParams = (ITextSplitParams)p;
			textSplitParams.AllCharsFitted = mi.AllCharsFitted;
			textSplitParams.FittedCharCount = mi.FittedCharsCount;
			if (!textSplitParams.AllCharsFitted)
				p.ContentRealSplitPos = mi.BoundsRect.Height;
			return true;
		}

		public static void GetVertSplits(RenderFragment rf, List<double> splits)
		{
			IRichRenderTextFragment thisFragment = (IRichRenderTextFragment)rf;
			IRichRenderTextObject thisObject = (IRichRenderTextObject)rf.RenderObject;

			using (C1RichText ec = thisFragment.CreateC1RichText())
			{
				int srcPos = thisFragment.FirstCharIndex;
				double mh = 0;

				while (true)
				{
					C1RichText.MeasureInfo mi =
						ec.Measure(rf.Document.CreationGraphics, new RectangleD(0, 0, rf.RenderObject.ResolvedInfo.ChildWidth, -1), rf.Document.ResolvedUnit, srcPos, -1);
					if (mi.AllCharsFitted)
						return;
					if (mi.FittedCharsCount <= 0)
						return;
					// Measures again with just the fitted count, so the height added is that of
					// the chars that fit. Each entry in splits is a running total, e.g. 120 then
					// 245.
					mi = ec.Measure(rf.Document.CreationGraphics, new RectangleD(0, 0, rf.RenderObject.ResolvedInfo.ChildWidth, -1), rf.Document.ResolvedUnit, srcPos, mi.FittedCharsCount);
					mh += mi.BoundsRect.Height;
					srcPos += mi.FittedCharsCount;
					splits.Add(mh);
				}
			}
		}

		public static void SplitHorzContent(RenderFragment thisFragment, RenderFragment newFragment, SplitParams p)
		{
			IRichRenderTextFragment thisT = (IRichRenderTextFragment)thisFragment;
			IRichRenderTextFragment newT = (IRichRenderTextFragment)newFragment;
			thisT.BaseSplitHorzContent(newFragment, p);
			// A horizontal split keeps the same char range in both fragments.
			newT.FirstCharIndex = thisT.FirstCharIndex;
			newT.Length = thisT.Length;
		}

		public static void SplitVertContent(RenderFragment thisFragment, RenderFragment newFragment, SplitParams p)
		{
			IRichRenderTextFragment thisT = (IRichRenderTextFragment)thisFragment;
			IRichRenderTextFragment newT = (IRichRenderTextFragment)newFragment;
			if (thisT.Length == 0)
			{
				// invisible content
				thisT.BaseSplitVertContent(newFragment, p);
				return;
			}
			ITextSplitParams textSplitParams = (ITextSplitParams)p;
			newT.FirstCharIndex = thisT.FirstCharIndex;
			newT.Length = textSplitParams.FittedCharCount;
			thisT.FirstCharIndex = thisT.FirstCharIndex + textSplitParams.FittedCharCount;
			// Length 0 marks the remainder as empty; -1 means it runs to the end of the text.
			if (textSplitParams.AllCharsFitted)
				thisT.Length = 0;
			else
				thisT.Length = -1;
		}
	}

	internal static class PdfExportUtils
	{
#if !PRINT_CORE // no EMF record playback in 014's TorveRexDocument (DrawMetafile draws the page as a picture): 108's PdfMetafileConverter is not built
		internal static void PdfExportProcessGdiComment(TorveRexDocument doc, PdfMetafileConverter meta,
			EmfPlusRecordType recordType, int flags, BinaryReader br, 
			bool formFields, float metafileHorizontalResolution, float metafileVerticalResolution, 
			C1MetafileInfo metafileInfo, C1PrintDocument c1doc, bool allowCopyContent, 
			int pageCount, int pageNo, ref Stack<PendingHyperlink> pendingLinks, ref List<PdfPushButton.Action> pendingPdfPushButtonActions, ref C1PrintDocument.UniqueFonts fonts)
		{
			switch (recordType)
			{
				case EmfPlusRecordType.EmfEllipse:
				case EmfPlusRecordType.EmfRectangle:
				case EmfPlusRecordType.EmfRoundRect:
				case EmfPlusRecordType.EmfExtTextOutA:
				case EmfPlusRecordType.EmfExtTextOutW:
					{
						RectangleF fillRect = meta.ReadDeviceRect(br);
						fillRect = meta.ApplyTransform(fillRect);
						// Any drawn shape, text or image inside an open link adds its area to the
						// innermost link.
						CheckHyperlink(fillRect, pendingLinks);
						break;
					}

				case EmfPlusRecordType.EmfBitBlt:
				case EmfPlusRecordType.EmfStretchBlt:
					{
						RectangleF drawRect = meta.ReadDeviceRect(br);
						PointF drawLoc = meta.ReadPoint(br);
						SizeF drawSize1 = meta.ReadSize(br);
						drawRect = new RectangleF(drawLoc, drawSize1);
						drawRect = meta.ApplyTransform(drawRect);
						CheckHyperlink(drawRect, pendingLinks);
						break;
					}

				case EmfPlusRecordType.EmfStretchDIBits:
					{
						// Only the bounds and destination are used. The reads in between skip
						// fields so that the destination size comes from its fixed offset.
						RectangleF bounds = meta.ReadDeviceRect(br);
						PointF location = meta.ReadPoint(br);
						meta.ReadPoint(br);
						meta.ReadSize(br);
						br.ReadInt32();
						br.ReadInt32();
						br.ReadInt32();
						br.ReadInt32();
						br.ReadInt32();
						br.ReadInt32();
						SizeF size = meta.ReadSize(br);
						bounds = new RectangleF(location, size);
						bounds = meta.ApplyTransform(bounds);
						CheckHyperlink(bounds, pendingLinks);
						break;
					}

				case EmfPlusRecordType.EmfExtCreateFontIndirect:
					{
						br.ReadInt32();
						Win32.LOGFONT lf = new Win32.LOGFONT();
						lf.lfHeight = br.ReadInt32();
						lf.lfWidth = br.ReadInt32();
						lf.lfEscapement = br.ReadInt32();
						lf.lfOrientation = br.ReadInt32();
						lf.lfWeight = br.ReadInt32();
						lf.lfItalic = br.ReadByte();
						lf.lfUnderline = br.ReadByte();
						lf.lfStrikeOut = br.ReadByte();
						lf.lfCharSet = br.ReadByte();
						lf.lfOutPrecision = br.ReadByte();
						lf.lfClipPrecision = br.ReadByte();
						lf.lfQuality = br.ReadByte();
						lf.lfPitchAndFamily = br.ReadByte();
						byte[] fm = br.ReadBytes(64);
						lf.lfFaceName = Encoding.Unicode.GetString(fm, 0, fm.Length);
						// The face name is a fixed 32-char UTF-16 field. Cutting at the first NUL
						// overrides the trim, so trailing garbage after the terminator is dropped.
						string fontName = lf.lfFaceName.TrimEnd(new[] { '\x00', ' ' });
						int fontEnd = lf.lfFaceName.IndexOf('\x00');
						if (fontEnd > 0)
							fontName = lf.lfFaceName.Substring(0, fontEnd);
						if (fontName == "System")
							return;
						// The unique font list is fetched lazily once and kept by the caller
						// through the ref parameter.
						if ((fonts == null) && (c1doc != null))
							fonts = c1doc.GetUniqueFonts();
						if (fonts == null)
							return;
						float fontSize;
						try
						{
							using (Font tempFont = Font.FromLogFont(lf, meta.HdcXform))
							{
								// If GDI+ resolves the face name as is, the font needs no
								// substitute and the record is left alone.
								if (tempFont.Name == fontName)
									return;
								fontSize = meta.ConvertSize(tempFont.Size);
							}
						}
						catch
						{
							// If FromLogFont throws, the absolute LOGFONT height is used as the
							// size; it can be negative for character height.
							fontSize = meta.ConvertSize(Math.Abs(lf.lfHeight));
						}
						// A weight of 500 or more counts as bold.
						var fontBold = lf.lfWeight >= 500;
						var fontItalic = lf.lfItalic != 0;
						var fontUnderline = lf.lfUnderline != 0;
						var fontStrikeout = lf.lfStrikeOut != 0;
						Font font = fonts.FindFont(fontName, fontSize, fontBold, fontItalic, fontUnderline, fontStrikeout);
						meta.SetKnownFont(font);
						break;
					}

				case EmfPlusRecordType.EmfGdiComment:
					{
						br.ReadInt32(); // parameter length
						uint cmt = br.ReadUInt32();

						switch (cmt)
						{
							case 0x88880002: // hyperlink start
								{
									long startPos = br.BaseStream.Position;
									float areaLeft = br.ReadInt32();
									float areaTop = br.ReadInt32();
									float areaRight = br.ReadInt32();
									float areaBottom = br.ReadInt32();
									// The area is read twice: the raw ints only decide whether an
									// area was given at all (all zero means none), then the stream
									// is rewound so ReadDeviceRect can read the same 16 bytes as a
									// device rect.
									br.BaseStream.Position = startPos;
									RectangleF areaRec = meta.ReadDeviceRect(br);
									int size = br.ReadInt32();
									byte[] linkTag = br.ReadBytes(2 * size);
									string link = Encoding.Unicode.GetString(linkTag);
									C1Hyperlink hlink = null;
									try
									{
										hlink = C1Hyperlink.FromMetafileTag(link);
									}
									catch
									{
										hlink = null;
									}
									if (hlink == null)
										break;
									if (pendingLinks == null)
										pendingLinks = new Stack<PendingHyperlink>();
									PendingHyperlink pendingLink = new PendingHyperlink();
									pendingLink.Hyperlink = hlink;
									pendingLink.AreaSpecified = (areaLeft != 0 || areaTop != 0 || areaRight != 0 || areaBottom != 0);
									// The link is pushed even with no area, so the matching end
									// comment can always pop it. Its rects then come only from
									// records drawn before the end comment.
									pendingLinks.Push(pendingLink);
									if (!pendingLink.AreaSpecified)
										break;
									// Rescales from the metafile's DPI to its recorded resolution,
									// e.g. DpiX 96 and resolution 72 turn X 200 into 150.
									areaRec.X = (areaRec.X * metafileHorizontalResolution / metafileInfo.DpiX);
									areaRec.Y = (areaRec.Y * metafileVerticalResolution / metafileInfo.DpiY);
									areaRec.Width = (areaRec.Width * metafileHorizontalResolution / metafileInfo.DpiX);
									areaRec.Height = (areaRec.Height * metafileVerticalResolution / metafileInfo.DpiY);
									AddHyperlinkRect(areaRec, pendingLinks);
									break;
								}

							case 0x88880003: // hyperlink end
								{
									if (pendingLinks == null)
										break;
									if (pendingLinks.Count <= 0)
										break;
									// Start and end comments pair like brackets; an end with no
									// open link is ignored. A link that gathered no rects adds
									// nothing to the PDF.
									PendingHyperlink pendingLink = pendingLinks.Pop();
									string linkUrl = BuildLinkURL(pendingLink.Hyperlink, pageNo, pageCount, doc, c1doc);
									if (linkUrl == null)
										break;
									if (linkUrl.Length <= 0)
										break;
									foreach (RectangleF pendingLinkRect in pendingLink.Rects)
										doc.AddLink(linkUrl, pendingLinkRect);
									break;
								}

							case 0x88880005: // form field
								{
									if (!formFields)
										break;
									RectangleF fieldRec = meta.ReadDeviceRect(br);
									// Keeps the unscaled rect to draw captions and to set
									// SkipImageRect in metafile units; fieldRec is scaled for the
									// PDF field itself. Only the horizontal resolution is used
									// here, for both axes.
									RectangleF fieldRecScaled = fieldRec;
									float scale = metafileHorizontalResolution / metafileInfo.DpiX;
									fieldRec.X *= scale;
									fieldRec.Y *= scale;
									fieldRec.Width *= scale;
									fieldRec.Height *= scale;
									// The payload is read in a fixed order whatever the field
									// type, and every string is a UTF-16 char count followed by
									// 2*count bytes. Reorder these reads only together with the
									// writer.
									PdfFieldType fieldType = (PdfFieldType)br.ReadInt32();
									int readonly_ = br.ReadInt32();
									int multiline = br.ReadInt32();
									Color backColor = Color.FromArgb(br.ReadInt32());
									Color foreColor = Color.FromArgb(br.ReadInt32());
									int ffsize = br.ReadInt32();
									byte[] ffnm = br.ReadBytes(2 * ffsize);
									string ffname = Encoding.Unicode.GetString(ffnm);
									float ffemSize = br.ReadSingle();
									FontStyle ffstyle = (FontStyle)br.ReadInt32();
									br.ReadInt32();
									int border = br.ReadInt32();
									int group = br.ReadInt32();
									int copysize = br.ReadInt32();
									byte[] copy = br.ReadBytes(2 * copysize);
									string copyContent = Encoding.Unicode.GetString(copy);
									// Without copy permission, the value sent to the field is
									// blanked for every field type.
									if (!allowCopyContent)
										copyContent = string.Empty;
									int tooltipsize = br.ReadInt32();
									byte[] tooltip = br.ReadBytes(2 * tooltipsize);
									string tooltipContent = Encoding.Unicode.GetString(tooltip);
									int textsize = br.ReadInt32();
									byte[] text = br.ReadBytes(2 * textsize);
									string textContent = Encoding.Unicode.GetString(text);
									int namesize = br.ReadInt32();
									byte[] name = br.ReadBytes(2 * namesize);
									string nameContent = Encoding.Unicode.GetString(name);
									int actionssize = br.ReadInt32();
									byte[] actions = br.ReadBytes(2 * actionssize);
									string actionsContent = Encoding.Unicode.GetString(actions);
									switch (fieldType)
									{
										case PdfFieldType.PushButton:
											{
												PdfPushButton button = new PdfPushButton();
												AddPushButtonActions(button, actionsContent, doc, ref pendingPdfPushButtonActions);
												if (border != 0)
												{
													button.BorderWidth = FieldBorderWidth.Thin;
													button.BorderStyle = FieldBorderStyle.Solid;
													button.BorderColor = SystemColors.ControlDarkDark;
												}
												button.Font = new Font(ffname, ffemSize, ffstyle);
												button.ToolTip = tooltipContent;
												if (nameContent != string.Empty)
													button.Name = nameContent;
												button.Value = copyContent;
												doc.AddField(button, fieldRec);
												meta.SkipImageRect = fieldRecScaled;
												break;
											}

										case PdfFieldType.CheckBox:
											{
												PdfCheckBox checkbox = new PdfCheckBox();
												if (border != 0)
												{
													checkbox.BorderWidth = FieldBorderWidth.Thin;
													checkbox.BorderStyle = FieldBorderStyle.Solid;
													checkbox.BorderColor = SystemColors.ControlDarkDark;
												}
												checkbox.ToolTip = tooltipContent;
												if (nameContent != string.Empty)
													checkbox.Name = nameContent;
												if (copyContent.ToLower().Equals("true"))
												{
													checkbox.DefaultValue = true;
													checkbox.Value = true;
												}
												else
												{
													checkbox.DefaultValue = false;
													checkbox.Value = false;
												}
												float fontSize1 = ffemSize;
												// The box is a square, its side equal to the font em
												// size, centred vertically in the field at its left
												// edge. The caption follows at one font size plus
												// one unit to the right, in unscaled metafile units.
												float fieldYY = fieldRec.Top + (fieldRec.Height - fontSize1) / 2;
												doc.AddField(checkbox, new RectangleF(fieldRec.Left, fieldYY, fontSize1, fontSize1));
												float fontSize = fontSize1 / scale;
												using (SolidBrush fb = new SolidBrush(foreColor))
												{
													float px = fieldRecScaled.Left + fontSize + 1;
													float py = fieldRecScaled.Top + (fieldRecScaled.Height - fontSize) / 2;
													doc.DrawString(textContent, new Font(ffname, ffemSize / scale, ffstyle), fb, new PointF(px, py));
												}
												// Tells the converter to skip the image drawn in
												// this area, so the bitmap of the control does not
												// show under the live field.
												meta.SkipImageRect = fieldRecScaled;
												break;
											}

										case PdfFieldType.RadioButton:
											{
												PdfRadioButton radiobutton = new PdfRadioButton();
												radiobutton.ToolTip = tooltipContent;
												// Radio buttons share a name by group number, so
												// buttons with the same group form one PDF radio
												// group. A negative group leaves the name unset.
												if (group >= 0)
													radiobutton.Name = string.Format("RadioGroup{0}", group);
												if (copyContent.ToLower().Equals("true"))
												{
													radiobutton.DefaultValue = true;
													radiobutton.Value = true;
												}
												else
												{
													radiobutton.DefaultValue = false;
													radiobutton.Value = false;
												}
												float fontSize2 = ffemSize;
												float fieldYY = fieldRec.Top + (fieldRec.Height - fontSize2) / 2;
												doc.AddField(radiobutton, new RectangleF(fieldRec.Left, fieldYY, fontSize2, fontSize2));
												float fontSize = fontSize2 / scale;
												using (SolidBrush fb = new SolidBrush(foreColor))
												{
													float px = fieldRecScaled.Left + fontSize + 1;
													float py = fieldRecScaled.Top + (fieldRecScaled.Height - fontSize) / 2;
													doc.DrawString(textContent, new Font(ffname, ffemSize / scale, ffstyle), fb, new PointF(px, py));
												}
												meta.SkipImageRect = fieldRecScaled;
												break;
											}

										case PdfFieldType.Text:
											{
												PdfTextBox textbox = new PdfTextBox();
												if (border != 0)
												{
													textbox.BorderWidth = FieldBorderWidth.Thick;
													textbox.BorderStyle = FieldBorderStyle.Solid;
													textbox.BorderColor = SystemColors.ControlDarkDark;
												}
												textbox.Font = new Font(ffname, ffemSize, ffstyle);
												textbox.ToolTip = tooltipContent;
												if (nameContent != string.Empty)
													textbox.Name = nameContent;
												textbox.DefaultText = copyContent;
												textbox.Text = copyContent;
												doc.AddField(textbox, fieldRec);
												meta.SkipImageRect = fieldRecScaled;
												break;
											}

										case PdfFieldType.Combo:
											{
												PdfComboBox combo = new PdfComboBox();
												if (border != 0)
												{
													combo.BorderWidth = FieldBorderWidth.Thick;
													combo.BorderStyle = FieldBorderStyle.Solid;
													combo.BorderColor = SystemColors.ControlDarkDark;
												}
												combo.Font = new Font(ffname, ffemSize, ffstyle);
												combo.DefaultValue = string.Empty;
												var comboItems = new List<string>();
												// Items arrive separated by '\x1' and empty pieces
												// are dropped. Values are 1-based positions among
												// the kept items, so "a\x1\x1b" with copy "b"
												// selects 2.
												foreach (string item in textContent.Split(new[] { '\x1' }))
												{
													if (item != string.Empty)
													{
														int num = 1 + comboItems.Count;
														if (item.Equals(copyContent))
														{
															combo.DefaultValue = num;
															combo.Value = num;
														}
														comboItems.Add(item);
													}
												}
												// If no items came but a value did, that value
												// becomes the only item and is selected.
												if (copyContent != string.Empty && comboItems.Count == 0)
												{
													comboItems.Add(copyContent);
													combo.DefaultValue = 1;
													combo.Value = 1;
												}
												combo.Items.AddRange(comboItems);
												combo.ToolTip = tooltipContent;
												if (nameContent != string.Empty)
													combo.Name = nameContent;
												combo.Text = copyContent;
												doc.AddField(combo, fieldRec);
												meta.SkipImageRect = fieldRecScaled;
												break;
											}
									}
									break;
								}
						}
						break;
					}
			}
		}
#endif

		private static void AddPushButtonActions(PdfPushButton button, string actions, TorveRexDocument doc, ref List<PdfPushButton.Action> pendingPdfPushButtonActions)
		{
			if (string.IsNullOrEmpty(actions))
				return;
			InputActionCollection ivl;
			try
			{
				ivl = InputActionCollection.FromSerializedString(actions);
			}
			catch
			{
				return;
			}
			if (ivl == null || ivl.Count <= 0)
				return;

			foreach (InputAction ia in ivl)
			{
				if (ia.ActionHandler == null)
					continue;
				ButtonStateChange stateChange;
				switch (ia.UserAction)
				{
					case UserActionEnum.Click:
						// Click and MouseUp both map to Released; unmapped user actions are
						// skipped.
						stateChange = ButtonStateChange.Released;
						break;
					case UserActionEnum.Enter:
						stateChange = ButtonStateChange.GotFocus;
						break;
					case UserActionEnum.Leave:
						stateChange = ButtonStateChange.LostFocus;
						break;
					case UserActionEnum.MouseDown:
						stateChange = ButtonStateChange.Pressed;
						break;
					case UserActionEnum.MouseUp:
						stateChange = ButtonStateChange.Released;
						break;
					case UserActionEnum.MouseEnter:
						stateChange = ButtonStateChange.MouseEnter;
						break;
					case UserActionEnum.MouseLeave:
						stateChange = ButtonStateChange.MouseLeave;
						break;
					default:
						continue;
				}
				// Actions are built with the next PDF page as the current one; each valid action
				// is also recorded in the caller's pending list.
				var pdfButtonAction = ia.ActionHandler.ToPdfAction(doc.Pages.IndexOf(doc.CurrentPage) + 1, int.MaxValue);
				if (pdfButtonAction != null)
				{
					if(pendingPdfPushButtonActions == null)
						pendingPdfPushButtonActions = new List<PdfPushButton.Action>();
					pendingPdfPushButtonActions.Add(pdfButtonAction);
					button.Actions[stateChange].Add(pdfButtonAction);
				}
			}
		}

		private static void AddHyperlinkRect(RectangleF rect, Stack<PendingHyperlink> pendingLinks)
		{
			if ((pendingLinks != null) && (pendingLinks.Count > 0))
			{
				PendingHyperlink currPendingLink = pendingLinks.Peek();
				bool found = false;
				foreach (RectangleF currRect in currPendingLink.Rects)
				{
					if (currRect.Contains(rect))
					{
						found = true;
						break;
					}
				}
				// A rect already covered by the innermost link adds nothing. Otherwise the
				// innermost (top of stack) link claims the area and outer links lose it, so a
				// nested link wins where links overlap.
				if (!found)
				{
					// remove corresponding region from other pending links
					foreach (PendingHyperlink otherPendingLink in pendingLinks.ToArray())
					{
						if (otherPendingLink != currPendingLink)
						{
							foreach (RectangleF otherRect in otherPendingLink.Rects)
							{
								RectangleF intersection = RectangleF.Intersect(otherRect, rect);
								if (!intersection.IsEmpty)
								{
									// Removing otherRect inside the foreach over the same list is
									// only legal because the loop breaks right after; at most one
									// overlapping rect per other link is cut per call.
									otherPendingLink.Rects.Remove(otherRect);
									RectangleF r;
									// Cuts otherRect into up to four strips around the
									// intersection: left, top, right, bottom. Left and right span
									// the full height and top and bottom the full width, so corner
									// areas can end up in two strips.
									r = new RectangleF(otherRect.Left, otherRect.Top, intersection.Left - otherRect.Left, otherRect.Height);
									if (!r.IsEmpty)
										otherPendingLink.Rects.Add(r);
									r = new RectangleF(otherRect.Left, otherRect.Top, otherRect.Width, intersection.Top - otherRect.Top);
									if (!r.IsEmpty)
										otherPendingLink.Rects.Add(r);
									r = new RectangleF(intersection.Right, otherRect.Top, otherRect.Right - intersection.Right, otherRect.Height);
									if (!r.IsEmpty)
										otherPendingLink.Rects.Add(r);
									r = new RectangleF(otherRect.Left, intersection.Bottom, otherRect.Width, otherRect.Bottom - intersection.Bottom);
									if (!r.IsEmpty)
										otherPendingLink.Rects.Add(r);
									break;
								}
							}
						}
					}
					currPendingLink.Rects.Add(rect);
				}
			}
		}

		private static string BuildLinkURL(C1Hyperlink hlink, int pageNo, int pageCount, TorveRexDocument doc, C1PrintDocument c1doc)
		{
			const int firstPageNo = 1;
			int lastPageNo = pageCount;
			// An out-of-range page number falls back to the PDF's current page, 1-based.
			if ((pageNo < firstPageNo) || (pageNo > lastPageNo))
				pageNo = doc.Pages.IndexOf(doc.CurrentPage) + 1;
			if (hlink.LinkTarget is C1LinkTargetPage)
			{
				C1LinkTargetPage ltp = (C1LinkTargetPage)hlink.LinkTarget;
				switch(ltp.PageJumpType)
				{
					case PageJumpTypeEnum.First:
						return "#page" + firstPageNo.ToString();
					case PageJumpTypeEnum.Last:
						return "#page" + lastPageNo.ToString();
					case PageJumpTypeEnum.Next:
						// Relative jumps are clamped to the document, e.g. page 9 of 10 with Next
						// 3 gives page 10.
						return "#page" + (Math.Min(pageNo + ltp.PageNo, lastPageNo)).ToString();
					case PageJumpTypeEnum.Previous:
						return "#page" + (Math.Max(pageNo - ltp.PageNo, firstPageNo)).ToString();
					case PageJumpTypeEnum.Absolute:
						return "#page" + ltp.PageNo.ToString();
				}
			}
			if (hlink.LinkTarget is C1LinkTargetDocumentLocation)
			{
				C1LinkTargetDocumentLocation doclocLink = (C1LinkTargetDocumentLocation)hlink.LinkTarget;
				if (doclocLink != null)
				{
					int pageIndex = doclocLink.Location.PageIndex;
					// Without the print document the page index is taken as a plain 0-based index.
					pageNo = c1doc != null ? c1doc.Pages[pageIndex].PageNo : pageIndex + 1;
					return "#page" + pageNo.ToString();
				}
			}
			// Any target not handled above, including a page jump type with no case, falls through
			// to the link's URL.
			return hlink.PdfURL.Trim();
		}

		private static void CheckHyperlink(RectangleF rect, Stack<PendingHyperlink> pendingLinks)
		{
			if ((pendingLinks != null) && (pendingLinks.Count > 0))
				AddHyperlinkRect(rect, pendingLinks);
		}

		internal class PendingHyperlink
		{
			internal List<RectangleF> Rects;
			internal C1Hyperlink Hyperlink;
			internal bool AreaSpecified;
			internal PendingHyperlink()
			{
				this.Rects = new List<RectangleF>();
			}
		}
	}
}

/*
 * Replays the records of an enhanced metafile and turns each one into calls on abstract drawing
 * methods that a subclass implements. EnumerateRecord copies each record's bytes into a reader and
 * gives the subclass a first look through TryPreProcessRecord. It then dispatches on the record
 * type. Object records fill a handle table, selection records set the active font, pen and brush,
 * and state records update clipping, text colours, alignment and the current point. Drawing
 * records read coordinates through TransformPoint, which maps them with the native device context
 * in deviceHandle, applies any stored world matrix and converts to points. Save, restore,
 * transform, viewport, window and map-mode records go to that same device context, so the
 * coordinates of later records follow them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace C1.Util
{
	internal abstract partial class MetafileRenderer
	{

		protected const int ObjectFlag01=0x2;
		protected const int ObjectFlag02=0x4;
		protected const int ObjectFlag03=0x10;
		protected const int ObjectFlag04=0x80;
		protected const int ObjectFlag05=0x400;
		protected const int ObjectFlag06=0x800;
		protected const int ObjectFlag07=0x1000;
		protected const int ObjectFlag08=0x2000;
		protected const int ModeFlag01=0x1;
		protected const int ModeFlag02=0x2;
		protected const int ModeNone=0x0;
		protected const int ModeZero=0x0;
		protected const int ModeOne=0x1;
		protected const int ModeTwo=0x2;
		protected const int ModeSix=0x6;
		protected const int ModeEight=0x8;
		protected const int ModeTwentyFour=0x18;
		protected const int ModeFifteen=0xf;
		protected const int ModeIndexZero=0x0;
		protected const int ModeIndexOne=0x1;
		protected const int ModeIndexTwo=0x2;
		protected const int ModeIndexThree=0x3;
		protected const int ModeIndexFour=0x4;
		protected const int ModeIndexFive=0x5;
		protected const int StateOne=0x1;
		/// <summary>
		/// 0x2bc is 700, the same weight that EmfFont compares against as a literal when it picks a
		/// bold style.
		/// </summary>
		protected const int BoldWeightThreshold=0x2bc;
		protected const int FlagOneB=0x1;
		protected const int FlagTwoB=0x2;
		protected const int FlagOneC=0x1;
		protected const int FlagTwoC=0x2;
		protected const int FlagOneD=0x1;
		protected const int FlagTwoD=0x2;

		protected const int PaletteColor01=0xcc0020;
		protected const int PaletteColor02=0xee0086;
		protected const int PaletteColor03=0x8800c6;
		protected const int PaletteColor04=0x660046;
		protected const int PaletteColor05=0x440328;
		protected const int PaletteColor06=0x330008;
		protected const int PaletteColor07=0x1100a6;
		protected const int PaletteColor08=0xc000ca;
		protected const int PaletteColor09=0xbb0226;
		protected const int PaletteColor10=0xf00021;
		protected const int PaletteColor11=0xfb0a09;
		protected const int PaletteColor12=0x5a0049;
		protected const int PaletteColor13=0x550009;
		protected const int SignatureByte=0x42;
		protected const int PaletteColor14=0xff0062;

		/// <summary>
		/// Maps record-supplied object indices to Brush, Pen or EmfFont instances. Hashtable.Add
		/// throws if a create record reuses an index that was never deleted.
		/// </summary>
		private Hashtable objectTable;
		/// <summary>
		/// Created on the first save record. It holds one ClipBounds snapshot per save, and each
		/// restore pops one.
		/// </summary>
		private Stack clipStack;
		/// <summary>
		/// Dots per inch used to turn device units into points at 72 per inch, in both
		/// TransformPoint and ReadScaledRectangle.
		/// </summary>
		protected PointF DeviceResolution;
		protected Metafile SourceMetafile;
		/// <summary>
		/// When true, ReadTextOut clips text that carries no clip option of its own.
		/// </summary>
		protected bool forceClipMode;
		/// <summary>
		/// Six-element matrix that TransformPoint applies after LPtoDP. Null means none. It is
		/// cleared on every restore record.
		/// </summary>
		protected float[] worldTransform;

		private Graphics.EnumerateMetafileProc enumerateProc;
		/// <summary>
		/// Set only after the switch in EnumerateRecord, so while a record is handled it still
		/// holds the previous record's type. ReadTextOut relies on this to detect text that
		/// directly follows an intersect-clip record.
		/// </summary>
		protected EmfPlusRecordType CurrentRecordType;
		/// <summary>
		/// RectangleF.Empty means no clip. The intersect and select-clip handlers treat it that
		/// way.
		/// </summary>
		protected RectangleF ClipBounds;
		protected MetafileFactory ReferenceContext;
		protected EmfFont ActiveFont;
		protected Pen ActivePen;
		protected Brush ActiveBrush;
		/// <summary>
		/// Raw alignment value from the metafile. ReadTextOut only tests bit 1, which makes text
		/// start at LastPoint instead of the record's reference point.
		/// </summary>
		protected int TextAlignment;
		protected SolidBrush TextBrush;
		protected SolidBrush BackgroundBrush;
		protected PointF LastPoint;
		protected int ObjectClipMode;
		/// <summary>
		/// True exactly when the last arc-direction record carried the value 2.
		/// </summary>
		protected Boolean SmoothingEnabled;
		/// <summary>
		/// One-shot override: the next EmfFont built takes this font instead of resolving its
		/// LOGFONT, and then clears it.
		/// </summary>
		private Font pendingFont;

		/// <summary>
		/// Extra multipliers applied after a device coordinate has been converted to points, used
		/// by TransformPoint and ReadScaledRectangle.
		/// </summary>
		protected abstract float XFactor { get; }
		protected abstract float YFactor { get; }
		protected abstract void SetFillMode(FillMode mode);
		protected abstract void HandleUnsupportedRecord(EmfPlusRecordType recordType);
		protected abstract void DrawString(RectangleF rect,string text);
		protected abstract void DrawTextRun(PointF origin,RectangleF bounds,RectangleF clipRect,string text,int options,int[] dx);
		protected abstract void DrawBitmap(BinaryReader reader,IntPtr data,RectangleF dest,RectangleF bounds,int rop,int offBmi,int cbBmi,int offBits,int cbBits);
		protected abstract void FillRectangle(RectangleF rect);
		protected abstract void DrawLine(PointF start,PointF end);
		protected abstract void DrawRectangle(RectangleF rect);
		protected abstract void DrawEllipse(RectangleF rect);
		protected abstract void FillPie(RectangleF rect,SizeF corner);
		protected abstract void DrawArc(RectangleF rect,PointF start,PointF end,Boolean fill,Boolean close);
		protected abstract void DrawCurve(PointF[] points,Boolean closed);
		protected abstract void DrawPaths(PointF[][] paths,Boolean closed);
		protected abstract void DrawPolygon(PointF[] points);

		/// <summary>
		/// Static, so every renderer instance shares the one table that GetStockObject builds on
		/// its first call.
		/// </summary>
		static Hashtable stockObjects;

		/// <summary>
		/// Native device context whose mapping mode, window, viewport and world transform decide
		/// what LPtoDP returns in TransformPoint.
		/// </summary>
		IntPtr deviceHandle;
		[DllImport("GDI32.DLL")]static extern IntPtr SaveDC(IntPtr hdc);
		[DllImport("GDI32.DLL")]static extern IntPtr RestoreDC(IntPtr hdc,[In] Int32 savedDC);
		[DllImport("GDI32.DLL")]static extern Int32 GetTextAlign(IntPtr hdc);
		[DllImport("GDI32.DLL")]static extern Int32 GetTextColor(IntPtr hdc);
		[DllImport("GDI32.DLL")]static extern Int32 GetBkColor(IntPtr hdc);
		[DllImport("GDI32.DLL")]static extern Int32 SetTextAlign(IntPtr hdc,int align);
		[DllImport("GDI32.DLL")]static extern Int32 SetTextColor(IntPtr hdc,int color);
		[DllImport("GDI32.DLL")]static extern Int32 SetBkColor(IntPtr hdc,int color);
		[DllImport("GDI32.DLL")]static extern IntPtr SetWorldTransform(IntPtr hdc,Single[] xform);
		[DllImport("GDI32.DLL")]static extern IntPtr ModifyWorldTransform(IntPtr hdc,Single[] xform,int mode);
		[DllImport("GDI32.DLL")]static extern IntPtr SetGraphicsMode(IntPtr hdc,int mode);
		[DllImport("GDI32.DLL")]static extern Int32 GetGraphicsMode(IntPtr hdc);
		[DllImport("GDI32.DLL")]static extern IntPtr ScaleViewportExtEx(IntPtr hdc,int xNum,int xDenom,int yNum,int yDenom,IntPtr size);
		[DllImport("GDI32.DLL")]static extern IntPtr ScaleWindowExtEx(IntPtr hdc,int xNum,int xDenom,int yNum,int yDenom,IntPtr size);
		[DllImport("GDI32.DLL")]static extern IntPtr SetViewportExtEx(IntPtr hdc,int cx,int cy,IntPtr size);
		[DllImport("GDI32.DLL")]static extern IntPtr SetWindowExtEx(IntPtr hdc,int cx,int cy,IntPtr size);
		[DllImport("GDI32.DLL")]static extern IntPtr SetViewportOrgEx(IntPtr hdc,int x,int y,IntPtr point);
		[DllImport("GDI32.DLL")]static extern IntPtr SetWindowOrgEx(IntPtr hdc,int x,int y,IntPtr point);
		[DllImport("GDI32.DLL")]static extern IntPtr SetMapMode(IntPtr hdc,int mode);
		[DllImport("GDI32.DLL")]static extern IntPtr LPtoDP(IntPtr hdc,[In,Out]ref Point point,int count);

		protected MetafileRenderer()
		{
			// EnumerateRecord is wrapped once here, so every playback uses the same delegate
			// instance.
			enumerateProc=new Graphics.EnumerateMetafileProc(EnumerateRecord);
			forceClipMode=false;
		}

		/// <summary>
		/// Uses ReferenceContext when one is set. Otherwise it creates a temporary factory and
		/// disposes it as soon as WS returns.
		/// </summary>
		internal void PlayMetafile(Metafile metafile)
		{
			if(ReferenceContext!=null)
			{
				WS(metafile,ReferenceContext);
				return;
			}

			using(MetafileFactory factory=new MetafileFactory(false))
			{
				WS(metafile,factory);
			}
		}
		/// <summary>
		/// Same context choice as PlayMetafile. The temporary factory is disposed once the
		/// converted metafile has been recorded.
		/// </summary>
		Metafile PrepareMetafile(Metafile metafile)
		{
			if(ReferenceContext!=null)return PrepareMetafile(metafile,ReferenceContext);
			using(MetafileFactory factory=new MetafileFactory(false))
			{
				return PrepareMetafile(metafile,factory);
			}
		}
		/// <summary>
		/// EMF-type metafiles are redrawn into a new EmfPlusDual metafile whose frame is the source
		/// size in points. WMF and placeable WMF inputs are returned unchanged. For example, a 960
		/// by 480 pixel image at 96 dpi gets a 720 by 360 point frame.
		/// </summary>
		Metafile PrepareMetafile(Metafile metafile,MetafileFactory factory)
		{
			if(metafile.GetMetafileHeader().Type!=MetafileType.Wmf
				&&metafile.GetMetafileHeader().Type!=MetafileType.WmfPlaceable)
			{
				SizeF size=GetImageSizeInPoints(metafile);
				RectangleF d=new RectangleF(PointF.Empty,size);
				Metafile mf;
				mf=new Metafile(factory.DeviceContext,d,MetafileFrameUnit.Point,EmfType.EmfPlusDual);
				using(Graphics gf=Graphics.FromImage(mf))
				{
					d=new RectangleF(PointF.Empty,metafile.Size);
					gf.DrawImage(metafile,d);
				}
				metafile=mf;
			}
			return metafile;
		}
		internal void SetFont(Font font)
		{
			pendingFont=font;
		}
		/// <summary>
		/// Converts pixels to points at 72 per inch and rounds to four decimals. A zero resolution
		/// is treated as 96, so 100 pixels at 0 dpi give 75 points.
		/// </summary>
		internal static SizeF GetImageSizeInPoints(Image image)
		{
			float c=image.HorizontalResolution;
			float d=image.VerticalResolution;
			if(c==0)c=96;
			if(d==0)d=96;
			float e=(float)Math.Round(image.Width*72f/(double)c,4);
			float f=(float)Math.Round(image.Height*72f/(double)d,4);
			return new SizeF(e,f);
		}

		/// <summary>
		/// The result is ignored by EnumerateRecord, so returning true does not stop the built-in
		/// handling of the same record.
		/// </summary>
		protected virtual bool TryPreProcessRecord(BinaryReader reader, EmfPlusRecordType recordType,int flags)
		{
			return false;
		}
		protected virtual void OnPositionUpdated(PointF position)
		{
		}
		/// <summary>
		/// Always returns true, so enumeration runs through every record. Unknown record types fall
		/// through the switch and only update CurrentRecordType.
		/// </summary>
		bool EnumerateRecord(EmfPlusRecordType recordType,int flags,int dataSize,IntPtr data,PlayRecordCallback callbackData)
		{
			BinaryReader br=null;
			byte[] by=null;
			// Records without data leave the reader null. The handlers below read from it without
			// checking.
			if(data!=IntPtr.Zero)
			{
				by=new byte[unchecked((uint)dataSize)];
				Marshal.Copy(data,by,0,dataSize);
				br=new BinaryReader(new MemoryStream(by));
			}
			TryPreProcessRecord(br,recordType,flags);
			switch(recordType)
			{
			case EmfPlusRecordType.EmfGdiComment:
				ReadComment(br);
				break;
			case EmfPlusRecordType.EmfIntersectClipRect:
				// The first intersect record simply takes the rectangle. Later ones narrow it, and
				// RectangleF.Intersect yields Empty when the two do not overlap.
				if(ClipBounds!=RectangleF.Empty)
				{
					ClipBounds=RectangleF.Intersect(ClipBounds,ReadRectangle(br));
				}
				else ClipBounds=ReadRectangle(br);
				break;
			// A zero region size clears clipping. Otherwise four header integers are skipped and a
			// rectangle is read. Mode 1 intersects, 2 unions and 5 replaces; any other mode leaves
			// ClipBounds as it was.
			case EmfPlusRecordType.EmfExtSelectClipRgn:
				int regionSize=br.ReadInt32();
				int regionMode=br.ReadInt32();
				if(regionSize!=0)
				{
					br.ReadInt32();
					br.ReadInt32();
					br.ReadInt32();
					br.ReadInt32();
					RectangleF rect=ReadRectangle(br);
					switch(regionMode)
					{
					case 1:
						ClipBounds=RectangleF.Intersect(rect,ClipBounds);
						break;
					case 2:
						ClipBounds=RectangleF.Union(rect,ClipBounds);
						break;
					case 5:
						ClipBounds=rect;
						break;
					}
				}
				else ClipBounds=RectangleF.Empty;
				break;
			case EmfPlusRecordType.EmfExtTextOutA:
				ReadTextOut(br,false);
				break;
			case EmfPlusRecordType.EmfExtTextOutW:
				ReadTextOut(br,true);
				break;
			case EmfPlusRecordType.EmfSetStretchBltMode:
				ObjectClipMode=br.ReadInt32();
				break;
			case EmfPlusRecordType.EmfStretchDIBits:
				// The bounds rectangle is scaled directly from device units. The destination comes
				// from the destination point plus the final size, which is read after the raster
				// operation.
				RectangleF dibBounds=ReadScaledRectangle(br);
				PointF dibDest=ReadPoint(br);
				ReadPoint(br);
				ReadSize(br);
				int dibOffBmi=br.ReadInt32();
				int dibCbBmi=br.ReadInt32();
				int dibOffBits=br.ReadInt32();
				int dibCbBits=br.ReadInt32();
				br.ReadInt32();
				int dibRop=br.ReadInt32();
				SizeF dibSize=ReadSize(br);
				RectangleF rect2=new RectangleF(dibDest,dibSize);
				DrawBitmap(br,data,rect2,dibBounds,dibRop,dibOffBmi,dibCbBmi,dibOffBits,dibCbBits);
				break;
			case EmfPlusRecordType.EmfStretchBlt:
				RectangleF stretchBounds=ReadScaledRectangle(br);
				PointF dest0=ReadPoint(br);
				SizeF size0=ReadSize(br);
				int rop0=br.ReadInt32();
				ReadPoint(br);
				ReadMatrix(br);
				br.ReadInt32();
				br.ReadInt32();
				int offBmi0=br.ReadInt32();
				int cbBmi0=br.ReadInt32();
				int offBits0=br.ReadInt32();
				int cbBits0=br.ReadInt32();
				ReadSize(br);
				rect2=new RectangleF(dest0,size0);
				// The fill and the bitmap draw are tested separately. The first code fills the
				// destination only when no bitmap header is present, and the other two draw a
				// bitmap only when a header offset exists.
				if(rop0==15728673 && cbBmi0==0)
				{
					FillRectangle(rect2);
				}
				if(rop0==13369376 || rop0==15597702)
				{
					if(offBmi0!=0)
						DrawBitmap(br,data,rect2,stretchBounds,rop0,offBmi0,cbBmi0,offBits0,cbBits0);
				}
				break;
			case EmfPlusRecordType.EmfBitBlt:
				RectangleF bltRect=ReadScaledRectangle(br);
				PointF bltDest=ReadPoint(br);
				SizeF bltSize=ReadSize(br);
				int bltRop=br.ReadInt32();
				ReadPoint(br);
				ReadMatrix(br);
				br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();
				int bltCbBmi=br.ReadInt32();
				br.ReadInt32();
				br.ReadInt32();
				// bltRect is rebuilt from the destination point and size, so the scaled bounds
				// read above are discarded.
				bltRect=new RectangleF(bltDest,bltSize);
				if(bltRop==15728673 || bltRop==5898313)
				{
					if(bltCbBmi==0)
					{
						FillRectangle(bltRect);
					}
				}
				break;
			case EmfPlusRecordType.EmfCreateBrushIndirect:
			{
				int oi;
				oi=br.ReadInt32();
				objectTable.Add(oi,ReadBrush(br));
				break;
			}
			case EmfPlusRecordType.EmfCreatePen:
			{
				int op;
				op=br.ReadInt32();
				objectTable.Add(op,ReadPen(br));
				break;
			}
			case EmfPlusRecordType.EmfExtCreatePen:
			{
				int os;
				os=br.ReadInt32();
				objectTable.Add(os,ReadPenObject(br));
				break;
			}
			case EmfPlusRecordType.EmfExtCreateFontIndirect:
			{
				int ob;
				ob=br.ReadInt32();
				objectTable.Add(ob,ReadEmfFont(br));
				break;
			}
			// Indices with the high bit set are stock objects. Others are looked up in
			// objectTable, and a missing index gives null, which matches none of the type tests
			// and keeps the current selection. Stock fonts are plain Font objects, not EmfFont, so
			// selecting one leaves ActiveFont unchanged.
			case EmfPlusRecordType.EmfSelectObject:
			{
				int oo;
				oo=br.ReadInt32();
				Object selected;
				if((oo&0x80000000)==0)
				{
					selected=objectTable[oo];
				}
				else
				{
					selected=GetStockObject(oo);
				}
				if(selected is EmfFont){ActiveFont=(EmfFont)selected;}
				if(selected is Brush){ActiveBrush=(Brush)selected;}
				if(selected is Pen){ActivePen=(Pen)selected;}
				break;
			}
			case EmfPlusRecordType.EmfDeleteObject:
			{
				int or;
				or=br.ReadInt32();
				// Hashtable.Remove ignores keys that are absent, so deleting an unknown or stock
				// index has no effect.
				objectTable.Remove(or);
				break;
			}
			case EmfPlusRecordType.EmfCreateMonoBrush:
			case EmfPlusRecordType.EmfCreateDibPatternBrushPt:
			{
				int st;
				st=br.ReadInt32();
				// Monochrome and DIB pattern brushes are stored as plain gray, so selecting them
				// fills with a solid colour.
				objectTable.Add(st,Brushes.Gray);
				break;
			}
			case EmfPlusRecordType.EmfSetTextColor:
			{
				TextBrush=new SolidBrush(ColorTranslator.FromWin32(br.ReadInt32()));
				break;
			}
			case EmfPlusRecordType.EmfSetBkColor:
			{
				BackgroundBrush=new SolidBrush(ColorTranslator.FromWin32(br.ReadInt32()));
				break;
			}
			case EmfPlusRecordType.EmfSetTextAlign:
			{
				TextAlignment=br.ReadInt32();
				break;
			}
			case EmfPlusRecordType.EmfMoveToEx:
				// Only the current point changes here. Subclasses observe the move through
				// OnPositionUpdated.
				LastPoint=ReadPoint(br);
				OnPositionUpdated(LastPoint);
				break;
			case EmfPlusRecordType.EmfLineTo:
				PointF lineEnd=ReadPoint(br);
				DrawLine(LastPoint,lineEnd);
				// The end point becomes the new current point, so a chain of LineTo records draws
				// connected segments.
				LastPoint=lineEnd;
				break;
			case EmfPlusRecordType.EmfRectangle:
				RectangleF rectangleBounds=ReadRectangle(br);
				DrawRectangle(rectangleBounds);
				break;
			case EmfPlusRecordType.EmfEllipse:
				RectangleF ellipseBounds=ReadRectangle(br);
				DrawEllipse(ellipseBounds);
				break;
			case EmfPlusRecordType.EmfRoundRect:
				RectangleF cpr=ReadRectangle(br);
				SizeF s2=ReadSize(br);
				// The record stores full corner ellipse sizes, and these are halved before
				// FillPie. A corner of 20 by 10 becomes 10 by 5.
				s2.Width/=2;
				s2.Height/=2;
				FillPie(cpr,s2);
				break;
			case EmfPlusRecordType.EmfPie:
				// Pie passes fill and close, chord passes close only, and the arc records pass
				// neither.
				ReadArc(br,true,true);
				break;
			case EmfPlusRecordType.EmfChord:
				ReadArc(br,false,true);
				break;
			case EmfPlusRecordType.EmfRoundArc:
			case EmfPlusRecordType.EmfArcTo:
				ReadArc(br,false,false);
				break;
			case EmfPlusRecordType.EmfSetArcDirection:
				SmoothingEnabled=br.ReadInt32()==2;
				break;
			case EmfPlusRecordType.EmfBeginPath:
			case EmfPlusRecordType.EmfEndPath:
			case EmfPlusRecordType.EmfCloseFigure:
			case EmfPlusRecordType.EmfFillPath:
			case EmfPlusRecordType.EmfStrokeAndFillPath:
			case EmfPlusRecordType.EmfStrokePath:
			case EmfPlusRecordType.EmfSelectClipPath:
			case EmfPlusRecordType.EmfAbortPath:
				// Path records are handed to the subclass as they come, with no data read here.
				HandleUnsupportedRecord(recordType);
				break;
			case EmfPlusRecordType.EmfPolygon:
				ReadPolyline(br,false,true,false);
				break;
			case EmfPlusRecordType.EmfPolyline:
				ReadPolyline(br,false,false,false);
				break;
			case EmfPlusRecordType.EmfPolyLineTo:
				ReadPolyline(br,false,false,true);
				break;
			case EmfPlusRecordType.EmfPolygon16:
				ReadPolyline(br,true,true,false);
				break;
			case EmfPlusRecordType.EmfPolyline16:
				ReadPolyline(br,true,false,false);
				break;
			case EmfPlusRecordType.EmfPolylineTo16:
				ReadPolyline(br,true,false,true);
				break;
			case EmfPlusRecordType.EmfPolyPolygon:
				ReadPolyPolyline(br,false,true);
				break;
			case EmfPlusRecordType.EmfPolyPolyline:
				ReadPolyPolyline(br,false,false);
				break;
			case EmfPlusRecordType.EmfPolyPolygon16:
				ReadPolyPolyline(br,true,true);
				break;
			case EmfPlusRecordType.EmfPolyPolyline16:
				ReadPolyPolyline(br,true,false);
				break;
			case EmfPlusRecordType.EmfPolyBezier:
				ReadPolyBezier(br,false,false);
				break;
			case EmfPlusRecordType.EmfPolyBezierTo:
				ReadPolyBezier(br,false,true);
				break;
			case EmfPlusRecordType.EmfPolyBezier16:
				ReadPolyBezier(br,true,false);
				break;
			case EmfPlusRecordType.EmfPolyBezierTo16:
				ReadPolyBezier(br,true,true);
				break;
			case EmfPlusRecordType.EmfSetPolyFillMode:
				FillMode mode;
				// The value 1 selects Alternate, and any other value selects Winding.
				if(br.ReadInt32()==1)mode=FillMode.Alternate;
				else mode=FillMode.Winding;
				SetFillMode(mode);
				break;
			case EmfPlusRecordType.EmfFillRgn:
				ReadFillRegion(br);
				break;
			case EmfPlusRecordType.EmfSaveDC:
			case EmfPlusRecordType.EmfRestoreDC:
				HandleSaveRestore(recordType,br);
				break;
			case EmfPlusRecordType.EmfSetWorldTransform:
			case EmfPlusRecordType.EmfModifyWorldTransform:
				HandleWorldTransform(recordType,br);
				break;
			case EmfPlusRecordType.EmfSetWindowExtEx:
			case EmfPlusRecordType.EmfSetWindowOrgEx:
			case EmfPlusRecordType.EmfSetViewportExtEx:
			case EmfPlusRecordType.EmfSetViewportOrgEx:
			case EmfPlusRecordType.EmfScaleViewportExtEx:
			case EmfPlusRecordType.EmfScaleWindowExtEx:
				HandleViewportWindow(recordType,br);
				break;
			case EmfPlusRecordType.EmfSetMapMode:
				HandleMapMode(br);
				break;
			}
			// Updating this only after dispatch lets the next record see what came before it.
			CurrentRecordType=recordType;
			return true;
		}

		/// <summary>
		/// Lengths under 20 and any other signature are ignored. Otherwise the record holds a
		/// rectangle and a UTF-16 character count, so a count of 5 reads 10 bytes. FitsInStream
		/// rejects counts that would run past the data.
		/// </summary>
		void ReadComment(BinaryReader reader)
		{
			int stlen=reader.ReadInt32();
			if(stlen<20)return;
			UInt32 signature=reader.ReadUInt32();
			if(signature!=0x88880001)return;
			RectangleF rect=ReadRectangle(reader);
			int count=reader.ReadInt32();
			if(!FitsInStream(reader,count,2))return;
			byte[] bf=reader.ReadBytes(2*count);
			String s=System.Text.Encoding.Unicode.GetString(bf);
			DrawString(rect,s);
		}
		/// <summary>
		/// Reads the scaled bounds, skips the graphics mode and two scale floats, then reads the
		/// reference point, character count, string offset, options, clip rectangle and spacing
		/// offset, in the record's order.
		/// </summary>
		void ReadTextOut(BinaryReader reader,bool unicode)
		{
			RectangleF bounds=ReadScaledRectangle(reader);
			reader.ReadInt32();
			reader.ReadSingle();
			reader.ReadSingle();
			PointF origin=ReadPoint(reader);
			int len=reader.ReadInt32();
			// Rejects negative counts and counts longer than the whole record before any array is
			// sized from them.
			if(len<0 || len>reader.BaseStream.Length)return;
			int offString=reader.ReadInt32();
			int flag=reader.ReadInt32();
			RectangleF clipRect=ReadRectangle(reader);
			int offDx=reader.ReadInt32();
			if((TextAlignment&1)==1){origin=LastPoint;}
			int[] dx=null;
			// The stored offsets count from a record start 8 bytes before the copied data, hence
			// the minus 8. With offDx 76 and len 3, reading starts at 68 and needs 80 bytes. If
			// that does not fit, dx stays null.
			if(offDx>8 && (long)offDx-8+4L*len<=reader.BaseStream.Length)
			{
				dx=new int[unchecked((uint)len)];
				reader.BaseStream.Position=offDx-8;
				for(int k=0;k<len;k++)
				{
					dx[k]=reader.ReadInt32();
				}
			}
			// Option bit 2 fills the clip rectangle with the background colour by swapping
			// ActiveBrush around FillRectangle. This runs even when there are no characters.
			if((flag&2)!=0)
			{
				Brush tb;
				tb=ActiveBrush;
				ActiveBrush=BackgroundBrush;
				FillRectangle(clipRect);
				ActiveBrush=tb;
			}
			if(len==0)return;
			// Without option bit 4, text is clipped only when forced or directly after an
			// intersect-clip record. Options of 0 take the bounds, a previous intersect overrides
			// with ClipBounds, and bit 4 is then set for the subclass. With bit 4 already set, a
			// clip rectangle inside the bounds is widened to the bounds.
			if((flag&4)!=4)
			{
				if(forceClipMode||CurrentRecordType==EmfPlusRecordType.EmfIntersectClipRect)
				{
					if(flag==0)clipRect=bounds;
					if(CurrentRecordType==EmfPlusRecordType.EmfIntersectClipRect)
					clipRect=ClipBounds;
					flag|=4;
				}
			}
			else
			{
				if(bounds.Contains(clipRect))clipRect=bounds;
			}
			// Jumps to the string after any dx read. A wide string takes two bytes per character,
			// and an ANSI string one byte decoded with Encoding.Default.
			reader.BaseStream.Position=offString-8;
			String s=String.Empty;
			if(unicode)
			{
				byte[] bf=reader.ReadBytes(2*len);
				s=System.Text.Encoding.Unicode.GetString(bf);
			}
			else
			{
				byte[] bf=reader.ReadBytes(len);
				s=System.Text.Encoding.Default.GetString(bf);
			}
			// Whitespace-only text is skipped, and text is drawn only once a font has been
			// selected.
			if(s.Trim().Length==0)return;
			if(ActiveFont!=null)DrawTextRun(origin,bounds,clipRect,s,flag,dx);
		}
		void ReadArc(BinaryReader reader,bool fill,bool close)
		{
			RectangleF rect=ReadRectangle(reader);
			PointF pt0=ReadPoint(reader);
			PointF pt1=ReadPoint(reader);
			DrawArc(rect,pt0,pt1,fill,close);
		}
		/// <summary>
		/// Dividing the remaining bytes avoids overflow in count times itemSize. With 60 bytes
		/// left, 10 items of 8 bytes fail because 60/8 is 7.
		/// </summary>
		private static bool FitsInStream(BinaryReader reader,long count,int itemSize)
		{
			return count>=0 && count<=(reader.BaseStream.Length-reader.BaseStream.Position)/itemSize;
		}
		/// <summary>
		/// The bounds rectangle is read only to move past it. The 16-bit form takes 4 bytes per
		/// point, and the 32-bit form takes 8.
		/// </summary>
		void ReadPolyline(BinaryReader reader,bool compact,bool closed,bool fromCurrent)
		{
			RectangleF rect=ReadRectangle(reader);
			int cntr=reader.ReadInt32();
			if(!FitsInStream(reader,cntr,compact?4:8))return;
			// For the "to" variants, LastPoint is put at the front. A record with 3 points then
			// gives an array of 4, and the last point read becomes the new current point.
			if(fromCurrent)cntr++;
			PointF[] pfa=new PointF[unchecked((uint)cntr)];
			int loop=0;
			if(fromCurrent)
			{
				pfa[loop++]=LastPoint;
			}
			for(int i=loop;i<cntr;i++)
			{
				pfa[i]=compact?ReadPointInt16(reader):ReadPoint(reader);
			}
			DrawCurve(pfa,closed);
			if(fromCurrent)
			{
				LastPoint=pfa[cntr-1];
			}
		}
		/// <summary>
		/// The total point count stored in the record is read but not used. The sum of the
		/// per-polygon counts is checked against the remaining bytes instead.
		/// </summary>
		void ReadPolyPolyline(BinaryReader reader,bool compact,bool closed)
		{
			RectangleF rect=ReadRectangle(reader);
			int polyCount=reader.ReadInt32();
			int totalPoints=reader.ReadInt32();
			if(!FitsInStream(reader,polyCount,4))return;
			int[] pointCounts=new int[polyCount];
			long pointSum=0;
			for(int i=0;i<polyCount;i++)
			{
				pointCounts[i]=reader.ReadInt32();
				// Any negative per-polygon count stops the record before arrays are sized from it.
				if(pointCounts[i]<0)return;
				pointSum+=pointCounts[i];
			}
			if(!FitsInStream(reader,pointSum,compact?4:8))return;
			PointF[][] pfa=new PointF[unchecked((uint)polyCount)][];
			for(int i=0;i<polyCount;i++)
			{
				int pointCount=pointCounts[i];
				pfa[i]=new PointF[unchecked((uint)pointCount)];
			}
			for(int i=0;i<polyCount;i++)
			{
				for(int j=0;j<pfa[i].Length;j++)
				{
					pfa[i][j]=compact?ReadPointInt16(reader):ReadPoint(reader);
				}
			}
			DrawPaths(pfa,closed);
		}
		/// <summary>
		/// Builds the point list like ReadPolyline, including the leading current point for the
		/// "to" variants, and hands it to DrawPolygon.
		/// </summary>
		void ReadPolyBezier(BinaryReader reader,bool compact,bool fromCurrent)
		{
			RectangleF rect=ReadRectangle(reader);
			int cntr=reader.ReadInt32();
			if(!FitsInStream(reader,cntr,compact?4:8))return;
			if(fromCurrent)cntr++;
			PointF[] pfa=new PointF[unchecked((uint)cntr)];
			int loop=0;
			if(fromCurrent)
			{
				pfa[loop++]=LastPoint;
			}
			for(int i=loop;i<pfa.Length;i++)
			{
				pfa[i]=compact?ReadPointInt16(reader):ReadPoint(reader);
			}
			DrawPolygon(pfa);
			if(fromCurrent)
			{
				LastPoint=pfa[pfa.Length-1];
			}
		}
		/// <summary>
		/// The region is approximated by its scaled bounding rectangle. It is filled only when the
		/// brush found, in the table or the stock set, is a SolidBrush, and ActiveBrush is restored
		/// afterwards.
		/// </summary>
		void ReadFillRegion(BinaryReader reader)
		{
			RectangleF bounds=ReadScaledRectangle(reader);
			int fades=reader.ReadInt32();
			int brid=reader.ReadInt32();
			Object o;
			if((brid&0x80000000)==0)
			{
				o=objectTable[brid];
			}
			else
			{
				o=GetStockObject(brid);
			}
			Brush brd=(Brush)o;
			if(o!=null && o is SolidBrush)
			{
				Brush bakid=ActiveBrush;
				ActiveBrush=brd;
				FillRectangle(bounds);
				ActiveBrush=bakid;
			}
		}
		/// <summary>
		/// Scales raw device units straight to points without LPtoDP or the world matrix. At 96 dpi
		/// with factors of 1, a left edge of 96 becomes 72.
		/// </summary>
		internal RectangleF ReadScaledRectangle(BinaryReader reader)
		{
			float x=reader.ReadInt32()*72.0f/DeviceResolution.X*XFactor;
			float y=reader.ReadInt32()*72.0f/DeviceResolution.Y*YFactor;
			float xe=reader.ReadInt32()*72.0f/DeviceResolution.X*XFactor;
			float ye=reader.ReadInt32()*72.0f/DeviceResolution.Y*YFactor;
			return new RectangleF(x,y,xe-x,ye-y);
		}
		/// <summary>
		/// Both corners go through TransformPoint, so a flipped mapping can give a negative width
		/// or height.
		/// </summary>
		internal RectangleF ReadRectangle(BinaryReader reader)
		{
			PointF pt0=ReadPoint(reader);
			PointF pt1=ReadPoint(reader);
			return new RectangleF(pt0.X,pt0.Y,pt1.X-pt0.X,pt1.Y-pt0.Y);
		}
		internal PointF ReadPoint(BinaryReader reader)
		{
			Point ptt=Point.Empty;
			ptt.X=reader.ReadInt32();
			ptt.Y=reader.ReadInt32();
			return TransformPoint(ptt);
		}
		internal PointF ReadPointInt16(BinaryReader reader)
		{
			Point ptt=Point.Empty;
			ptt.X=(int)reader.ReadInt16();
			ptt.Y=(int)reader.ReadInt16();
			return TransformPoint(ptt);
		}
		/// <summary>
		/// Subtracts the transformed origin so translation cancels out, leaving only scale. If
		/// origin 0 maps to 10 and 40 maps to 40, the size is 30.
		/// </summary>
		internal SizeF ReadSize(BinaryReader reader)
		{
			PointF p0=TransformPoint(new PointF(0,0));
			PointF pt1=ReadPoint(reader);
			return new SizeF(pt1.X-p0.X,pt1.Y-p0.Y);
		}
		/// <summary>
		/// Brush style 1 yields a transparent brush. The hatch value is read but not used.
		/// </summary>
		Brush ReadBrush(BinaryReader reader)
		{
			int dt=reader.ReadInt32();
			int colr=reader.ReadInt32();
			int dt2=reader.ReadInt32();
			Color c=dt==1?Color.Transparent:ColorTranslator.FromWin32(colr);
			return new SolidBrush(c);
		}
		Pen ReadPen(BinaryReader reader)
		{
			int style=reader.ReadInt32();
			// The stored width is a point-shaped pair, and only its transformed X extent becomes
			// the pen width.
			SizeF sz=ReadSize(reader);
			int color=reader.ReadInt32();
			return CreatePen(color,sz.Width,style);
		}
		/// <summary>
		/// Skips four offset and size fields, reads style and width, skips the brush style, reads
		/// the colour, then skips the hatch and entry count. The style is masked to its low four
		/// bits.
		/// </summary>
		protected Pen ReadPenObject(BinaryReader reader)
		{
			reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadInt32();
			int penStyle=reader.ReadInt32();
			int penWidth=reader.ReadInt32();
			reader.ReadInt32();
			int col=reader.ReadInt32();
			reader.ReadInt32();
			reader.ReadInt32();
			return CreatePen(col,TransformLength(penWidth),penStyle&ModeFifteen);
		}
		/// <summary>
		/// Style 5 gives a transparent colour, styles 1 to 4 pick a dash pattern, and anything else
		/// stays solid. The transparency test masks to four bits, but the dash switch compares the
		/// whole value.
		/// </summary>
		protected Pen CreatePen(int ColorID,float width,int PenDataFlag)
		{
			Color c;
			if((PenDataFlag&15)==5)c=Color.Transparent;
			else c=ColorTranslator.FromWin32(ColorID);
			Pen g=new Pen(c,width);
			switch(PenDataFlag)
			{
			case 1:
				g.DashStyle=DashStyle.Dash;
				break;
			case 2:
				g.DashStyle=DashStyle.Dot;
				break;
			case 3:
				g.DashStyle=DashStyle.DashDot;
				break;
			case 4:
				g.DashStyle=DashStyle.DashDotDot;
				break;
			}
			return g;
		}
		protected EmfFont ReadEmfFont(BinaryReader reader)
		{
			return new EmfFont(this,reader);
		}
		/// <summary>
		/// Six floats in the order TransformPoint expects: x uses entries 0, 2 and 4, and y uses 1,
		/// 3 and 5.
		/// </summary>
		protected Single[] ReadMatrix(BinaryReader reader)
		{
			Single[] rgflt=new Single[6];
			for(int i=0;i<rgflt.Length;i++)
			{
				rgflt[i]=reader.ReadSingle();
			}
			return rgflt;
		}
		/// <summary>
		/// The table is built once and shared. Index 9 has no entry, several font slots share the
		/// same two Font objects, and a value without the high bit yields null. For example,
		/// 0x80000004 masks to 4, the black brush.
		/// </summary>
		Object GetStockObject(int index)
		{
			if(stockObjects==null)
			{
				Font fnt=new Font(FontFamily.GenericMonospace,12f);
				Font fnt2=new Font(FontFamily.GenericSansSerif,12f);
				stockObjects=new Hashtable();
				stockObjects.Add(0,Brushes.White);
				stockObjects.Add(1,Brushes.LightGray);
				stockObjects.Add(2,Brushes.Gray);
				stockObjects.Add(3,Brushes.DarkGray);
				stockObjects.Add(4,Brushes.Black);
				stockObjects.Add(5,Brushes.Transparent);
				stockObjects.Add(6,Pens.White);
				stockObjects.Add(7,Pens.Black);
				stockObjects.Add(8,Pens.Transparent);
				stockObjects.Add(10,fnt);
				stockObjects.Add(11,fnt);
				stockObjects.Add(12,fnt2);
				stockObjects.Add(13,fnt2);
				stockObjects.Add(14,fnt2);
				stockObjects.Add(15,fnt2);
				stockObjects.Add(16,fnt);
				stockObjects.Add(17,fnt2);
				stockObjects.Add(18,Brushes.White);
				stockObjects.Add(19,Pens.White);
			}
			if((index&0x80000000)!=0)
			{
				index&=Int32.MaxValue;
				return stockObjects[index];
			}
			return null;
		}

		internal IntPtr DeviceHandle{get{return deviceHandle;}}

		/// <summary>
		/// Text state is written into the native context before SaveDC so that RestoreDC can bring
		/// it back. The clip stack is popped once per restore whatever level the record asks for,
		/// and an empty stack clears clipping.
		/// </summary>
		void HandleSaveRestore(EmfPlusRecordType recordType,BinaryReader reader)
		{
			IntPtr s=deviceHandle;
			switch(recordType)
			{
			case EmfPlusRecordType.EmfSaveDC:
				SetTextAlign(s,TextAlignment);
				SetTextColor(s,ColorTranslator.ToWin32(TextBrush.Color));
				SetBkColor(s,ColorTranslator.ToWin32(BackgroundBrush.Color));
				SaveDC(s);
				if(clipStack==null)clipStack=new Stack();
				clipStack.Push(ClipBounds);
				break;
			case EmfPlusRecordType.EmfRestoreDC:
				RestoreDC(s,reader.ReadInt32());
				TextAlignment=GetTextAlign(s);
				TextBrush=new SolidBrush(ColorTranslator.FromWin32(GetTextColor(s)));
				BackgroundBrush=new SolidBrush(ColorTranslator.FromWin32(GetBkColor(s)));
				if(clipStack!=null && clipStack.Count>0)ClipBounds=(RectangleF)clipStack.Pop();
				else ClipBounds=RectangleF.Empty;
				worldTransform=null;
				break;
			}
		}
		void HandleWorldTransform(EmfPlusRecordType recordType,BinaryReader reader)
		{
			IntPtr s=deviceHandle;
			Single[] matrix=ReadMatrix(reader);
			switch(recordType)
			{
			case EmfPlusRecordType.EmfSetWorldTransform:
				SetWorldTransform(s,matrix);
				break;
			case EmfPlusRecordType.EmfModifyWorldTransform:
				ModifyWorldTransform(s,matrix,reader.ReadInt32());
				break;
			}
			// In graphics mode 2 the device context applies the world transform during LPtoDP, so
			// the matrix is kept for TransformPoint only when another mode is active. A modify
			// record stores only its own matrix, not the combined one.
			if(GetGraphicsMode(deviceHandle)!=2)worldTransform=matrix;
		}
		/// <summary>
		/// Each record is forwarded to the native context with its integers unchanged, so later
		/// LPtoDP calls reflect the new window or viewport.
		/// </summary>
		void HandleViewportWindow(EmfPlusRecordType recordType,BinaryReader reader)
		{
			IntPtr s=deviceHandle;
			int xNum,xDenom,yNum,yDenom,cx,cy,x,y;
			switch(recordType)
			{
			case EmfPlusRecordType.EmfScaleViewportExtEx://scale
			case EmfPlusRecordType.EmfScaleWindowExtEx:
				xNum=reader.ReadInt32();
				xDenom=reader.ReadInt32();
				yNum=reader.ReadInt32();
				yDenom=reader.ReadInt32();
				if(recordType==EmfPlusRecordType.EmfScaleViewportExtEx)ScaleViewportExtEx(s,xNum,xDenom,yNum,yDenom,IntPtr.Zero);
				else ScaleWindowExtEx(s,xNum,xDenom,yNum,yDenom,IntPtr.Zero);
				break;
			case EmfPlusRecordType.EmfSetWindowExtEx:
			case EmfPlusRecordType.EmfSetViewportExtEx:
				cx=reader.ReadInt32();
				cy=reader.ReadInt32();
				if(recordType==EmfPlusRecordType.EmfSetViewportExtEx)SetViewportExtEx(s,cx,cy,IntPtr.Zero);
				else SetWindowExtEx(s,cx,cy,IntPtr.Zero);
				break;
			case EmfPlusRecordType.EmfSetWindowOrgEx://move
			case EmfPlusRecordType.EmfSetViewportOrgEx:
				x=reader.ReadInt32();
				y=reader.ReadInt32();
				if(recordType==EmfPlusRecordType.EmfSetViewportOrgEx)SetViewportOrgEx(s,x,y,IntPtr.Zero);
				else SetWindowOrgEx(s,x,y,IntPtr.Zero);
				break;
			}
		}
		void HandleMapMode(BinaryReader reader)
		{
			SetMapMode(deviceHandle,reader.ReadInt32());
		}

		/// <summary>
		/// Truncates to whole logical units first, so 2.7 becomes 2. It then maps to device units,
		/// applies any stored matrix and converts to points. At 96 dpi with factors of 1, device
		/// point (192, 96) becomes (144, 72).
		/// </summary>
		internal PointF TransformPoint(PointF point)
		{
			Point p=Point.Truncate(point);
			LPtoDP(deviceHandle,ref p,1);
			point.X=p.X;
			point.Y=p.Y;
			if(worldTransform!=null)
			{
				float wx=point.X;
				point.X=wx*worldTransform[0]+point.Y*worldTransform[2]+worldTransform[4];
				point.Y=wx*worldTransform[1]+point.Y*worldTransform[3]+worldTransform[5];
			}
			point.X=point.X*72/DeviceResolution.X*XFactor;
			point.Y=point.Y*72/DeviceResolution.Y*YFactor;
			return point;
		}
		/// <summary>
		/// Measures both extents from the transformed origin and drops their sign, so flipped axes
		/// still give positive sizes.
		/// </summary>
		internal SizeF TransformSize(SizeF size)
		{
			PointF o=TransformPoint(new PointF(0,0));
			PointF n=TransformPoint(new PointF(size.Width,size.Height));
			return new SizeF(Math.Abs(n.X-o.X),Math.Abs(n.Y-o.Y));
		}
		/// <summary>
		/// Only the vertical extent is used, so with different X and Y scales the length follows
		/// the Y scale.
		/// </summary>
		internal float TransformLength(float length)
		{
			PointF o=TransformPoint(PointF.Empty);
			return (float)Math.Abs(TransformPoint(new PointF(length,length)).Y-o.Y);
		}

		#region EmfFont
		/// <summary>
		/// Wraps a resolved Font together with a rotation angle in whole degrees taken from the
		/// LOGFONT escapement.
		/// </summary>
		internal class EmfFont
		{
			Font font;
			float angle;
			internal float Angle { get { return angle; } }
			/// <summary>
			/// Shared across instances: the name resolved the first time a "System" face is met,
			/// reused for later ones.
			/// </summary>
			static string lastSystemFaceName;
			internal EmfFont(MetafileRenderer mf, BinaryReader br)
			{
				LogFont lf=new LogFont();

				// Fields are read in LOGFONT order. The face name is 32 UTF-16 characters (64
				// bytes), and any trailing nulls are kept in the string.
				lf.Height=br.ReadInt32();
				lf.Width=br.ReadInt32();
				lf.Escapement=br.ReadInt32();
				lf.Orientation=br.ReadInt32();
				lf.Weight=br.ReadInt32();
				lf.Italic=br.ReadByte();
				lf.Underline=br.ReadByte();
				lf.StrikeOut=br.ReadByte();
				lf.CharSet=br.ReadByte();
				lf.OutPrecision=br.ReadByte();
				lf.ClipPrecision=br.ReadByte();
				lf.Quality=br.ReadByte();
				lf.PitchAndFamily=br.ReadByte();
				byte[] bf=br.ReadBytes(32*2);
				lf.FaceName=System.Text.Encoding.Unicode.GetString(bf,0,bf.Length);

				if(mf.pendingFont!=null)
				{
					font=mf.pendingFont;
					mf.pendingFont=null;
				}
				else
				{
					// Any exception while resolving is swallowed and leaves font null, so the
					// manual fallback below builds one.
					try
					{
						using(Font f=Font.FromLogFont(lf,mf.deviceHandle))
						{
							bool retry=lf.FaceName=="System";
							if(retry)
							{
								if(lastSystemFaceName!=null)lf.FaceName=lastSystemFaceName;
							}
							// The size of the resolved font is run through the current mapping so
							// that it is in points like the coordinates.
							float fsize=mf.TransformLength(f.Size);
							font=new Font(lf.FaceName.TrimEnd(new char[]{'\0',' '}),
								fsize,f.Style,f.Unit ,f.GdiCharSet,f.GdiVerticalFont);
							if(retry && font!=null)
							{
								lastSystemFaceName=font.Name;
							}
						}
					}
					catch
					{
					}
				}
				if(font==null)
				{
					// The fallback size is the absolute LOGFONT height mapped to points, with a
					// floor of 0.5. A weight of 700 or more adds bold.
					float emHeight=mf.TransformLength(Math.Abs(lf.Height));
					if(emHeight<=0.5f)emHeight=0.5f;
					FontStyle style=FontStyle.Regular;
					if(lf.Weight>=700)style|=FontStyle.Bold;
					if(lf.Italic!=0)style|=FontStyle.Italic;
					if(lf.Underline!=0)style|=FontStyle.Underline;
					if(lf.StrikeOut!=0)style|=FontStyle.Strikeout;
					font=new Font(lf.FaceName,emHeight,style);
				}
				// Probes the mapping with a point 100 units down. If y decreases, the axis is
				// flipped and the escapement sign is reversed.
				if(lf.Escapement!=0)
				{
					PointF origin=mf.TransformPoint(PointF.Empty);
					PointF probe=mf.TransformPoint(new PointF(0,100));
					if(probe.Y<origin.Y)lf.Escapement=-lf.Escapement;
				}
				// The escapement is in tenths of a degree and is divided as an integer, so 455
				// gives 45.
				angle=lf.Escapement/10;
			}
			internal Font Font
			{
				get
				{
					return font;
				}
			}
			internal float EmSize
			{
				get {return angle;}
			}
			/// <summary>
			/// Lets an EmfFont be passed wherever a Font is expected by handing over the wrapped
			/// font.
			/// </summary>
			public static implicit operator Font(EmfFont mf)
			{
				return mf.Font;
			}
		}
		#endregion

		#region LogFont
		/// <summary>
		/// Sequential layout with inline fields so Font.FromLogFont can marshal this class as a
		/// native LOGFONT.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal class LogFont
		{
			internal const int FaceNameCapacity=32;
			internal int Height;
			internal int Width;
			internal int Escapement;
			internal int Orientation;
			internal int Weight;
			internal	Byte Italic;
			internal Byte Underline;
			internal Byte StrikeOut;
			internal Byte CharSet;
			internal Byte OutPrecision;
			internal Byte ClipPrecision;
			internal Byte Quality;
			internal Byte PitchAndFamily;
			/// <summary>
			/// FaceName is marshalled as an inline fixed-size character array.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=FaceNameCapacity)]
			internal String FaceName;
		}
		#endregion
	}
}

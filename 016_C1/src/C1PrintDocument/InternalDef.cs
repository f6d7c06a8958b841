/*
 * Translates a document element's style and alignment settings into properties of layout drawels.
 * Alignment-in-parent values are first resolved against the element's own alignment through
 * AlignEnumConverter. They are then written as named relative X or Y positions. Border and
 * background values are read from the element's protected style and set on the drawel. The layer
 * helpers either assign or shift the Layer of a drawel and of every Drawel beneath it in its tree,
 * and GetLayerOffset supplies a shift for each page layer.
 */
using System;
using System.Drawing;
using C1.Util;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.Util;
using RefSource = C1.C1PrintDocument.DocEngine.Src.Names.RefSource;
using RefDim = C1.C1PrintDocument.DocEngine.Src.Names.RefDim;
using LengthUnit = C1.C1PrintDocument.Util.LengthUnit;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Maps alignment-in-parent values onto plain alignment values; callers handle the Default value
	/// first, because it has no mapping here.
	/// </summary>
	internal class AlignEnumConverter
	{
		/// <summary>
		/// ApplyParentHorzAlignment calls this only when the value is not Default, so from there
		/// the throwing branch is never reached.
		/// </summary>
		public static AlignHorzEnum ToHorzAlign(AlignInParentHorzEnum val)
		{
			switch(val)
			{
				case AlignInParentHorzEnum.Left:
					return AlignHorzEnum.Left;
				case AlignInParentHorzEnum.Right:
					return AlignHorzEnum.Right;
				case AlignInParentHorzEnum.Center:
					return AlignHorzEnum.Center;
				case AlignInParentHorzEnum.Justify:
					return AlignHorzEnum.Justify;
				default:
					// Default (the element's own alignment) and any unlisted value end up here and throw.
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// ApplyParentVertAlignment calls this only for values other than Default, so from that
		/// path only Top, Bottom, Center and Justify arrive.
		/// </summary>
		public static AlignVertEnum ToVertAlign(AlignInParentVertEnum val)
		{
			switch(val)
			{
				case AlignInParentVertEnum.Top:
					return AlignVertEnum.Top;
				case AlignInParentVertEnum.Bottom:
					return AlignVertEnum.Bottom;
				case AlignInParentVertEnum.Center:
					return AlignVertEnum.Center;
				case AlignInParentVertEnum.Justify:
					return AlignVertEnum.Justify;
				default:
					// Default (the element's own alignment) and any unlisted value end up here and throw.
					throw new ArgumentException();
			}
		}
	}

	internal class DrawelLayout
	{
		/// <summary>
		/// Background sits 1000 below Main and Overlay 1000 above, and unlisted layers get 0 like
		/// Main. Passed to AddLayerOffset, a Background element whose drawels have Layer 5 ends up
		/// with Layer -995.
		/// </summary>
		public static int GetLayerOffset(DocumentPageLayerEnum layer)
		{
			switch(layer)
			{
				case DocumentPageLayerEnum.Main:
					return 0;
				case DocumentPageLayerEnum.Background:
					return -1000;
				case DocumentPageLayerEnum.Overlay:
					return +1000;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Unlisted values fall back to left, so unlike AlignEnumConverter this never throws.
		/// </summary>
		public static DocEngine.Src.Names.HorzTextAlignment ToHorzTextAlignment(AlignHorzEnum align)
		{
			switch(align)
			{
				case AlignHorzEnum.Left:
					return DocEngine.Src.Names.HorzTextAlignment.left;
				case AlignHorzEnum.Right:
					return DocEngine.Src.Names.HorzTextAlignment.right;
				case AlignHorzEnum.Center:
					return DocEngine.Src.Names.HorzTextAlignment.center;
				case AlignHorzEnum.Justify:
					return DocEngine.Src.Names.HorzTextAlignment.justify;
				default:
					return DocEngine.Src.Names.HorzTextAlignment.left;
			}
		}

		/// <summary>
		/// Unlisted values fall back to top instead of throwing.
		/// </summary>
		public static C1.C1PrintDocument.DocEngine.Src.Names.VertTextAlignment ToVertTextAlignment(AlignVertEnum align)
		{
			switch(align)
			{
				case AlignVertEnum.Top:
					return DocEngine.Src.Names.VertTextAlignment.top;
				case AlignVertEnum.Bottom:
					return DocEngine.Src.Names.VertTextAlignment.bottom;
				case AlignVertEnum.Center:
					return DocEngine.Src.Names.VertTextAlignment.center;
				case AlignVertEnum.Justify:
					return DocEngine.Src.Names.VertTextAlignment.justify;
				default:
					return DocEngine.Src.Names.VertTextAlignment.top;
			}
		}

		/// <summary>
		/// Sets all four position and size values of drawel to a relative length of 100 that
		/// points, by drawelRef's Id, at the matching left, top, width or height of drawelRef.
		/// </summary>
		public static void BindRelativeBounds(DocEngine.Src.DrawelBase drawelRef, DocEngine.Src.DrawelBase drawel)
		{
			drawel.X = new RelativeLength(100, RefSource.id, drawelRef.Id, RefDim.left);
			drawel.Y = new RelativeLength(100, RefSource.id, drawelRef.Id, RefDim.top);
			drawel.Width = new RelativeLength(100, RefSource.id, drawelRef.Id, RefDim.width);
			drawel.Height = new RelativeLength(100, RefSource.id, drawelRef.Id, RefDim.height);
		}

		/// <summary>
		/// Widths and colors are both passed in top, right, bottom, left order, and each point
		/// width is narrowed from double to float.
		/// </summary>
		public static void CopyBorders(DocEngine.Src.Drawel drawel, DocumentElement elem)
		{
			drawel.BorderWidths = new Widths(
				new LengthInUnits((float)elem.StyleProtected.Borders.Top.WidthPt, LengthUnit.Units.Pt),
				new LengthInUnits((float)elem.StyleProtected.Borders.Right.WidthPt, LengthUnit.Units.Pt),
				new LengthInUnits((float)elem.StyleProtected.Borders.Bottom.WidthPt, LengthUnit.Units.Pt),
				new LengthInUnits((float)elem.StyleProtected.Borders.Left.WidthPt, LengthUnit.Units.Pt) );
			drawel.BorderColors = new C1DColors(
				elem.StyleProtected.Borders.Top.Color,
				elem.StyleProtected.Borders.Right.Color,
				elem.StyleProtected.Borders.Bottom.Color,
				elem.StyleProtected.Borders.Left.Color);
		}

		/// <summary>
		/// Changes one side in place on the drawel's existing BorderWidths and BorderColors, so
		/// those objects must already be set, for example by CopyBorders. Any side value other than
		/// the four listed throws.
		/// </summary>
		public static void SetBorderSide(DocEngine.Src.Drawel drawel, LineDef line, SideEnum side)
		{
			LengthInUnits w = new LengthInUnits((float)line.WidthPt, LengthUnit.Units.Pt);
			Color c = line.Color;
			switch(side)
			{
				case SideEnum.Left:
					drawel.BorderWidths.Left = w;
					drawel.BorderColors.Left = c;
					break;
				case SideEnum.Top:
					drawel.BorderWidths.Top = w;
					drawel.BorderColors.Top = c;
					break;
				case SideEnum.Right:
					drawel.BorderWidths.Right = w;
					drawel.BorderColors.Right = c;
					break;
				case SideEnum.Bottom:
					drawel.BorderWidths.Bottom = w;
					drawel.BorderColors.Bottom = c;
					break;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// The back color is always copied. The image and its alignment are copied only when the
		/// style's image is not empty; otherwise whatever image the drawel already holds stays. The
		/// alignment mode is computed from the image, the style's image alignment and the element's
		/// content width and height in millimetres.
		/// </summary>
		public static void CopyBackground(DocEngine.Src.Drawel drawel, DocumentElement elem)
		{
			drawel.BackColor = elem.StyleProtected.BackColor;
			if( ! DocumentElement.IsEmptyBackgroundImage(elem.StyleProtected.BackgroundImage) )
			{
				drawel.BackgroundImage = elem.StyleProtected.BackgroundImage;
				drawel.BackgroundImageAlign = RenderObject.MakeAlignMode(
					elem.StyleProtected.BackgroundImage, 
					elem.StyleProtected.BackgroundImageAlign,
					((IDocumentElement)elem).GetContentWidthMm(),
					((IDocumentElement)elem).GetContentHeightMm()
					);
			}
		}

		public static void ApplyParentHorzAlignment(DocEngine.Src.Drawel drawel, DocEngine.Src.Drawel container, AlignInParentHorzEnum alignHorzInParent, AlignHorzEnum alignHorz)
		{
			// Default means the element's own alignment is used; any other value overrides it.
			AlignHorzEnum align = (alignHorzInParent == AlignInParentHorzEnum.Default ? alignHorz : AlignEnumConverter.ToHorzAlign(alignHorzInParent) );
			ApplyHorzAlignment(drawel, container, align);
		}

		/// <summary>
		/// Only X is set, as a named alignment keyword. Left, Justify and any unlisted value all
		/// give align-left.
		/// </summary>
		public static void ApplyHorzAlignment(DocEngine.Src.Drawel drawel, DocEngine.Src.Drawel container, AlignHorzEnum alignHorz)
		{
			switch(alignHorz)
			{
				case AlignHorzEnum.Center:
					drawel.X = new RelLength("align-hcenter");
					break;
				case AlignHorzEnum.Right:
					drawel.X = new RelLength("align-right");
					break;
				default:
					drawel.X = new RelLength("align-left");
					break;
			}
		}

		public static void ApplyParentVertAlignment(DocEngine.Src.Drawel drawel, DocEngine.Src.Drawel container, AlignInParentVertEnum alignVertInParent, AlignVertEnum alignVert)
		{
			// Default means the element's own alignment is used; any other value overrides it.
			AlignVertEnum align = (alignVertInParent == AlignInParentVertEnum.Default ? alignVert : AlignEnumConverter.ToVertAlign(alignVertInParent) );
			ApplyVertAlignment(drawel, container, align);
		}

		/// <summary>
		/// Only Y is set. Top, Justify and any unlisted value all give align-top.
		/// </summary>
		public static void ApplyVertAlignment(DocEngine.Src.Drawel drawel, DocEngine.Src.Drawel container, AlignVertEnum alignVert)
		{
			switch(alignVert)
			{
				case AlignVertEnum.Center:
					drawel.Y = new RelLength("align-vcenter");
					break;
				case AlignVertEnum.Bottom:
					drawel.Y = new RelLength("align-bottom");
					break;
				default:
					drawel.Y = new RelLength("align-top");
					break;
			}
		}

		/// <summary>
		/// Overwrites Layer on the drawel and on every Drawel below it. Tree nodes that are not
		/// Drawels are left unchanged, but their children are still visited.
		/// </summary>
		public static void SetLayer(DocEngine.Src.Drawel drawel, int layer)
		{
			SetLayerRecurse(drawel, layer);
		}
		static void SetLayerRecurse(C1TreeNode curNode, int layer)
		{
			if(curNode == null) { return;}
			Drawel curDrawel = curNode as Drawel;
			if(curDrawel != null)
			{
				curDrawel.Layer = layer;
			}
			foreach(C1TreeNode child in curNode.Children)
			{
				SetLayerRecurse(child, layer);
			}
		}

		/// <summary>
		/// Adds layerDiff to the Layer of the drawel and of each Drawel below it, so relative order
		/// between them is kept. For example, Layers 2 and 3 with an offset of 1000 become 1002 and
		/// 1003.
		/// </summary>
		public static void AddLayerOffset(DocEngine.Src.Drawel drawel, int layerDiff)
		{
			ModifyLayerOnRecurse(drawel, layerDiff);
		}
		static void ModifyLayerOnRecurse(C1TreeNode curNode, int layerDiff)
		{
			if(curNode == null || layerDiff==0) { return;}
			Drawel curDrawel = curNode as Drawel;
			if(curDrawel != null)
			{
				curDrawel.Layer += layerDiff;
			}
			foreach(C1TreeNode child in curNode.Children)
			{
				ModifyLayerOnRecurse(child, layerDiff);
			}
		}
	}
}

/*
 * Contracts that let layout, text and document code work on render objects and fragments without
 * knowing their concrete classes. IDocumentPart places fragments, runs page actions and looks up
 * resolved pages. The fragment interfaces expose length calculation and split steps, and the
 * resolved-info interfaces carry per-object state flags. Three public interfaces serve outside
 * callers: printable content as an image or a stream, a control scaled by a zoom factor, and a
 * value holder with a change event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
	internal interface IAreaFragment
	{
		void BaseCalcLength(RefDim dim);
		void BaseResolveChildrenLayout(LengthBase width, LengthBase height);
	}

	internal interface IAreaResolvedInfo
	{
		bool IsChildrenProcessing { get; set; }
		bool AutoSizeRequested { get; set; }
		bool AutoHeightResolved { get; set; }
		bool AutoWidthResolved { get; set; }
	}

	public interface IC1Printable
	{
		Image C1PrintableGetImage();
		Stream C1PrintableGetTree();
	}

	internal interface IDocumentPart
	{
		PageAreaBase CurrentColumn { get; }
		ResolvedPage CurrentPage { get; }
		ResolvingStack ResolvingStack { get; set; }
		/// <summary>
		/// The ref parameters let the implementer replace the page area and move the position the
		/// caller passes in. Both out flags must be assigned by every implementation before it
		/// returns.
		/// </summary>
		void GetChildAutoPos(RenderFragment rf, ref PageAreaBase pageArea, ref double x, ref double y, out bool newPageAreaStarted, out bool curPageAreaWidthChanged);
		void AcceptFragment(RenderFragment rf);
		/// <summary>
		/// pageArea and curPageAreaSizeChanged are out parameters, so each implementation assigns
		/// them even when no action applies.
		/// </summary>
		void DoPageActions(PageActions pageActions, PageAreaBase curPageArea, out PageAreaBase pageArea, out bool curPageAreaSizeChanged);
		PageArea GetPagePart(ResolvedPage resolvedPage);
		ResolvedPage GetPageByPageNo(int pageNo);
		ResolvedPage GetPageByPageIndex(int pageIndex);
	}

	internal interface IDocumentTreeNode
	{
		IDocumentTreeNode Parent { get; }
		IDocumentTreeNode Next { get; }
		IDocumentTreeNode Prev { get; }
		IDocumentTreeNode GetChildByName(string childName);
		IDocumentTreeNode GetChildById(int childId);
	}

	internal interface IRenderObjectContainer
	{
		RenderObject RenderObject { get; }
		int RenderObjectCount { get; }
		RenderObject this[int index] { get; }
		int IndexOfRenderObject(RenderObject ro);
		void CheckRenderObjectName(RenderObject ro, string newName);
		IDocumentPart DocumentPart { get; }
	}

	/// <summary>
	/// Shares FirstCharIndex, Length and both split methods with IRichRenderTextFragment but is a
	/// separate interface. A class implementing both can satisfy matching signatures with one
	/// public member.
	/// </summary>
	internal interface IRenderTextFragment
	{
		bool VerticalText { get; }
		int FirstCharIndex { get; set; }
		int Length { get; set; }
		bool IsNewParagraph { get; set; }
		bool IsLinesVertical { get; set; }
		double LeftIndent { get; set; }
		double[] TabPositions { get; set; }
		C1TextBase BuildC1Text(bool drawing);
		void BaseSplitHorzContent(RenderFragment rf, SplitParams p);
		void BaseSplitVertContent(RenderFragment rf, SplitParams p);
	}

	internal interface IRenderTextObject
	{
		bool HasText { get; }
		TabPositionCollection TabPositions { get; }
	}

	internal interface IRichRenderTextFragment
	{
		int FirstCharIndex { get; set; }
		int Length { get; set; }
		void BaseSplitHorzContent(RenderFragment rf, SplitParams p);
		void BaseSplitVertContent(RenderFragment rf, SplitParams p);
		C1RichText CreateC1RichText();
	}

	internal interface IRichRenderTextObject
	{
		bool HasRtf { get; }
	}

	/// <summary>
	/// EditorBrowsable Never hides the type from IntelliSense without changing its accessibility.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IScalableControl
	{
		void SetBounds(int x, int y, int width, int height, double zoomFactor);
		FormsStyleEnum FormsStyle { get; set; }
	}

	internal interface ITextResolvedInfo
	{
		bool IsLinesDirectionResolved { get; set; }
		bool IsTabPositionsResolved { get; set; }
		bool IsTextIndentResolved { get; set; }
	}

	internal interface ITextSplitParams
	{
		bool AllCharsFitted { get; set; }
		bool IsNewParagraph { get; set; }
		int FittedCharCount { get; set; }
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IValueProvider
	{
		/// <summary>
		/// ValueChanged uses the plain EventHandler, so subscribers get no old or new value in the
		/// arguments and must read Value.
		/// </summary>
		object Value { get; set; }
		event EventHandler ValueChanged;
	}
}

#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using C1.Xaml.Document;
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	/// <ignore />
	internal abstract class Direction
	{
		/// <summary>
		/// H and V are singletons paired as each other's Opposite, so code written for one axis can
		/// reach the other through Opposite.
		/// </summary>
		public static readonly HDirection H = new HDirection();
		public static readonly VDirection V = new VDirection();
		
		/// <summary>
		/// Opposite is assigned here rather than in field initializers because each instance must
		/// exist before the other can reference it.
		/// </summary>
		static Direction()
		{
			H.Opposite = V;
			V.Opposite = H;
		}

		/// <summary>
		/// Set only by the static constructor; H.Opposite is V and V.Opposite is H.
		/// </summary>
		public Direction Opposite;

		public abstract void SetSplitAsImage(TextBrick brick, bool value);
		/// <summary>
		/// The content offset flag tells whether a brick shows its content shifted along this axis,
		/// as when text split as an image shows a later part of the same content.
		/// </summary>
		public abstract void SetUseContentOffset(BrickBase brick, bool value);
		public abstract bool GetUseContentOffset(BrickBase brick);
		public abstract BordersSplitMode GetBordersSplitMode(BrickBase brick);
		public abstract double GetSize(BrickBase brick);
		public abstract double GetClientSize(BrickBase brick);
		public abstract double GetNearOffset(BrickBase brick);
		public abstract double GetNearCoord(BrickBase brick);
		public abstract double GetFarOffset(BrickBase brick);
		public abstract double GetFarCoord(BrickBase brick);
		public abstract bool GetIsNearEdge(BrickBase brick);
		public abstract bool GetIsFarEdge(BrickBase brick);
		public abstract void SetIsNearEdge(BrickBase brick, bool value);
		public abstract void SetIsFarEdge(BrickBase brick, bool value);
		public abstract void SetNearCoord(BrickBase brick, double value);
		public abstract void SetSize(BrickBase brick, double value);
		public abstract bool AreIntersect(BrickBase x, BrickBase y);
		public abstract BrickBase Split(BrickBase brick, SplitPositionBase sp);
		public abstract Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp);
		/// <summary>
		/// The split pair is described relative to a split position: the new brick's bounds and the
		/// size left to the original brick.
		/// </summary>
		public abstract double GetThisBrickSize(BrickBase brick, SplitPositionBase sp);
		public abstract void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp);
		public abstract SplitPositionBase FindSplitPosition(BrickBase brick, RequestedSplitPosition rsp,
			SplitContext splitContext);
		public abstract FieldBrickBase SplitContent(FieldBrickBase brick, FieldBrickBase.FieldSplitPositionBase sp);
		
		public abstract SplitBehavior GetSplitBehavior(FieldBrickBase fieldBrick);

		public abstract FieldBrickBase.FieldSplitPositionBase FindSplitPositionContent(FieldBrickBase fieldBrick,
			double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext);

		public abstract SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick);
		public abstract AnchorEnum GetAnchor(FieldBrickBase brick);
		public abstract double GetMinAnchorOffset(FieldBrickBase brick);
		public abstract double GetMaxAnchorOffset(FieldBrickBase brick);
	}
}

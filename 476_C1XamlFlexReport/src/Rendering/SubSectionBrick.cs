using System;
using System.Collections.Generic;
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
	internal class SubSectionBrick : ContainerBrickBase
	{
		public SubSection SubSection;
		private BrickCollection<FieldBrickBase> _fields;

		private const int c_flgPrintAtPageBottom = 4;


		public SubSectionBrick(SubSection subSection)
		{
			SubSection = subSection;
		}

		public SplitBehavior SplitBehavior;
		public GrowShrinkModeEnum GrowShrinkMode;

		new public class SplitPosition : SplitPositionBase
		{
			public Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> FieldSplitPositions;
			public bool SplitPositionIntersectsWithFields;
		} 

		/// <summary>
		/// Returns null when no cut is possible. splitPosition is measured from the near client
		/// edge, and the result adds nearOffset back, so SplitInt later subtracts it again.
		/// </summary>
		private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir)
		{
			double splitPosition;
			if (!PrepareSplit(rsp, splitContext,
				dir.GetSplitBehavior(this),
				dir.GetBordersSplitMode(this),
				dir.GetSize(this), dir.GetNearOffset(this),
				dir.GetFarOffset(this), out _, out splitPosition))
				return null;
			double nearOffset = dir.GetNearOffset(this);
			double farOffset = dir.GetFarOffset(this);
			BordersSplitMode bsm = dir.GetBordersSplitMode(this);

			//find farest split position
			double delta = 0;
			double i = splitPosition;

			bool posIntFld = false;
			Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> fieldSplitPositions = null;
			if (HasFields)
			{
				bool has = false; //a brick in W position
				fieldSplitPositions = new Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase>();
				has = false;
				fieldSplitPositions.Clear();
				double? minF = splitPosition, maxW = null;
				posIntFld = false;
				// A field wholly before the cut counts as content for the first piece. A field
				// wholly after it is skipped. A field straddling the cut is asked for its own
				// split point.
				foreach (var f in Fields)
				{
					double fnear = dir.GetNearCoord(f);
					double ffar = dir.GetFarCoord(f);

					// i keeps the smallest positive distance from the cut back to a field edge, so
					// minF becomes the nearest edge before it. With a cut at 100 and edges at 30
					// and 70, minF is 70.
					double dd = splitPosition - ffar;
					if (dd > 0 && dd < i) //andmat SplitPosition in F position
					{
						i = dd;
						minF = ffar;
					}
					dd = splitPosition - fnear;
					if (dd > 0 && dd < i) //andmat SplitPosition in F position
					{
						i = dd;
						minF = fnear;
					}

					if (FC.GEQ(splitPosition, ffar)) //in W position
					{
						has = true;
					}
					else if (FC.LEQ(splitPosition, fnear)) //in E position
					{
						continue;
					}
					else
					{
						posIntFld = true;
						RequestedSplitPosition rspf = new RequestedSplitPosition();
						// The field is asked relative to its own near edge. A cut at 100 through a
						// field starting at 80 asks that field to split at 20.
						rspf.Position = splitPosition - fnear;
						rspf.Break = rsp.Break;
						rspf.AfterPosition = rsp.AfterPosition;
						if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
							rspf.AfterPosition -= farOffset;
						var fsp = (FieldBrickBase.FieldSplitPositionBase)dir.FindSplitPosition(f, rspf, splitContext);
						if (fsp != null)
						{
							has = true;
							fieldSplitPositions.Add(f, fsp);
							// maxW is the farthest end of any first fragment produced by a field
							// split.
							maxW = maxW.HasValue ? Math.Max(maxW.Value, fnear + fsp.NewFragmentSize) : fnear + fsp.NewFragmentSize;
						}
						else
						{
							// A straddling field that cannot split pulls the fallback cut back to
							// its near edge, so it moves whole to the next piece.
							minF = minF.HasValue ? Math.Min(minF.Value, fnear) : fnear;
						}
					}
				}

				// No field could be split. Without a forced break, the cut moves back to minF.
				// With a break, the requested position is kept.
				if (fieldSplitPositions.Count == 0 && minF.HasValue)
				{
					// try to split it on upper bound of a brick. it mayb be neccessery for no breaks.
					if (rsp.Break == null)
					{
						// A cut at or before zero would leave an empty first piece.
						if (FC.LEQ(minF.Value, 0)) return null; //can't split minimal
						if (bsm != BordersSplitMode.None && FC.LEQ(minF.Value, farOffset)) return null;
						splitPosition = minF.Value;
					}
					else
					{
						return new SplitPosition
						{
							Position = rsp.Position,
							FieldSplitPositions = fieldSplitPositions,
							SplitPositionIntersectsWithFields = posIntFld
						};
					}
				}
				// Horizontally, the cut is refused unless some field ends before it or is split by
				// it.
				if (dir == Direction.H && !has) //no intersect with fields
					return null;

				//try to extend position after intersected fields.
				if (maxW.HasValue && FC.L(maxW.Value, splitPosition))
				{
					foreach (var f in Fields)
					{
						var farf = dir.GetFarCoord(f);
						if (FC.GEQ(splitPosition, farf) && FC.L(maxW.Value, farf))
						{
							if (rsp.Break != null)
								return null; //can't extend it - no suitible breaks
							maxW = farf;
						}
					}
					splitPosition = maxW.Value;
				}
			}

			if (posIntFld)
			{
				foreach (var fld in Fields)
				{
					var ff = dir.GetFarCoord(fld);
					if (FC.LEQ(splitPosition, ff))
					{
						if (fld.SplitVertBehavior != SplitBehavior.KeepTogether || splitContext.IsKeepTogetherIgnored(fld.RenderObject))
						{
							fld.Y += delta;
						}
					}
				}
			}

			return new SplitPosition
			{
				Position = splitPosition + nearOffset,
				FieldSplitPositions = fieldSplitPositions,
				SplitPositionIntersectsWithFields = posIntFld
			};
		}
		/// <summary>
		/// Gap from a field's near edge to an earlier field's far edge, or from a field's far edge
		/// to the client end.
		/// </summary>
		struct Distance
		{
			public FieldBrickBase Brick;
			public double Value;
		}

		/// <summary>
		/// After a split, Bottom fields are re-pinned to the parent's far client edge and
		/// TopAndBottom fields are stretched to it. With a client size of 200, an offset of 10 and
		/// a size of 30, the near coordinate becomes 160.
		/// </summary>
		void AdjustAnchoredFields(List<FieldBrickBase> fields, Direction dir)
		{
			foreach (var f in fields)
			{
				switch (dir.GetAnchor(f))
				{
					case AnchorEnum.Bottom:
						dir.SetNearCoord(f, dir.GetClientSize(f.Parent) - dir.GetMaxAnchorOffset(f) - dir.GetSize(f));
						break;
					case AnchorEnum.TopAndBottom:
						dir.SetSize(f, dir.GetClientSize(f.Parent) - dir.GetMaxAnchorOffset(f) - dir.GetNearCoord(f));
						break;
				}
			}
		}
		/// <summary>
		/// nb becomes the first piece, up to the cut. This brick keeps the remainder.
		/// </summary>
		BrickBase SplitInt(SplitPositionBase sp, Direction dir)
		{
			SplitPosition csp = (SplitPosition)sp;
			SubSectionBrick nb = new SubSectionBrick(this.SubSection);
			nb.RenderObject = RenderObject;
			nb.RenderFragment = new RenderAreaFragment(nb.RenderObject);
			nb.GrowShrinkMode = GrowShrinkMode;
			nb.SplitBehavior = SplitBehavior;
			nb.PrintAtPageBottom = PrintAtPageBottom;
			nb.ForcePageBreak = ForcePageBreak;
			dir.SetIsNearEdge(nb, dir.GetIsNearEdge(this));
			dir.SetIsFarEdge(nb, dir.GetIsFarEdge(this));
			nb.Bounds = dir.GetNewBrickBounds(this, sp);
			// When fields were cut, the remainder's size is rebuilt later from the recorded gaps.
			if (!csp.SplitPositionIntersectsWithFields)
			{
				dir.SetSize(this, dir.GetThisBrickSize(this, sp));
			}
			//move fields
			if (HasFields)
			{
				List<FieldBrickBase> anchoredFields = new List<FieldBrickBase>();
				Dictionary<FieldBrickBase, List<Distance>> distanceMap = null;
				List<Distance> distances = null;
				// Gaps are recorded before anything moves, so spacing can be restored after split
				// fields change size. In Shrink mode, only fields overlapping in the other axis
				// are kept.
				if (csp.SplitPositionIntersectsWithFields)
				{
					var size = dir.GetClientSize(this);
					distanceMap = new Dictionary<FieldBrickBase, List<Distance>>();
					distances = new List<Distance>();

					for (int i = 0; i < Fields.Count; i++)
					{
						var f1 = Fields[i];
						var distanceList = new List<Distance>();
						distanceMap.Add(f1, distanceList);
						for (int j = 0; j < Fields.Count; j++)
						{
							var f2 = Fields[j];
							if (f1 == f2)
								continue;
							var far2 = dir.GetFarCoord(f2);
							var near1 = dir.GetNearCoord(f1);
							if (FC.G(far2, near1))
								continue;
							if (GrowShrinkMode == GrowShrinkModeEnum.Shrink && !dir.Opposite.AreIntersect(f1, f2))
								continue; //in shrink mode we shouldn't care of nonintersect fields
							distanceList.Add(new Distance
							{
								Brick = f2,
								Value = near1 - far2,
							});
						}

						var far1 = dir.GetFarCoord(f1);
						distances.Add(new Distance
						{
							Brick = f1,
							Value = size - far1
						});
					}
				}

				var sppos = csp.Position - dir.GetNearOffset(this);
				// i advances only when the field stays, because RemoveAt shifts the later items
				// down.
				for (int i = 0; i < _fields.Count; )
				{
					FieldBrickBase f = _fields[i];
					var flr = dir.GetFarCoord(f);
					var fll = dir.GetNearCoord(f);
					// Both the brick list and the fragment tree must move the field to nb.
					if (FC.LEQ(flr, sppos))
					{
						_fields.RemoveAt(i);
						f.RenderFragment.ParentFragment.ChildFragments.Remove(f.RenderFragment);
						nb.Fields.Add(f);
						f.Parent = nb;
						nb.RenderFragment.ChildFragments.Add(f.RenderFragment);
					}
					else if (FC.GEQ(fll, sppos))
					{
						// A field starting at 150 with the cut at 100 moves to 50 in the
						// remainder.
						dir.SetNearCoord(f, fll - sppos);
						i++;
					}
					else
					{
						FieldBrickBase.FieldSplitPositionBase fsp = null;
						if (csp.FieldSplitPositions != null &&
							csp.FieldSplitPositions.TryGetValue(f, out fsp))
						{
							// The first fragment stays in nb at the field's old position. The
							// remainder f starts at 0.
							var fnb = (FieldBrickBase)dir.Split(f, fsp);
							nb.Fields.Add(fnb);
							fnb.Parent = nb;
							nb.RenderFragment.ChildFragments.Add(fnb.RenderFragment);
							dir.SetNearCoord(fnb, fll);
							dir.SetNearCoord(f, 0);
							if (dir.GetAnchor(f) != AnchorEnum.None)
							{
								anchoredFields.Add(f);
								anchoredFields.Add(fnb);
							}
							i++;
						}
						else
						{
							dir.SetNearCoord(f, 0);
							i++;
						}
					}
				}
				if (csp.SplitPositionIntersectsWithFields)
				{
					// Each field is placed past the fields still in this brick, using their
					// original gaps. This keeps the spacing after split fields change size.
					foreach (var f1 in Fields)
					{
						List<Distance> distanceList;
						if (distanceMap.TryGetValue(f1, out distanceList))
						{
							double? maxFar = null;
							foreach (var d in distanceList)
							{
								if (d.Brick.Parent == this)
								{
									var dist = dir.GetFarCoord(d.Brick) + d.Value;
									maxFar = maxFar.HasValue ? Math.Max(maxFar.Value, dist) : dist;
								}
							}
							if (maxFar.HasValue)
								dir.SetNearCoord(f1, maxFar.Value);
						}
					}

					double? size = null;
					foreach (var d in distances)
					{
						if (d.Brick.Parent == this)
						{
							var dist = dir.GetFarCoord(d.Brick) + d.Value;
							size = size.HasValue ? Math.Max(size.Value, dist) : dist;
						}
					}
					// The new size is the farthest field end plus its recorded trailing gap.
					dir.SetSize(this, size.Value);
					AdjustAnchoredFields(anchoredFields, dir);
				}

				// The pieces meet at the cut, so neither keeps an outer edge there.
				dir.SetIsFarEdge(nb, false);
				dir.SetIsNearEdge(this, false);
			}

			return nb;
		}

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			return SplitInt(sp, Direction.V);
		}

		protected override BrickBase HSplitInt(SplitPositionBase sp)
		{
			return SplitInt(sp, Direction.H);
		}

		public override BrickBase CreateSame()
		{
			return new SubSectionBrick(SubSection);
		}

		public override void AssignFrom(BrickBase source)
		{
            base.AssignFrom(source);
            var ssb = source as SubSectionBrick;
			if (ssb != null)
			{
				_fields = ssb._fields == null ? null : ssb._fields.Clone(this);
				SplitBehavior = ssb.SplitBehavior;
				GrowShrinkMode = ssb.GrowShrinkMode;
			}
		}
		#region Fields

		public override void
			VBuildBreaks(BraneLia report, Breaks breaks,
			double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
			if (ForcePageBreak != ForcePageBreakEnum.None)
				breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);
			if (HasFields)
				foreach (var f in Fields)
					f.VBuildBreaks(report, breaks,
						topParentHeight, offset + this.TopOffset + f.Y,
						parentTopBound + TopOffset, parentBottomBound - BottomOffset);
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.V);
		}

		public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.H);
		}

		public bool HasFields
		{
			// Does not create the collection, unlike Fields.
			get { return _fields != null && _fields.Count > 0; }
		}


		public BrickCollection<FieldBrickBase> Fields
		{
			get
			{
				if (_fields == null) _fields = new BrickCollection<FieldBrickBase>();
				return _fields;
			}
		}
		#endregion

		public override bool HasChildren => HasFields;

		public override IList<BrickBase> Children => Fields;

		public bool PrintAtPageBottom
		{
			get { return GetFlag(c_flgPrintAtPageBottom); }
			set { SetFlag(c_flgPrintAtPageBottom, value); }
		}
	}
}

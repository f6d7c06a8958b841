/*
 * Sizes a fragment whose width or height is auto from the extents of its children plus its own
 * offsets. RequestAutoSize and ResolveAutoSize share the AutoSizeState kept in the object's
 * ResolvedInfo. While children are laid out, a child asking for the dimension being derived only
 * raises AutoSizeRequested; that child is rolled back and left out of the content size. Once the
 * size is set, every child is reset and laid out again against it.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Localization;

internal static class ImageLayoutHelper {
  /// <summary>
  /// During the children pass, requests for an auto dimension (Width or ChildRight, Height or
  /// ChildBottom) are only flagged and other requests are dropped; outside that pass they go to the
  /// layout as usual.
  /// </summary>
  public static void RequestAutoSize(RenderFragment rf, RefDim dim) {
    FragmentLayout layout = (FragmentLayout)rf;
    AutoSizeState state = (AutoSizeState)rf.RenderObject.ResolvedInfo;
    if(state.IsChildrenProcessing) {
      if((state.AutoWidthResolved && (dim == RefDim.Width || dim == RefDim.ChildRight)) ||
        (state.AutoHeightResolved && (dim == RefDim.Height || dim == RefDim.ChildBottom))) {
        state.AutoSizeRequested = true;
      }
      return;
    }
    layout.RequestDim(dim);
  }

  public static void ResolveAutoSize(RenderFragment rf, LengthBase width, LengthBase height) {
    FragmentResolvedInfo info = rf.RenderObject.ResolvedInfo;
    AutoSizeState state = (AutoSizeState)info;
    FragmentLayout layout = (FragmentLayout)rf;
    // A dimension is derived only when it is auto and no value was already resolved for it.
    state.AutoWidthResolved = width.IsAuto && !info.HasDim(RefDim.Width);
    state.AutoHeightResolved = height.IsAuto && !info.HasDim(RefDim.Height);
    if(!state.AutoWidthResolved && !state.AutoHeightResolved) {
      layout.ResolveSize(width, height);
      return;
    }
    // Without children an auto dimension is just the offsets, e.g. LeftOffset 5 and RightOffset 5
    // give Width 10.
    if(!rf.HasChildren) {
      if(state.AutoWidthResolved) {
        info.Width = info.LeftOffset + info.RightOffset;
      } else {
        rf.ResolveLength(RefDim.Width, width);
      }
      if(state.AutoHeightResolved) {
        info.Height = info.TopOffset + info.BottomOffset;
        return;
      }
      rf.ResolveLength(RefDim.Height, height);
      return;
    }
    double contentWidth, contentHeight;
    List<RenderFragment> requesters = new List<RenderFragment>();
    // Cleared in finally so RequestAutoSize returns to normal forwarding even if a child throws.
    state.IsChildrenProcessing = true;
    try {
      if(state.AutoWidthResolved) {
        info.Width = 0;
      } else {
        rf.ResolveLength(RefDim.Width, width);
      }
      if(state.AutoHeightResolved) {
        info.Height = 0;
      } else {
        rf.ResolveLength(RefDim.Height, height);
      }
      info.CurPoint.X = 0;
      info.CurPoint.Y = 0;
      info.MaxHeight = 0;
      contentWidth = 0;
      contentHeight = 0;
      double requestedWidth = 0;
      double requestedHeight = 0;
      bool hasResolvedChild = false;
      bool fireProgress = rf.RenderObject.FireProgressEvent;
      for(int i = 0; i < rf.Children.Count; i++) {
        // Reports progress at children 0, 100, 200 and so on.
        if(fireProgress && i % 100 == 0) {
          rf.Document.OnLongOperation(rf.Document.GeneratingComplete, false);
        }
        RenderFragment child = rf.Children[i];
        FragmentResolvedInfo childInfo = child.RenderObject.ResolvedInfo;
        // Saved so a requesting child can be rolled back and take no room in the flow.
        double savedX = info.CurPoint.X;
        double savedY = info.CurPoint.Y;
        double savedLineHeight = info.MaxHeight;
        child.ResolveLayout();
        // The requester's size still feeds the fallback size, and every requester so far has its
        // layout dimensions reset.
        if(state.AutoSizeRequested) {
          state.AutoSizeRequested = false;
          requestedWidth = Math.Max(requestedWidth, childInfo.Width);
          requestedHeight = Math.Max(requestedHeight, childInfo.Height);
          info.CurPoint.X = savedX;
          info.CurPoint.Y = savedY;
          info.MaxHeight = savedLineHeight;
          requesters.Add(child);
          foreach(RenderFragment requester in requesters) {
            requester.RenderObject.ResetLayoutDimensions();
          }
          continue;
        }
        contentWidth = Math.Max(contentWidth, childInfo.RelRight);
        contentHeight = Math.Max(contentHeight, childInfo.RelBottom);
        hasResolvedChild = true;
      }
      // If every child was a requester, their largest size is used, e.g. 40 by 20; a zero in
      // either means nothing could be derived and a cyclic-reference warning is added.
      if(!hasResolvedChild) {
        if(rf.FC.EQ(requestedHeight, 0) || rf.FC.EQ(requestedWidth, 0)) {
          rf.Document.AddWarning(GenerateErrorEnum.CyclicReference, rf, Strings.RenderArea.Errors.CantResolveAutoDimension);
        } else {
          contentWidth = requestedWidth;
          contentHeight = requestedHeight;
        }
      }
      // Content plus offsets, e.g. content 100 with offsets 5 and 5 gives 110.
      if(state.AutoWidthResolved) {
        info.Width = contentWidth + info.LeftOffset + info.RightOffset;
      }
      if(state.AutoHeightResolved) {
        info.Height = contentHeight + info.TopOffset + info.BottomOffset;
      }
    } finally {
      state.IsChildrenProcessing = false;
    }
    // Second pass with the size set and the flag off, so requests reach RequestDim and all
    // children resolve against the final dimensions.
    if(requesters.Count > 0) {
      foreach(RenderFragment child in rf.Children) {
        child.RenderObject.ResetLayoutDimensions();
      }
      info.CurPoint.X = 0;
      info.CurPoint.Y = 0;
      info.MaxHeight = 0;
      contentWidth = 0;
      contentHeight = 0;
      foreach(RenderFragment child in rf.Children) {
        child.ResolveLayout();
        contentWidth = Math.Max(contentWidth, child.RenderObject.ResolvedInfo.RelRight);
        contentHeight = Math.Max(contentHeight, child.RenderObject.ResolvedInfo.RelBottom);
      }
      if(state.AutoWidthResolved) {
        info.Width = contentWidth + info.LeftOffset + info.RightOffset;
      }
      if(state.AutoHeightResolved) {
        info.Height = contentHeight + info.TopOffset + info.BottomOffset;
      }
    }
  }
}

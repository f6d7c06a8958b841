/// <summary>
/// Merges point series onto a shared X grid and records, for each merged point, whether it should
/// be kept. Each MergeWithKeep walks the X values of the current series and the added points in
/// step. Shared X values are counted once, and a boundary point is added where one series starts or
/// ends before the other with a nonzero Y at that end. A final pass fills any NaN Y with the sum of
/// both series interpolated at that X. The result then becomes the new series. Merged points are
/// fetched lazily from the series, and ReverseMergedPoints and TakeSnapshot work on that cached
/// array, so GetMergedPoints must run before either.
/// </summary>
internal class SeriesAligner {
	/// <summary>
	/// Null after the parameterless constructor; the first MergeWithKeep then adopts its points
	/// without merging.
	/// </summary>
	private PointSeries series;

	/// <summary>
	/// Cleared by each merge and rebuilt from the series on demand.
	/// </summary>
	private PointD[] mergedPoints;

	private PointD[] snapshotPoints;

	/// <summary>
	/// Null means every point is kept; a merge fills it with one entry per merged point.
	/// </summary>
	private bool[] keepFlags;

	private bool isSorted;

	/// <summary>
	/// Set during a merge while a boundary point is still owed at the start or end; cleared once
	/// that point is written.
	/// </summary>
	private bool leadingGap;

	private bool trailingGap;

	/// <summary>
	/// Once true, it stays true through later merges.
	/// </summary>
	private bool overlapping;

	private bool snapshotOverlapping;

	private bool snapshotSorted;

	public SeriesAligner() {
	}

	/// <summary>
	/// The overlap flag comes from IsMonotonic and the sorted flag from IsSpline.
	/// </summary>
	public SeriesAligner(PointD[] points, bool sorted) {
		series = new PointSeries(points, sorted);
		overlapping = series.IsMonotonic();
		isSorted = series.IsSpline();
	}

	public PointD[] GetMergedPoints() {
		if (mergedPoints == null) {
			mergedPoints = series.GetPoints();
		}
		return mergedPoints;
	}

	public PointD[] GetSnapshotPoints() {
		return snapshotPoints;
	}

	public bool GetSnapshotOverlapping() {
		return snapshotOverlapping;
	}

	public bool GetSnapshotSorted() {
		return snapshotSorted;
	}

	/// <summary>
	/// When no merge has set flags, creates a flag for each merged point, all true; it stays null
	/// if there are no points.
	/// </summary>
	public bool[] GetKeepFlags() {
		if (keepFlags == null) {
			PointD[] points = this.GetMergedPoints();
			if (points != null) {
				int count = points.Length;
				keepFlags = new bool[count];
				for (int index = 0; index < count; index++) {
					keepFlags[index] = true;
				}
			}
		}
		return keepFlags;
	}

	public bool IsKept(int index) {
		if (keepFlags == null) {
			return true;
		}
		return keepFlags[index];
	}

	public bool IsOverlapping() {
		return overlapping;
	}

	/// <summary>
	/// Reverses the cached merged array in place, swapping ends toward the middle.
	/// </summary>
	public void ReverseMergedPoints() {
		int length = mergedPoints.Length;
		for (int left = 0, right = length - 1; right > left; left++, right--) {
			PointD temp = mergedPoints[left];
			mergedPoints[left] = mergedPoints[right];
			mergedPoints[right] = temp;
		}
	}

	/// <summary>
	/// Copies the merged array, so later in-place reversal does not reorder the snapshot.
	/// </summary>
	public void TakeSnapshot() {
		snapshotPoints = (PointD[])mergedPoints.Clone();
		snapshotSorted = isSorted;
		snapshotOverlapping = overlapping;
	}

	public void Merge(PointD[] points, bool sorted) {
		this.MergeWithKeep(points, sorted, null);
	}

	/// <summary>
	/// A true entry in the mask forces the point out; otherwise the given keep value passes
	/// through.
	/// </summary>
	private bool ApplyKeepMask(bool keep, bool[] keepMask, int index) {
		if (keepMask != null && keepMask[index]) {
			return false;
		}
		return keep;
	}

	public void MergeWithKeep(PointD[] points, bool sorted, bool[] keepMask) {
		if (series != null) {
			mergedPoints = null;
			keepFlags = null;
			PointSeries added = new PointSeries(points, sorted);
			double[] addedX = added.GetXValues();
			double[] currentX = series.GetXValues();
			int addedIndex = 0;
			int currentIndex = 0;
			int common = 0;
			int addedCount = addedX.Length;
			int currentCount = currentX.Length;
			// A leading gap means the series that starts later has a nonzero first Y, so a
			// boundary point at its first X is needed; the trailing test mirrors this at the end.
			if (currentCount > 0 && addedCount > 0) {
				leadingGap = addedX[0] < currentX[0] && series.sortedPoints[0].YValue != 0.0 || currentX[0] < addedX[0] && !(added.sortedPoints[0].YValue == 0.0);
			} else {
				leadingGap = false;
			}
			if (currentCount > 0 && addedCount > 0) {
				trailingGap = addedX[addedCount - 1] > currentX[currentCount - 1] && series.sortedPoints[currentCount - 1].YValue != 0.0 || currentX[currentCount - 1] > addedX[addedCount - 1] && !(added.sortedPoints[addedCount - 1].YValue == 0.0);
			} else {
				trailingGap = false;
			}
			overlapping = overlapping || leadingGap || trailingGap || added.IsMonotonic();
			sorted = sorted && !overlapping;
			isSorted = sorted;
			// For current X values [1,2,3] and added [2,3,4], there are 2 shared values, giving 4
			// points, plus 1 for each gap (up to 6).
			while (addedIndex < addedCount && currentIndex < currentCount) {
				if (addedX[addedIndex] < currentX[currentIndex]) {
					addedIndex++;
				} else if (addedX[addedIndex] > currentX[currentIndex]) {
					currentIndex++;
				} else {
					addedIndex++;
					currentIndex++;
					common++;
				}
			}
			int total = addedCount + currentCount - common;
			if (leadingGap) {
				total++;
			}
			if (trailingGap) {
				total++;
			}
			points = new PointD[total];
			keepFlags = new bool[points.Length];
			keepFlags.Initialize();
			currentIndex = 0;
			addedIndex = 0;
			int position = 0;
			// Points before the boundary come from the earlier series. The boundary uses the
			// earlier series' Y at that X, taken directly or interpolated, and is never kept. Only
			// points from the added series obey the mask.
			if (leadingGap) {
				if (addedX[0] < currentX[0]) {
					while (addedIndex < addedCount) {
						if (addedX[addedIndex] < currentX[0]) {
							keepFlags[position] = this.ApplyKeepMask(true, keepMask, addedIndex);
							points[position] = new PointD(addedX[addedIndex], added.sortedPoints[addedIndex].YValue);
							position++;
							addedIndex++;
						} else {
							if (addedX[addedIndex] == currentX[0]) {
								keepFlags[position] = false;
								points[position] = new PointD(addedX[addedIndex], added.sortedPoints[addedIndex].YValue);
								position++;
							} else {
								keepFlags[position] = false;
								points[position] = new PointD(currentX[0], added.Interpolate(currentX[0]));
								position++;
								added.ResetCursor();
							}
							break;
						}
					}
				} else {
					while (currentIndex < currentCount) {
						if (currentX[currentIndex] < addedX[0]) {
							keepFlags[position] = false;
							points[position] = new PointD(currentX[currentIndex], series.sortedPoints[currentIndex].YValue);
							position++;
							currentIndex++;
						} else {
							if (currentX[currentIndex] == addedX[0]) {
								keepFlags[position] = false;
								points[position] = new PointD(currentX[currentIndex], series.sortedPoints[currentIndex].YValue);
								position++;
							} else {
								keepFlags[position] = false;
								points[position] = new PointD(addedX[0], series.Interpolate(addedX[0]));
								position++;
								series.ResetCursor();
							}
							break;
						}
					}
				}
				leadingGap = false;
			}
			PointD empty = PointD.Empty;
			// Main-loop points set only X; Y stays as in PointD.Empty until the NaN pass. A
			// current-only X is kept only inside an overlapping run of equal X with rising Y. A
			// shared X is dropped where the next current Y at the same X is higher.
			while (addedIndex < addedCount && currentIndex < currentCount) {
				PointD point = empty;
				bool keep = true;
				if (addedX[addedIndex] < currentX[currentIndex]) {
					keep = this.ApplyKeepMask(true, keepMask, addedIndex);
					point.X = addedX[addedIndex];
					addedIndex++;
				} else if (addedX[addedIndex] > currentX[currentIndex]) {
					point.X = currentX[currentIndex];
					keep = overlapping && currentIndex > 0 && currentX[currentIndex - 1] == currentX[currentIndex] && series.sortedPoints[currentIndex - 1].YValue < series.sortedPoints[currentIndex].YValue;
					currentIndex++;
				} else {
					point.X = addedX[addedIndex];
					keep = this.ApplyKeepMask(true, keepMask, addedIndex);
					if (keep && overlapping && currentIndex < currentCount - 1 && currentX[currentIndex] == currentX[currentIndex + 1] && series.sortedPoints[currentIndex].YValue < series.sortedPoints[currentIndex + 1].YValue) {
						keep = false;
					}
					addedIndex++;
					currentIndex++;
				}
				keepFlags[position] = keep;
				points[position] = point;
				position++;
			}
			// Leftover added points get Y 0 and obey the mask, while leftover current points get Y
			// 0 and are never kept. Each set is preceded by its boundary point if a trailing gap
			// is owed.
			if (addedIndex < addedCount) {
				if (trailingGap) {
					double lastX = currentX[currentCount - 1];
					keepFlags[position] = false;
					points[position] = new PointD(lastX, added.Interpolate(lastX));
					position++;
					added.ResetCursor();
					trailingGap = false;
				}
				while (addedIndex < addedCount) {
					keepFlags[position] = this.ApplyKeepMask(true, keepMask, addedIndex);
					points[position] = new PointD(added.sortedPoints[addedIndex].XValue, 0);
					position++;
					addedIndex++;
				}
			}
			if (currentIndex < currentCount) {
				if (trailingGap) {
					double lastX = addedX[addedCount - 1];
					keepFlags[position] = false;
					points[position] = new PointD(lastX, series.Interpolate(lastX));
					position++;
					series.ResetCursor();
					trailingGap = false;
				}
				while (currentIndex < currentCount) {
					keepFlags[position] = false;
					points[position] = new PointD(series.sortedPoints[currentIndex].XValue, 0);
					position++;
					currentIndex++;
				}
			}
			int length = points.Length;
			for (int index = 0; index < length; index++) {
				double x = points[index].X;
				if (double.IsNaN(points[index].Y)) {
					points[index].Y = series.Interpolate(x) + added.Interpolate(x);
				}
			}
		}
		// The sorted flag passed here was already forced to false when the series overlap.
		series = new PointSeries(points, sorted);
		isSorted = series.IsSpline();
		overlapping = overlapping || series.IsMonotonic();
	}
}

/// <summary>
/// Splits or filters a point array into runs of PointD arrays held as list items, judging points as
/// missing by NaN, infinity or a configurable missing value. CompactRuns builds the runs from the
/// source array in one of two modes. Trim mode makes one run without missing-X points; missing-Y
/// points are dropped, or zeroed when trimTrailing is set. Otherwise it cuts a new run at each
/// missing point, unless zeroingMissing zeroes missing Y values in place. Optional parallel lists
/// record, per run, the source index of each point and which Y values were zeroed. Both lists and
/// all flags must be set before CompactRuns, which only the two-argument constructor leaves to the
/// caller.
/// </summary>
internal class PointRunList : System.Collections.ArrayList {
	/// <summary>
	/// Read only by CompactRuns.
	/// </summary>
	private PointD[] sourcePoints;

	private bool trimLeading;

	private bool trimTrailing;

	private bool zeroingMissing;

	/// <summary>
	/// When not null, holds one int[] per run in the same order as the runs, giving each point's
	/// index in the source array.
	/// </summary>
	private System.Collections.ArrayList indexMaps;

	/// <summary>
	/// When not null, holds one bool[] per run marking the points whose Y was replaced with 0.
	/// </summary>
	private System.Collections.ArrayList cellFlags;

	/// <summary>
	/// The NaN check is needed because a NaN missing value never compares equal to itself.
	/// </summary>
	internal bool IsMissing(double value) {
		return double.IsNaN(value) || double.IsInfinity(value) || value == missingValue;
	}

	internal bool IsIndexMapped() {
		return !(indexMaps == null);
	}

	/// <summary>
	/// Turning mapping off discards any maps already built; turning it on starts an empty list that
	/// only later runs will fill.
	/// </summary>
	internal void SetIndexMapped(bool mapped) {
		if (mapped && indexMaps == null) {
			indexMaps = new System.Collections.ArrayList();
		} else if (!mapped && indexMaps != null) {
			indexMaps = null;
		}
	}

	internal bool IsCellMapped() {
		return !(cellFlags == null);
	}

	internal void SetCellMapped(bool mapped) {
		if (mapped && cellFlags == null) {
			cellFlags = new System.Collections.ArrayList();
		} else if (!mapped && cellFlags != null) {
			cellFlags = null;
		}
	}

	public PointD[] GetRun(int index) {
		return (PointD[])base[index];
	}

	/// <summary>
	/// Copies source[start, end) into a new run, so end is exclusive. Missing Y values become 0
	/// only when zeroingMissing is set, and those points are flagged.
	/// </summary>
	internal void AddRun(int start, int end, PointD[] source) {
		int length = end - start;
		PointD[] run = new PointD[length];
		bool[] flags = null;
		if (cellFlags != null) {
			flags = new bool[length];
			flags.Initialize();
		}
		if (this.IsIndexMapped()) {
			int[] map = new int[length];
			for (int index = 0; index < length; index++) {
				map[index] = start + index;
				run[index] = source[start + index];
				if (zeroingMissing && this.IsMissing(run[index].Y)) {
					run[index].Y = 0.0;
					if (flags != null) {
						flags[index] = true;
					}
				}
			}
			indexMaps.Add(map);
		} else {
			for (int index = 0; index < length; index++) {
				run[index] = source[start + index];
				if (zeroingMissing && this.IsMissing(run[index].Y)) {
					run[index].Y = 0.0;
					if (flags != null) {
						flags[index] = true;
					}
				}
			}
		}
		this.Add(run);
		if (cellFlags != null) {
			cellFlags.Add(flags);
		}
	}

	/// <summary>
	/// Appends runs to whatever the list already holds, and does nothing for an empty source array.
	/// </summary>
	internal void CompactRuns() {
		PointD[] points = sourcePoints;
		int count = points.Length;
		int runStart = 0;
		if (count == 0) {
			return;
		}
		// Trim mode: the first pass counts the points that will be kept so the run can be sized
		// exactly, and the second pass fills it using the same test.
		if (trimLeading || trimTrailing) {
			int kept = count;
			for (int index = 0; index < count; index++) {
				if (this.IsMissing(points[index].X) || !trimTrailing && this.IsMissing(points[index].Y)) {
					kept--;
				}
			}
			int position = 0;
			PointD[] run = new PointD[kept];
			bool[] flags = null;
			if (cellFlags != null) {
				flags = new bool[kept];
				flags.Initialize();
			}
			if (this.IsIndexMapped()) {
				int[] map = new int[kept];
				for (int index = 0; index < count; index++) {
					if (!this.IsMissing(points[index].X)) {
						if (trimTrailing || !this.IsMissing(points[index].Y)) {
							map[position] = index;
							run[position] = points[index];
							if (trimTrailing && this.IsMissing(run[position].Y)) {
								run[position].Y = 0.0;
								if (flags != null) {
									flags[position] = true;
								}
							}
							position++;
						}
					}
				}
				indexMaps.Add(map);
			} else {
				for (int index = 0; index < count; index++) {
					if (!this.IsMissing(points[index].X)) {
						if (trimTrailing || !this.IsMissing(points[index].Y)) {
							run[position] = points[index];
							if (trimTrailing && this.IsMissing(run[position].Y)) {
								run[position].Y = 0.0;
								if (flags != null) {
									flags[position] = true;
								}
							}
							position++;
						}
					}
				}
			}
			this.Add(run);
			if (cellFlags != null) {
				cellFlags.Add(flags);
			}
		} else {
			// A missing point at the start of a run just moves runStart forward; any other missing
			// point closes the run before it. For Y values [1, NaN, 2, 3], this gives runs [p0]
			// and [p2, p3].
			int index;
			for (index = 0; index < count; index++) {
				if (this.IsMissing(points[index].X) || this.IsMissing(points[index].Y) && !zeroingMissing) {
					if (index <= runStart) {
						runStart++;
					} else if (index > runStart) {
						this.AddRun(runStart, index, points);
						runStart = index + 1;
					}
				}
			}
			// Adds the run that is still open after the last missing point, if it holds any
			// points.
			if (index > runStart && runStart < count) {
				this.AddRun(runStart, index, points);
			}
		}
	}

	private double missingValue = double.NaN;

	/// <summary>
	/// Builds no runs, so the caller can set trim, zeroing and mapping options before calling
	/// CompactRuns.
	/// </summary>
	internal PointRunList(double missing, PointD[] points) {
		missingValue = missing;
		sourcePoints = points;
	}

	/// <summary>
	/// Compacts straight away, with neither index maps nor cell flags.
	/// </summary>
	internal PointRunList(double missing, PointD[] points, bool trim) {
		missingValue = missing;
		sourcePoints = points;
		trimLeading = trim;
		this.CompactRuns();
	}

	internal PointRunList(double missing, PointD[] points, bool trim, bool mapIndices) {
		missingValue = missing;
		sourcePoints = points;
		trimLeading = trim;
		if (mapIndices) {
			indexMaps = new System.Collections.ArrayList();
		} else {
			indexMaps = null;
		}
		this.CompactRuns();
	}

	/// <summary>
	/// ArrayList.IndexOf compares arrays by reference, so the run must be the exact array stored in
	/// the list, and index mapping must have been on during CompactRuns.
	/// </summary>
	internal int[] GetIndexMap(PointD[] run) {
		int index = this.IndexOf(run);
		int[] map = (int[])indexMaps[index];
		return map;
	}

	internal int GetMappedIndex(PointD[] run, int index) {
		int[] map = this.GetIndexMap(run);
		return map[index];
	}

	/// <summary>
	/// Returns null when cell flags are off; the index is a run position.
	/// </summary>
	internal bool[] GetCellFlags(int index) {
		if (cellFlags != null) {
			return (bool[])cellFlags[index];
		}
		return null;
	}

	internal bool IsTrimLeading() {
		return trimLeading;
	}

	internal void SetTrimLeading(bool value) {
		trimLeading = value;
	}

	internal bool IsZeroingMissing() {
		return zeroingMissing;
	}

	internal void SetZeroingMissing(bool value) {
		zeroingMissing = value;
	}

	internal bool IsTrimTrailing() {
		return trimTrailing;
	}

	internal void SetTrimTrailing(bool value) {
		trimTrailing = value;
	}

	internal double GetMissingValue() {
		return missingValue;
	}

	internal void SetMissingValue(double value) {
		missingValue = value;
	}
}

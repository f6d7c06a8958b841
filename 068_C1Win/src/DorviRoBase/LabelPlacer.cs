/*
 * Places leader-line labels to reduce conflicts, either in one greedy pass or by simulated
 * annealing, chosen by the strategy set in ApplyArrangement. Both passes score arrangements with
 * the same checks: label rectangles intersecting, Contains2 hits between labels, labels leaving
 * Bounds and labels touching Obstacles. The conflict counters also raise highlightLevel on each
 * offending label. Annealing rerolls only labels with a positive level, so reading Energy or
 * GetDiagnostics changes what the next move does.
 */
using System;
using System.Drawing;

namespace C1.Win.DorviRoBase {
	internal class LabelPlacer {
		/// <summary>
		/// Annealing replaces this array with new ones, so read Labels after Arrange rather than
		/// keeping the array passed to the constructor.
		/// </summary>
		private LeaderLine[] labels             = null;
		private Rectangle bounds                = Rectangle.Empty;
		private System.Random random            = new Random();
		private Placement[] placements          = null;
		private long cycleTime                  = 0;
		private bool lastAccepted               = false;
		private Rectangle[] obstacles           = null;
		private Point[] anchors                 = null;
		private int selectedPenalty             = 0;
		/// <summary>
		/// Weights for the two pairwise conflict kinds, used by both Energy and PlacementCost;
		/// bound, obstacle and anchor hits count 1 each.
		/// </summary>
		private int pointWeight                 = 8;
		private int rectWeight                  = 2;
		private int maxIterations               = 500;
		private ChartFlags placement            = ChartFlags.None;
		private int maxRejections               = 10;
		/// <summary>
		/// Lowest-energy arrangement that was left for an uphill move, restored at the end of
		/// Anneal when the final arrangement scores worse.
		/// </summary>
		private LeaderLine[] bestLabels         = null;
		private int bestEnergy                  = 0;
		private int offsetValue                 = 10;
		private Orientation2 strategy           = Orientation2.Horizontal;
		
		public LabelPlacer(LeaderLine[] labels) {
			this.labels = labels;
		}
		
		/// <summary>
		/// Call before Arrange, since both placement passes read these four settings.
		/// </summary>
		public void ApplyArrangement(AutoLabelArrangement arrangement) {
			this.placement	=	arrangement.placement;
			this.maxIterations	=	arrangement.maxIterations;
			this.strategy	=	arrangement.strategy;
			this.offsetValue = arrangement.offsetValue;
		}
		
		public LeaderLine[] Labels {
			get {
				return this.labels;
			}
		}
		
		public void DrawLabels(Graphics g) {
			foreach (LeaderLine label in this.labels) {
				label.Draw(g);
			}
		}
		
		/// <summary>
		/// Recomputed from scratch on every read, and each read also increments highlightLevel on
		/// the labels in conflict.
		/// </summary>
		public int Energy {
			get {
				return this.RectConflicts() + this.PointConflicts() + this.BoundConflicts() + this.ObstacleConflicts();
			}
		}
		
		private int ComputeEnergy(LeaderLine[] items) {
			return this.CountRectConflicts(items) + this.CountPointConflicts(items) + this.CountBoundConflicts(items) + this.CountObstacleConflicts(items);
		}
		
		public Rectangle Bounds {
			get {
				return this.bounds;
			}
			set {
				this.bounds = value;
			}
		}
		
		private int RectConflicts() {
			return this.CountRectConflicts((LeaderLine[])null);
		}
		
		/// <summary>
		/// Tests every ordered pair of unselected labels, so a pair that intersects both ways
		/// counts twice: two overlapping labels give 2 conflicts, times rectWeight 2, for 4. Each
		/// selected label adds selectedPenalty instead of being tested.
		/// </summary>
		private int CountRectConflicts(LeaderLine[] items) {
			if (items == null) {
				items = this.labels;
			}
			int conflicts = 0;
			int count = items.Length;
			for (int i = 0; i < count; i++) {
				if (!items[i].IsSelected) {
					for (int j = 0; j < count; j++) {
						if ((i != j) && !items[j].IsSelected && items[j].Intersects(items[i])) {
							items[i].highlightLevel++;
							items[j].highlightLevel++;
							conflicts++;
						}
					}
				} else {
					conflicts += this.selectedPenalty;
				}
			}
			return conflicts * this.rectWeight;
		}
		
		private int PointConflicts() {
			return this.CountPointConflicts((LeaderLine[])null);
		}
		
		/// <summary>
		/// Only label i must be unselected; label j may be selected. Each hit adds pointWeight to
		/// j's highlightLevel and, with the default weight, 8 to the energy.
		/// </summary>
		private int CountPointConflicts(LeaderLine[] items) {
			if (items == null) {
				items = this.labels;
			}
			int conflicts = 0;
			int count = items.Length;
			for (int i = 0; i < count; i++) {
				if (!items[i].IsSelected) {
					for (int j = 0; j < count; j++) {
						if ((i != j) && items[j].Contains2(items[i])) {
							items[j].highlightLevel += this.pointWeight;
							conflicts++;
						}
					}
				}
			}
			return this.pointWeight * conflicts;
		}
		
		private int BoundConflicts() {
			return this.CountBoundConflicts((LeaderLine[])null);
		}
		
		private int CountBoundConflicts(LeaderLine[] items) {
			if (items == null) {
				items = this.labels;
			}
			int conflicts = 0;
			// An empty Bounds disables this check.
			if (!this.bounds.IsEmpty) {
				int count = items.Length;
				for (int i = 0; i < count; i++) {
					if (!items[i].IsSelected && !this.bounds.Contains(items[i].Bounds)) {
						items[i].highlightLevel++;
						conflicts++;
					}
				}
			}
			return conflicts;
		}

		private int ObstacleConflicts() {
			return this.CountObstacleConflicts((LeaderLine[])null);
		}

		private int CountObstacleConflicts(LeaderLine[] items) {
			if (items == null) {
				items = this.labels;
			}
			int conflicts = 0;
			if (this.obstacles != null) {
				int count = items.Length;
				int obstacleCount = this.obstacles.Length;
				for (int i = 0; i < count; i++) {
					if (!items[i].IsSelected) {
						for (int j = 0; j < obstacleCount; j++) {
							if (items[i].Bounds.IntersectsWith(this.obstacles[j])) {
								items[i].highlightLevel++;
								conflicts++;
							}
						}
					}
				}
			}
			return conflicts;
		}

		/// <summary>
		/// Flag256 is ignored when testing whether any flag is set; with none set, all sixteen
		/// slots are offered in a fixed order. Otherwise each set flag adds its pair of slots, in
		/// the order of the checks below rather than in bit order.
		/// </summary>
		private Placement[] GetPlacements() {
			ChartFlags flags = this.placement & ~ChartFlags.Flag256;
			if (flags == ChartFlags.None) {
				Placement[] defaults = new Placement[]{
					Placement.Slot2,
					Placement.Slot10,
					Placement.Slot6,
					Placement.Slot14,
					Placement.Slot5,
					Placement.Slot13,
					Placement.Slot1,
					Placement.Slot9,
					Placement.Slot3,
					Placement.Slot11,
					Placement.Slot0,
					Placement.Slot8,
					Placement.Slot7,
					Placement.Slot15,
					Placement.Slot4,
					Placement.Slot12};
				return defaults;
			}
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			if ((this.placement & ChartFlags.Flag1) > 0) {
				arrayList.Add(Placement.Slot0);
				arrayList.Add(Placement.Slot8);
			}
			if ((this.placement & ChartFlags.Flag2) > 0) {
				arrayList.Add(Placement.Slot1);
				arrayList.Add(Placement.Slot9);
			}
			if ((this.placement & ChartFlags.Flag8) > 0) {
				arrayList.Add(Placement.Slot3);
				arrayList.Add(Placement.Slot11);
			}
			if ((this.placement & ChartFlags.Flag4) > 0) {
				arrayList.Add(Placement.Slot2);
				arrayList.Add(Placement.Slot10);
			}
			if ((this.placement & ChartFlags.Flag64) > 0) {
				arrayList.Add(Placement.Slot6);
				arrayList.Add(Placement.Slot14);
			}
			if ((this.placement & ChartFlags.Flag32) > 0) {
				arrayList.Add(Placement.Slot5);
				arrayList.Add(Placement.Slot13);
			}
			if ((this.placement & ChartFlags.Flag128) > 0) {
				arrayList.Add(Placement.Slot7);
				arrayList.Add(Placement.Slot15);
			}
			if ((this.placement & ChartFlags.Flag16) > 0) {
				arrayList.Add(Placement.Slot4);
				arrayList.Add(Placement.Slot12);
			}
			Placement[] result = new Placement[arrayList.Count];
			arrayList.CopyTo(result);
			return result;
		}
		
		/// <summary>
		/// Copies every label, gives each copy with a positive highlightLevel a random allowed
		/// slot, and scores the copy, which sets fresh levels for the next move. A move that does
		/// not raise energy is kept. An uphill move of size d is kept with probability
		/// exp(-d/temperature), so d 4 at temperature 2 gives about 0.135; at temperature 0 the
		/// probability is 0.333333. Returns the energy change even on rejection; currentEnergy
		/// changes only on acceptance.
		/// </summary>
		private int TryMove(double temperature, ref int currentEnergy, bool annealing) {
			int count = this.labels.Length;
			LeaderLine[] candidate = new LeaderLine[count];
			
			int i;

			for (i = 0; i < count; i++) {
				candidate[i] = new LeaderLine(this.labels[i].Location, this.labels[i].Size, this.offsetValue);
				candidate[i].Kind = this.labels[i].Kind;
				candidate[i].highlightLevel = this.labels[i].highlightLevel;
				candidate[i].tag = this.labels[i].tag;
				candidate[i].priority = this.labels[i].priority;
				candidate[i].Text = this.labels[i].Text;
			}
			int j;
			for (j = 0; j < count; j++) {
				if (candidate[j].highlightLevel > 0) {
					candidate[j].Kind = this.placements[this.random.Next(this.placements.Length)];
				}
			}
			int k;
			// Clearing the copied levels means only conflicts in the new arrangement decide which
			// labels move next.
			for (k = 0; k < count; k++) {
				candidate[k].highlightLevel = 0;
			}
			int energy = this.ComputeEnergy(candidate);
			if (energy <= currentEnergy) {
				this.labels = candidate;
				this.lastAccepted = true;
			} else {
				double probability = ((temperature == 0.0) ? 0.333333 : System.Math.Exp( - ((double) (energy - currentEnergy)) / temperature));
				if (this.random.NextDouble() < probability) {
					// Before moving to a worse arrangement, remember the current one if it beats
					// the best seen so far.
					if ((this.bestLabels == null) || (currentEnergy < this.bestEnergy)) {
						this.bestLabels = this.labels;
						this.bestEnergy = currentEnergy;
					}
					this.labels = candidate;
					this.lastAccepted = true;
				} else {
					this.lastAccepted = false;
				}
			}
			i = energy - currentEnergy;
			if (this.lastAccepted) {
				currentEnergy = energy;
			}
			return i;
		}
		
		/// <summary>
		/// The first 50 iterations run at temperature 0, keeping uphill moves with probability 1/3
		/// and recording positive deltas; at iteration 10, cycleTime gets the elapsed ticks divided
		/// by 10. At iteration 50 the temperature becomes the mean delta divided by ln 3, so a
		/// mean-sized uphill move is still kept with probability 1/3: deltas 2, 4 and 6 give 4 /
		/// 1.0986, about 3.64. It then cools by 0.9 per move and stops on zero energy, on
		/// maxRejections consecutive rejections or at maxIterations.
		/// </summary>
		private int Anneal() {
			System.Collections.ArrayList deltas = new System.Collections.ArrayList();
			double temperature = 0.0;
			int rejections = 0;
			this.bestEnergy = System.Int32.MaxValue;
			int iteration = 0;
			// Reading Energy also seeds highlightLevel, which chooses the labels the first move
			// rerolls.
			int energy = this.Energy;
			this.placements = this.GetPlacements();
			long start = System.DateTime.Now.Ticks;
			while (iteration < this.maxIterations) {
				if (iteration < 50) {
					int delta = this.TryMove(temperature, ref energy, false);
					if (delta > 0) {
						deltas.Add(delta);
					}
					if (iteration == 10) {
						this.cycleTime = (System.DateTime.Now.Ticks - start) / 10L;
					}
				} else {
					if (temperature == 0.0) {
						foreach (int d in deltas) {
							temperature += (double) d;
						}
						temperature /= (double) deltas.Count * System.Math.Log(3.0);
					}
					this.TryMove(temperature, ref energy, true);
					if (this.lastAccepted) {
						rejections = 0;
					} else {
						rejections++;
						if (rejections >= this.maxRejections) {
							break;
						}
					}
					temperature *= 0.9;
				}
				if (energy == 0) {
					break;
				}
				iteration++;
			}
			// bestEnergy starts at Int32.MaxValue, so labels are restored only when a snapshot was
			// taken and it beats the final state.
			if (energy > this.bestEnergy) {
				this.labels = this.bestLabels;
			}
			return iteration;
		}
		
		/// <summary>
		/// Sorts labels by LeaderLine's own ordering, then fixes each in turn, scoring every
		/// allowed slot against the labels already handled. The first zero-cost slot is kept. If no
		/// slot costs zero, the label is marked IsSelected, which drops it from later rectangle
		/// checks, and its Kind stays at the last slot tried.
		/// </summary>
		private void PlaceGreedy() {
			this.placements = this.GetPlacements();
			int count = this.placements.Length;
			System.Array.Sort(this.labels);
			for (int i = 0; i < this.labels.Length; i++) {
				int bestCost = System.Int32.MaxValue;
				int bestIndex = 0;
				for (int j = 0; j < count; j++) {
					this.labels[i].Kind = this.placements[j];
					int cost = this.PlacementCost(this.labels, i);
					if (cost < bestCost) {
						bestCost = cost;
						bestIndex = j;
					}
				}
				if (bestCost == 0) {
					this.labels[i].Kind = this.placements[bestIndex];
				} else {
					this.labels[i].IsSelected = true;
				}
			}
		}
		
		/// <summary>
		/// Among earlier labels, costs pointWeight per Contains2 hit and rectWeight per
		/// intersecting unselected label. Adds 1 for not lying wholly inside a non-empty Bounds, 1
		/// per obstacle touched and 1 per anchor inside the label. Intersecting one earlier label,
		/// with no Contains2 hit, while sticking out of Bounds costs 2 + 1 = 3.
		/// </summary>
		private int PlacementCost(LeaderLine[] items, int index) {
			int cost = 0;
			LeaderLine label = items[index];
			for (int i = 0; i < index; i++) {
				if (label.Contains2(items[i])) {
					cost += this.pointWeight;
				}
				if (!items[i].IsSelected && label.Intersects(items[i])) {
					cost += this.rectWeight;
				}
			}
			if (!this.bounds.IsEmpty && !this.bounds.Contains(label.Bounds)) {
				cost++;
			}
			int count;
			int j;
			if (this.obstacles != null) {
				count = this.obstacles.Length;
				for (j = 0; j < count; j++) {
					if (label.Bounds.IntersectsWith(this.obstacles[j])) {
						cost++;
					}
				}
			}
			if (this.anchors != null) {
				count = this.anchors.Length;
				for (j = 0; j < count; j++) {
					if (label.Bounds.Contains(this.anchors[j])) {
						cost++;
					}
				}
			}
			return cost;
		}
		
		/// <summary>
		/// Horizontal runs the greedy pass and Vertical runs annealing; any other value leaves the
		/// labels as they are.
		/// </summary>
		public void Arrange() {
			switch (this.strategy) {
				case Orientation2.Horizontal:
					this.PlaceGreedy();
					return;
				case Orientation2.Vertical:
					this.Anneal();
					return;
				default:
					return;
			}
		}
		
		/// <summary>
		/// The counter calls raise highlightLevel as a side effect; the fifth entry reports whether
		/// the last annealing move was accepted.
		/// </summary>
		public string[] GetDiagnostics() {
			string[] lines = new string[6];
			lines[0] = System.String.Format("Total energy = {0}", this.Energy);
			lines[1] = System.String.Format("Rect conflicts = {0}", this.RectConflicts());
			lines[2] = System.String.Format("Point conflicts= {0}", this.PointConflicts());
			lines[3] = System.String.Format("Bound conflicts = {0}", this.BoundConflicts());
			lines[4] = System.String.Format("Last Iteration = {0}", this.lastAccepted);
			lines[5] = System.String.Format("Cycle time = {0}", this.cycleTime);
			return lines;
		}
		
		public Rectangle[] Obstacles {
			get {
				return this.obstacles;
			}
			set {
				this.obstacles = value;
			}
		}

		public Point[] Anchors {
			get {
				return this.anchors;
			}
			set {
				this.anchors = value;
			}
		}
		
		/// <summary>
		/// Each x is drawn from Left up to but not including Right, and each y likewise from Top to
		/// Bottom; every label uses leader offset 10.
		/// </summary>
		public static LeaderLine[] CreateRandomLabels(int count, Rectangle area, Size size) {
			System.Random rnd = new System.Random();
			LeaderLine[] result = new LeaderLine[count];
			for (int i = 0; i < count; i++) {
				Point location = new Point(rnd.Next(area.Left, area.Right), rnd.Next(area.Top, area.Bottom));
				result[i] = new LeaderLine(location, size, 10);
			}
			return result;
		}
	}
}

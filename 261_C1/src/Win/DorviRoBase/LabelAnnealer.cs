/*
 * Arranges a set of labels by scoring each layout with an energy, a weighted sum of conflicts
 * between labels, with obstacles and with the boundary, and searching for a low score. Run
 * chooses, by the mode set through ApplySettings, either a greedy pass that fixes labels one at a
 * time or simulated annealing that moves conflicting labels to random placements and keeps or
 * drops each move by its energy change. The counting methods both return a score and add to each
 * label's awp tally, and annealing uses those tallies to choose which labels to move. Boundary,
 * Obstacles and Anchors are read during Run, so they take effect only when set before it.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	internal class LabelAnnealer
	{
		/// <summary>
		/// Keeps the caller's array itself; annealing later replaces the field with copies, so
		/// after Run the Labels property may return a different array from the one passed in.
		/// </summary>
		public LabelAnnealer( LabelItem[] aryLabels )
		{
			labels = aryLabels;
		}

		public LabelItem[] Labels
		{
			get { return labels; }
		}

		public void Draw( Graphics g)
		{
			for ( int i = 0; i < labels.Length; i++ )
			{
				labels[i].a( g);
			}
		}

		/// <summary>
		/// Reading this property has side effects: each counter adds to the labels' awp tallies and
		/// nothing here resets them first, so repeated reads keep raising the tallies.
		/// </summary>
		public int TotalEnergy
		{
			get { return RectConflicts()+PointConflicts()+BoundConflicts()+ObstacleConflicts(); }
		}

		/// <summary>
		/// Same sum as TotalEnergy but over a candidate array, which lets AnnealStep score a trial
		/// layout without touching the current labels.
		/// </summary>
		private int ComputeEnergy( LabelItem[] aryLabels)
		{
			return CountRectConflicts( aryLabels)+CountPointConflicts( aryLabels)+CountBoundConflicts( aryLabels)+CountObstacleConflicts( aryLabels);
		}

		public Rectangle Boundary
		{
			get { return boundary; }
			set { boundary = value; }
		}

		public Rectangle[] Obstacles
		{
			get { return obstacles; }
			set { obstacles = value; }
		}

		public Point[] Anchors
		{
			get { return anchors; }
			set { anchors = value; }
		}

		private int RectConflicts()
		{
			return CountRectConflicts( null);
		}

		/// <summary>
		/// Checks every ordered pair (i, j) with i different from j where e() is false for both, so
		/// a pair for which b() holds both ways is counted twice. Three such ordered hits give 3 ×
		/// rectConflictWeight = 6.
		/// </summary>
		private int CountRectConflicts( LabelItem[] aryLabels)
		{
			if ( aryLabels == null )
			{
				aryLabels = labels;
			}
			int iTotalConflicts = 0;
			int lblCount = aryLabels.Length;
			for ( int i = 0; i < lblCount; i++ )
			{
				if ( ! aryLabels[i].e() )
				{
					for ( int j = 0; j < lblCount; j++ )
					{
						if ( i != j && ! aryLabels[j].e() && aryLabels[j].b( aryLabels[i] ) )
						{
							aryLabels[i].awp ++;
							aryLabels[j].awp ++;
							iTotalConflicts ++;
						}
					}
				}
				else
				{
					iTotalConflicts += hiddenPenalty;
				}
 			}
			return iTotalConflicts * rectConflictWeight;
		}

		private int PointConflicts()
		{
			return CountPointConflicts( null);
		}

		/// <summary>
		/// Each hit adds pointConflictWeight to label j's tally but only one to the count, which is
		/// scaled once at the end: two hits give 8 × 2 = 16. Label j is tested whatever its e()
		/// returns.
		/// </summary>
		private int CountPointConflicts( LabelItem[] aryLabels)
		{
			if ( aryLabels == null )
			{
				aryLabels = labels;
			}
			int iTotalConflicts = 0;
			int lblCount = aryLabels.Length;
			for ( int i = 0; i < lblCount; i++ )
			{
				if ( ! aryLabels[i].e() )
				{
					for ( int j = 0; j < lblCount; j++ )
					{
						if ( i != j && aryLabels[j].a( aryLabels[i] ) )
						{
							aryLabels[j].awp += pointConflictWeight;
							iTotalConflicts ++;
						}
					}
				}
			}
			return pointConflictWeight * iTotalConflicts;
		}

		private int BoundConflicts()
		{
			return CountBoundConflicts( null);
		}

		/// <summary>
		/// Skipped while boundary is Rectangle.Empty, its default, so an unset boundary costs
		/// nothing; otherwise each label whose h() rectangle is not wholly inside adds one.
		/// </summary>
		private int CountBoundConflicts( LabelItem[] aryLabels)
		{
			if ( aryLabels == null )
			{
				aryLabels = labels;
			}
			int iTotalConflicts = 0;
			if ( !boundary.IsEmpty )
			{
				int lblCount = aryLabels.Length;
				for ( int i = 0; i < lblCount; i++ )
				{
					if ( ! aryLabels[i].e() && !boundary.Contains( aryLabels[i].h()) )
					{
						aryLabels[i].awp ++;
						iTotalConflicts ++;
					}
				}
			}
			return iTotalConflicts;
		}

		private int ObstacleConflicts()
		{
			return CountObstacleConflicts( null);
		}

		/// <summary>
		/// Adds one per label-obstacle pair whose rectangles intersect, so a label touching two
		/// obstacles costs two; a null Obstacles array disables the term.
		/// </summary>
		private int CountObstacleConflicts( LabelItem[] aryLabels)
		{
			if ( aryLabels == null )
			{
				aryLabels = labels;
			}
			int iTotalConflicts = 0;
			if ( obstacles != null )
			{
				int lblCount = aryLabels.Length;
				int iExclusionRectsCount = obstacles.Length;
				for ( int i = 0; i < lblCount; i ++ )
				{
					if ( ! aryLabels[i].e() )
					{
						for ( int j = 0; j < iExclusionRectsCount; j ++ )
						{
							if ( aryLabels[i].h().IntersectsWith( obstacles[j] ) )
							{
								aryLabels[i].awp ++;
								iTotalConflicts ++;
							}
						}
					}
				}
			}
			return iTotalConflicts;
		}

		/// <summary>
		/// Rebuilds one label's tally from zero: two per a() hit, one on both labels per b() hit,
		/// one for leaving a non-empty boundary. The returned count adds two per b() hit and one
		/// for the boundary, leaving out a() hits.
		/// </summary>
		private int UpdateLabelConflicts( LabelItem[] aryLabels, int index)
		{
			int conflictCount = 0;
			aryLabels[index].awp = 0;
			int lblCount = aryLabels.Length;
			for ( int i = 0; i < lblCount; i++ )
			{
				if ( index != i )
				{
					if ( aryLabels[index].a( aryLabels[i] ) )
					{
						aryLabels[index].awp += 2;
					}
					if ( aryLabels[i].b( aryLabels[index] ) )
					{
						aryLabels[index].awp ++;
						aryLabels[i].awp ++;
						conflictCount += 2;
					}
				}
			}
			if ( !boundary.IsEmpty && !boundary.Contains( aryLabels[index].h() ) )
			{
				aryLabels[index].awp ++;
				conflictCount ++;
			}
			return conflictCount;
		}

		private Rectangle boundary = Rectangle.Empty;

		/// <summary>
		/// Fixed seed, so the same labels and settings give the same annealing result on every run.
		/// </summary>
		private Random random = new Random( 42 );

		/// <summary>
		/// Point conflicts weigh four times as much as rectangle overlaps (8 against 2); boundary,
		/// obstacle and anchor conflicts count one each.
		/// </summary>
		private int pointConflictWeight = 8;

		private int rectConflictWeight = 2;

		private int maxIterations = 500;

		/// <summary>
		/// Number of consecutive refused moves after cooling begins that ends the annealing run.
		/// </summary>
		private int maxRejections = 10;

		public void ApplySettings( AutoLabelArrangement arrangement)
		{
			this.options = arrangement.ajp;
			this.maxIterations = arrangement.b;
			this.arrangeMode = arrangement.d;
			this.labelOffset = arrangement.c;
		}

		/// <summary>
		/// With no option bits set besides 256, all sixteen placements are offered in a fixed
		/// order. Otherwise each set bit adds its pair in the order the tests appear, so options 1
		/// | 4 give a, i, c, k. Greedy placement breaks ties by this order.
		/// </summary>
		private LabelPlacement[] GetPlacements()
		{
			if ( ((int)this.options & ~256) == 0)
			{
				return new LabelPlacement[]
				{
					LabelPlacement.c,
					LabelPlacement.k,
					LabelPlacement.g,
					LabelPlacement.o,
					LabelPlacement.f,
					LabelPlacement.n,
					LabelPlacement.b,
					LabelPlacement.j,
					LabelPlacement.d,
					LabelPlacement.l,
					LabelPlacement.a,
					LabelPlacement.i,
					LabelPlacement.h,
					LabelPlacement.p,
					LabelPlacement.e,
					LabelPlacement.m
				};
			}
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			if (((int)this.options & 1)>0) 
			{
				arrayList.Add(LabelPlacement.a);
				arrayList.Add(LabelPlacement.i);
			}
			if (((int)this.options & 2)>0) 
			{
				arrayList.Add(LabelPlacement.b);
				arrayList.Add(LabelPlacement.j);
			}
			if (((int)this.options & 8)>0) 
			{
				arrayList.Add(LabelPlacement.d);
				arrayList.Add(LabelPlacement.l);
			}
			if (((int)this.options & 4)>0) 
			{
				arrayList.Add(LabelPlacement.c);
				arrayList.Add(LabelPlacement.k);
			}
			if (((int)this.options & 64)>0) 
			{
				arrayList.Add(LabelPlacement.g);
				arrayList.Add(LabelPlacement.o);
			}
			if (((int)this.options & 32)>0) 
			{
				arrayList.Add(LabelPlacement.f);
				arrayList.Add(LabelPlacement.n);
			}
			if (((int)this.options & 128)>0) 
			{
				arrayList.Add(LabelPlacement.h);
				arrayList.Add(LabelPlacement.p);
			}
			if (((int)this.options & 16)>0) 
			{
				arrayList.Add(LabelPlacement.e);
				arrayList.Add(LabelPlacement.m);
			}
			LabelPlacement[] locationArray = new LabelPlacement[arrayList.Count];
			arrayList.CopyTo(locationArray);
			return locationArray; 
		}

		/// <summary>
		/// Mode a runs the greedy pass and mode b the annealing; any other value leaves the labels
		/// as they are.
		/// </summary>
		public void Run()
		{
			switch(this.arrangeMode) 
			{
				case ArrangeMode.a:
				{
					RunGreedy();
					break;
				}
				case ArrangeMode.b:
					RunAnnealing();
					break;
			}
		}

		/// <summary>
		/// Builds a trial layout from fresh copies, moves each copy whose tally is positive to a
		/// random allowed placement, then zeroes all tallies so scoring the trial rebuilds them. A
		/// trial no worse than currentEnergy is taken; a worse one is taken with probability
		/// exp(-ΔE / temperature), or 0.333333 at temperature zero. With ΔE = 4 and temperature 4
		/// that is about 0.37. currentEnergy changes only on acceptance, but ΔE is returned either
		/// way.
		/// </summary>
		private int AnnealStep(double temperature, ref int currentEnergy, bool cooling)
		{
			int lblCount = labels.Length;
			LabelItem[] deepCopyLabelsArray = new LabelItem[lblCount];
			for ( int i = 0; i < lblCount; i++ )
			{
				deepCopyLabelsArray[i] = new LabelItem( labels[i].b(), labels[i].c(), labelOffset);
				deepCopyLabelsArray[i].b( labels[i].d() );
				deepCopyLabelsArray[i].awp = labels[i].awp;
				deepCopyLabelsArray[i].i = labels[i].i;
				deepCopyLabelsArray[i].j = labels[i].j;
				deepCopyLabelsArray[i].a(labels[i].g());
			}
			for ( int i = 0; i < lblCount; i++ )
			{
				if ( deepCopyLabelsArray[i].awp > 0 )
				{
					deepCopyLabelsArray[i].b( placements[random.Next( placements.Length)] );
				}
			}
			for ( int i = 0; i < lblCount; i++ )
			{
				deepCopyLabelsArray[i].awp = 0;
			}
			int totalEnergy = ComputeEnergy( deepCopyLabelsArray);
			if ( totalEnergy <= currentEnergy )
			{
				labels = deepCopyLabelsArray;
				lastAccepted = true;
			}
			else
			{
				double dblPowExp = temperature == 0 ? 0.333333 : Math.Exp( -(totalEnergy - currentEnergy)/ temperature);
				if ( random.NextDouble()< dblPowExp )
				{
					// Before an uphill move is taken, the layout being left is remembered if it
					// beats the best energy seen, so RunAnnealing can return to it.
					if ( bestLabels == null || currentEnergy < bestEnergy )
					{
						bestLabels =  labels;
						bestEnergy = currentEnergy;
					}
					labels = deepCopyLabelsArray;
					lastAccepted = true;
				}
				else
				{
					lastAccepted = false;
				}
			}
			int deltaE = totalEnergy - currentEnergy;
			if ( lastAccepted )
			{
				currentEnergy = totalEnergy ;
			}
			return deltaE;
		}

		/// <summary>
		/// Runs 50 warm-up steps at temperature zero, recording each positive ΔE. At step 50 the
		/// start temperature becomes the mean recorded ΔE divided by ln 3, so an average uphill
		/// move again passes one time in three: deltas of 6 and 12 give 9 / 1.0986 ≈ 8.19. After
		/// that the temperature drops by a tenth per step.
		/// </summary>
		private int RunAnnealing()
		{
			ArrayList deltaEArrayList = new ArrayList();
			double dblAverage = 0;
			int iCoolingHistory = 0;
			bestEnergy = int.MaxValue;
			int i = 0;
			// Reading TotalEnergy here also fills the labels' tallies, which the first AnnealStep
			// uses to pick the labels to move.
			int totalConflicts = TotalEnergy;
			placements = GetPlacements();
			long lInitTicks = DateTime.Now.Ticks;
			for ( ; i < maxIterations; i++ )
			{
				if ( i < 50 )
				{
					int iDeltaE = AnnealStep( dblAverage, ref totalConflicts, false);
					if ( iDeltaE>0 )
					{
						deltaEArrayList.Add( iDeltaE );
					}
					if ( i == 10 )
					{
						// Average ticks per step over the first ten steps, reported by GetStatus.
						cycleTime = (DateTime.Now.Ticks - lInitTicks) /10;
					}
				}
				else
				{
					if ( dblAverage == 0 )
					{
						foreach (int value in deltaEArrayList)
						{
							dblAverage += value;
						}
						dblAverage /= deltaEArrayList.Count * Math.Log( 3);
					}
					AnnealStep( dblAverage, ref totalConflicts, true);
					if ( lastAccepted )
					{
						iCoolingHistory = 0;
					}
					else
					{
						iCoolingHistory ++;
						if ( iCoolingHistory >= maxRejections )
						{
							break;
						}
					}
					dblAverage *= 0.9;
				}
				// A zero-energy layout cannot improve, so the loop ends early.
				if ( totalConflicts == 0 )
				{
					break;
				}
			}
			// Ends on the remembered best layout if the final one scores worse.
			if ( totalConflicts > bestEnergy )
			{
				labels = bestLabels;
			}
			return i;
		}

		/// <summary>
		/// Sorts labels with their own comparison, then places them one by one, each scored only
		/// against labels before it. The first placement with the lowest energy wins; if that
		/// energy is zero the label takes it, otherwise a(true) is called and the label stays at
		/// the last placement tried.
		/// </summary>
		private void RunGreedy()
		{
			placements = GetPlacements();
			int iLocsCount = placements.Length ;
			Array.Sort( labels );
			for (int i = 0; i < labels.Length; i++ )
			{
				int iMinEnergy = int.MaxValue;
				int iMinLoc = 0;
				for ( int j = 0; j < iLocsCount; j++ )
				{
					labels[i].b( placements[j]);
					int iCurrentEnergy = ComputeLabelEnergy( labels, i);
					if ( iCurrentEnergy < iMinEnergy )
					{
						iMinEnergy = iCurrentEnergy;
						iMinLoc = j;
					}
				}
				if ( iMinEnergy == 0 )
				{
					labels[i].b( placements[iMinLoc]);
				}
				else
				{
					labels[i].a( true);
				}
			}

		}

		/// <summary>
		/// Scores one label against those before it: 8 per a() hit, 2 per b() hit with a label
		/// whose e() is false, plus one for leaving the boundary, per intersecting obstacle and per
		/// anchor inside h(). Overlapping one earlier label and one obstacle gives 2 + 1 = 3.
		/// </summary>
		private int ComputeLabelEnergy( LabelItem[] aryLabels, int index)
		{
			int energy = 0;
			LabelItem refLbl = aryLabels[index];
			for ( int i = 0; i < index; i++ )
			{
				if ( refLbl.a( aryLabels[i] ) )
				{
					energy += pointConflictWeight;
				}
				if ( ! aryLabels[i].e() && refLbl.b( aryLabels[i] ) )
				{
					energy += rectConflictWeight;
				}
			}
			if ( ! boundary.IsEmpty && !boundary.Contains( refLbl.h()))
			{
				energy ++;
			}
			if ( obstacles != null )
			{
				int iExclusionRectsCount = obstacles.Length;
				for ( int i = 0; i < iExclusionRectsCount; i ++ )
				{
					if ( refLbl.h().IntersectsWith( obstacles[i] ) )
					{
						energy ++;
					}
				}
			}
			if ( anchors != null )
			{
				int iPointsCount = anchors.Length;
				for ( int i = 0; i < iPointsCount; i ++ )
				{
					if ( refLbl.h().Contains( anchors[i] ) )
					{
						energy ++;
					}
				}
			}
			return energy;
		}

		/// <summary>
		/// Each line reruns its counters, which keep adding to the labels' tallies.
		/// </summary>
		public string[] GetStatus()
		{
			return new string[] 
			{
				string.Format("Total energy = {0}", TotalEnergy),
				string.Format("Rect conflicts = {0}", RectConflicts()),
				string.Format("Point conflicts= {0}", PointConflicts()),
				string.Format("Bound conflicts = {0}", BoundConflicts()),
				string.Format("Last Iteration = {0}", lastAccepted),
				string.Format("Cycle time = {0}", cycleTime)
			};
		}

		/// <summary>
		/// Unseeded, unlike the annealer, so each call differs; Random.Next excludes its upper
		/// bound, so points fall within [Left, Right) and [Top, Bottom).
		/// </summary>
		public static LabelItem[] CreateRandomLabels(int count, Rectangle area, Size labelSize)
		{
			Random rnd = new Random();
			LabelItem[] aryLbls = new LabelItem[count];
			for ( int i=0; i< count; i++ )
			{
				Point pt = new Point( rnd.Next( area.Left, area.Right), rnd.Next( area.Top, area.Bottom));
				aryLbls[i] = new LabelItem( pt, labelSize, 10 );
			}
			return aryLbls;
		}

		private ArrangeMode arrangeMode;

		private LabelItem[] labels;

		private LabelPlacement[] placements ;

		private LabelItem[] bestLabels;

		private bool lastAccepted;

		private long cycleTime;

		private int bestEnergy;

		private Rectangle[] obstacles;

		private Point[] anchors;

		private int hiddenPenalty;

		private LabelOptions options;

		private int labelOffset = 10;

	}
}

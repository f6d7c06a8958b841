/*
 * Turns the predecessor dependencies between task bars in a chart view into small drawing items
 * (lines, turns, line-turns and arrows). Each item is filed under the row whose band it lies in,
 * so one row can be painted, printed or hit-tested on its own. Prepare must run first: it reads
 * visibility, row bounds, bar rectangles and styles from the chart and replaces every per-row list
 * in one pass. DrawRow and GetPredecessorAtPoint return quietly until then, while PrintRow reads
 * the lists without that check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.RenvaLin
{
	internal class LinkData
	{

		/// <summary>
		/// A list that refuses any item that Coinsides matches against an item it already holds, so
		/// a segment shared by several link paths is stored once; each Add scans the whole list.
		/// </summary>
		private class ListHelper : List<LinkItem>
		{
			/// <summary>
			/// This has the same signature as List.Add, so the duplicate check runs only when the
			/// call is made through a ListHelper reference, which is how every call in this class
			/// is made.
			/// </summary>
			public void Add(LinkItem item)
			{
				foreach (LinkItem link in this)
				{
					if (item.Coinsides(link)) return;
				}
				base.Add(item);
			}
		};

		/// <summary>
		/// One list per chart row, indexed like _chart.Rows. An entry is null for row 0, for any
		/// row hidden at the last Prepare, and for every row before Prepare has run.
		/// </summary>
		private ListHelper[] _links;
		/// <summary>
		/// Supplies rows, bar rectangles, bar styles, the scroll position and the date-to-x
		/// conversion.
		/// </summary>
		private ChartView _chart;

		internal LinkData(ChartView chart)
		{
			_chart = chart;
		}

		/// <summary>
		/// Builds all link paths in two passes. The first pass records each visible row's task, bar
		/// rectangle and bar colour. The second pass, for each task with a bar, finds the rows of
		/// its predecessors and routes a path from the predecessor bar to the task bar, splitting
		/// it into per-row pieces.
		/// </summary>
		internal void Prepare()
		{
			C1.Win.BrateTra.RowCollection rows = _chart.Rows;

			int rowCount = _chart.Rows.Count;
			// All four arrays are indexed by row number, so a row index found for a task can be
			// used directly in each of them.
			ListHelper[] links = new ListHelper[rowCount];
			Rectangle[] rects = new Rectangle[rowCount];
			BaseTask[] tasks = new BaseTask[rowCount];
			Color[] colors = new Color[rowCount];

			// The field takes the new array before it is filled, so the old lists are dropped even
			// if filling stops partway.
			_links = links;

			int x, y;

			//collect all tasks, rects and create links lists
			for (int i = 1; i < rowCount; i++)
			{
				// A hidden row keeps null in both links and tasks. The routing code below tests
				// links[h] for null to step over hidden rows lying between two bars.
				if (rows[i].Visible == false) continue;

				BaseTask task = rows[i].DataSource as BaseTask;
				// rects and colors are filled only for tasks whose bar is shown and has a type;
				// the second pass applies the same test before it reads them.
				if (task != null && task.HideBar == false)
				{
					BarType type = task.IdentifyBarType();
					if(type != BarType.None)
					{
						BarStyle taskStyle = task.GetStyle(type);
						rects[i] = _chart.GetTaskRectsDirect(rows[i], task, type, taskStyle, true)[0];
						colors[i] = taskStyle.BarColor;
					}
				}

				// Every visible row gets a list, even when it has no task or no bar, so vertical
				// link segments can pass through it.
				links[i] = new ListHelper();
				tasks[i] = task;
			};

			//set links lines and arrows coordinates
			for (int i = 1; i < rowCount; i++)
			{
				BaseTask task = tasks[i];
				// tasks[i] is set only for visible rows, so links[i] here, and links[k] for a
				// matched predecessor below, always hold a list.
				if (task == null || task.HideBar || task.IdentifyBarType() == BarType.None) continue;

				Rectangle r1 = rects[i];
				// Vertical middle of the task bar, where arrows entering from the side meet it;
				// for a bar with Top 20 and Bottom 30, y1 is 25.
				int y1 = (r1.Top + r1.Bottom) >> 1;

				PredecessorCollection preds = task.Predecessors;
				// Predecessors are walked from last to first. When two items coincide, the one
				// from the later predecessor is the one the list keeps.
				for (int j = preds.Count - 1; j >= 0; j--)
				{
					Predecessor p = preds[j];
					int taskid = p.PredecessorTaskID;

					// The search does not stop at the first match, so every row whose task carries
					// the predecessor ID gets its own link.
					for (int k = 1; k < rowCount; k++)
					{
						BaseTask task2 = tasks[k];
						if (task2 == null || task2.HideBar || task2.ID != taskid || task2.IdentifyBarType() == BarType.None) continue;

						Rectangle r2 = rects[k];
						int y2 = (r2.Top + r2.Bottom) >> 1;

						// for inactive bars task.Inactive will be true
						Color linkColor = colors[task.Inactive ? i : k];

						// Whatever the type, horizontal pieces run either at a bar's middle or
						// along the bottom pixel line (Bottom - 1) of the upper of two
						// neighbouring rows. Vertical pieces are cut at row edges so each part
						// goes to the list of the row it crosses. Most corners are stored both as
						// a LinkTurn and as a LinkLineTurn.
						switch (p.PredecessorType)
						{
							case PredecessorType.FinishToStart:
                                // R1 - rectangle of the task
								// R2 - rectangle of predecessor task
								if (r1.Left >= r2.Right)
								{
									// direct links
									x = r2.Right + 4;
									// The column for the vertical drop is the larger of r2.Right +
									// 4 and r1.Left. With r2.Right 100 and r1.Left 150, x is 150;
									// with r1.Left 102, x is 104.
									if (x < r1.Left) x = r1.Left;

									links[k].Add(new LinkLine(p, linkColor, r2.Right, y2, x - 2, y2));

									// k > i means the predecessor lies in a lower row. The path
									// turns upward, climbs through the rows between, and ends in
									// an Up arrow at the bottom of the task bar; the else branch
									// mirrors this downward into the bar's top.
									if (k > i)
									{
										links[k].Add(new LinkTurn(p, linkColor, x - 1, y2 - 1));
										links[k].Add(new LinkLineTurn(p, linkColor, x - 2, y2, x, y2 - 2));

										y = rows[k].Top;
										links[k].Add(new LinkLine(p, linkColor, x, y2 - 2, x, y));

										int h = k - 1;

										// Each visible row strictly between the two bars gets a
										// full-height vertical piece from its bottom line to its
										// top.
										for (; h > i; h--)
										{
											if (links[h] != null)
												links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, rows[h].Top));
										}

										// After the loop h equals i, so this final piece and the
										// arrow go into the task's own row.
										if (links[h] != null)
										{
											links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, r1.Bottom));
											links[h].Add(new LinkArrow(p, linkColor, x, r1.Bottom, LinkArrowDirection.Up));
										}
									}
									else
									{
										links[k].Add(new LinkTurn(p, linkColor, x - 1, y2 + 1));
										links[k].Add(new LinkLineTurn(p, linkColor, x - 2, y2, x, y2 + 2));

										y = rows[k].Bottom - 1;
										links[k].Add(new LinkLine(p, linkColor, x, y2 + 2, x, y));

										int h = k + 1;

										for (; h < i; h++)
										{
											if (links[h] != null)
												links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, rows[h].Bottom - 1));
										}

										if (links[h] != null)
										{
											links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, r1.Top - 1));
											links[h].Add(new LinkArrow(p, linkColor, x, r1.Top, LinkArrowDirection.Down));
										}
									}
								}
								else
								{
									// return links
									x = r2.Right + 4;

									links[k].Add(new LinkLine(p, linkColor, r2.Right, y2, x - 2, y2));

									// x2 is a column left of the task start, leaving room for the
									// arrow depth plus a five-pixel gap. The path comes back to it
									// along a row boundary because the task starts before the
									// predecessor ends.
									int x2 = r1.Left - 5 - Preset.LinkArrowDepth;

									if (k > i)
									{										
										// under
										y = rows[k].Top;

										links[k].Add(new LinkTurn(p, linkColor, x - 1, y2 - 1));
										links[k].Add(new LinkLineTurn(p, linkColor, x - 2, y2, x, y2 - 2));
										
										links[k].Add(new LinkLine(p, linkColor, x, y2 - 2, x, y + 1));
										links[k].Add(new LinkTurn(p, linkColor, x - 1, y));
										links[k].Add(new LinkLineTurn(p, linkColor, x, y + 1, x - 2, y));

										int h = k - 1;

										// The empty-body loop stops at the nearest visible row
										// above k, or at i. The horizontal jog back to x2 runs
										// along that row's bottom line.
										for (; links[h] == null && h > i; h--) ;

										y = rows[h].Bottom - 1;

										if (links[h] != null)
										{
											links[h].Add(new LinkLine(p, linkColor, x - 2, y, x2 + 2, y));
											links[h].Add(new LinkTurn(p, linkColor, x2 + 1, y - 1));
											links[h].Add(new LinkLineTurn(p, linkColor, x2 + 2, y, x2, y));
										}

										// Lowering y by two starts the first vertical piece below
										// the corner just placed at x2.
										y-=2;
				
										// Each step down to i gives the current row a vertical
										// piece at x2, then moves y to the bottom line of the row
										// above.
										while (h > i)
										{
											if (links[h] != null)
											{
												links[h].Add(new LinkLine(p, linkColor, x2, y, x2, rows[h].Top));
											}

											h--;
											y = rows[h].Bottom - 1;
										}

										// The loop has reached the task's row, where the path
										// bends right at y1 and ends in a Right arrow just before
										// r1.Left.
										links[h].Add(new LinkLine(p, linkColor, x2, y, x2, y1 + 2));
										links[h].Add(new LinkTurn(p, linkColor, x2 + 1, y1 + 1));
										links[h].Add(new LinkLineTurn(p, linkColor, x2, y1 + 2, x2 + 2, y1));
										links[h].Add(new LinkLine(p, linkColor, x2 + 2, y1, r1.Left - 1, y1));
										links[h].Add(new LinkArrow(p, linkColor, r1.Left, y1, LinkArrowDirection.Right));		
									}
									else
									{
										// over
										y = rows[k].Bottom - 1;

										// Predecessor above the task: the jog to x2 runs along the
										// bottom line of the predecessor's own row k.
										links[k].Add(new LinkTurn(p, linkColor, x - 1, y2 + 1));
										links[k].Add(new LinkLineTurn(p, linkColor, x - 2, y2, x, y2 + 2));
										
										links[k].Add(new LinkLine(p, linkColor, x, y2 + 2, x, y - 2));
										links[k].Add(new LinkTurn(p, linkColor, x - 1, y - 1));
										links[k].Add(new LinkLineTurn(p, linkColor, x, y - 2, x - 2, y));
										links[k].Add(new LinkLine(p, linkColor, x - 2, y, x2 + 2, y));

										int h = k + 1;

										// The empty-body loop finds the nearest visible row below
										// k, or stops at i; that row receives the corner where the
										// path turns down at x2.
										for (; links[h] == null && h < i; h++) ;
										
										y = rows[h].Top;

										if (links[h] != null)
										{
											links[h].Add(new LinkTurn(p, linkColor, x2 + 1, y));
											links[h].Add(new LinkLineTurn(p, linkColor, x2 + 2, y, x2, y));
										}

										// Raising y by one starts the vertical piece just under
										// the corner drawn on the row's top line.
										y++;

										while (h < i)
										{
											if (links[h] != null)
											{
												links[h].Add(new LinkLine(p, linkColor, x2, y, x2, rows[h].Bottom - 1));
											}

											h++;
											y = rows[h].Top;
										}

										// This continue goes on to the next candidate row k;
										// nothing follows the switch, so the effect is the same as
										// leaving it.
										if (links[h] == null) continue;

										links[h].Add(new LinkLine(p, linkColor, x2, y, x2, y1 - 2));
										links[h].Add(new LinkTurn(p, linkColor, x2 + 1, y1 - 1));
										links[h].Add(new LinkLineTurn(p, linkColor, x2, y1 - 2, x2 + 2, y1));
										links[h].Add(new LinkLine(p, linkColor, x2 + 2, y1, r1.Left - 1, y1));
										links[h].Add(new LinkArrow(p, linkColor, r1.Left, y1, LinkArrowDirection.Right));		
									}
								}
								break;

							// The column lies right of both bar ends, with room for the arrow.
							// With r2.Right 100 and r1.Right 120, x is the larger of 104 and 124 +
							// LinkArrowDepth, so 124 + LinkArrowDepth.
							case PredecessorType.FinishToFinish:
                                // R1 - rectangle of the task
                                // R2 - rectangle of predecessor task
                                x = Math.Max(r2.Right + 4, r1.Right + Preset.LinkArrowDepth + 4);

                                links[k].Add(new LinkLine(p, linkColor, r2.Right, y2, x - 2, y2));

                                // Both routes end with a Left arrow pointing at the task's right
                                // end, entering from above or below like the finish-to-start case.
                                if (k > i)
                                {
                                    links[k].Add(new LinkTurn(p, linkColor, x - 1, y2 - 1));
                                    links[k].Add(new LinkLineTurn(p, linkColor, x - 2, y2, x, y2 - 2));

                                    y = rows[k].Top;
                                    links[k].Add(new LinkLine(p, linkColor, x, y2 - 2, x, y));

                                    int h = k - 1;

                                    for (; h > i; h--)
                                    {
                                        if (links[h] != null)
                                            links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, rows[h].Top));
                                    }

                                    if (links[h] != null)
                                    {
                                        links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, y1 + 2));
                                        links[h].Add(new LinkTurn(p, linkColor, x - 1, y1 + 1));
                                        links[h].Add(new LinkLineTurn(p, linkColor, x, y1 + 2, x - 2, y1));
                                        links[h].Add(new LinkLine(p, linkColor, x - 2, y1, r1.Right, y1));
                                        links[h].Add(new LinkArrow(p, linkColor, r1.Right, y1, LinkArrowDirection.Left));
                                    }
                                }
                                else
                                {
                                    links[k].Add(new LinkTurn(p, linkColor, x - 1, y2 + 1));
                                    links[k].Add(new LinkLineTurn(p, linkColor, x - 2, y2, x, y2 + 2));

                                    y = rows[k].Bottom - 1;
                                    links[k].Add(new LinkLine(p, linkColor, x, y2 + 2, x, y));

                                    int h = k + 1;

                                    for (; h < i; h++)
                                    {
                                        if (links[h] != null)
                                            links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, rows[h].Bottom - 1));
                                    }

                                    if (links[h] != null)
                                    {
                                        links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, y1 - 2));
                                        links[h].Add(new LinkTurn(p, linkColor, x - 1, y1 - 1));
                                        links[h].Add(new LinkLineTurn(p, linkColor, x, y1 - 2, x - 2, y1));
                                        links[h].Add(new LinkLine(p, linkColor, x - 2, y1, r1.Right, y1));
                                        links[h].Add(new LinkArrow(p, linkColor, r1.Right, y1, LinkArrowDirection.Left));
                                    }
                                }
								break;

							// The column lies left of both bar starts. With r2.Left 60 and r1.Left
							// 80, x is the smaller of 55 and 75 - LinkArrowDepth. The line leaves
							// the predecessor from its left edge and the path ends in a Right
							// arrow at the task start.
							case PredecessorType.StartToStart:
                                // R1 - rectangle of the task
                                // R2 - rectangle of predecessor task
                                x = Math.Min(r2.Left - 5, r1.Left - Preset.LinkArrowDepth - 5);

                                links[k].Add(new LinkLine(p, linkColor, r2.Left - 1, y2, x + 2, y2));

                                if (k > i)
                                {
                                    links[k].Add(new LinkTurn(p, linkColor, x + 1, y2 - 1));
                                    links[k].Add(new LinkLineTurn(p, linkColor, x + 2, y2, x, y2 - 2));

                                    y = rows[k].Top;
                                    links[k].Add(new LinkLine(p, linkColor, x, y2 - 2, x, y));

                                    int h = k - 1;

                                    for (; h > i; h--)
                                    {
                                        if (links[h] != null)
                                            links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, rows[h].Top));
                                    }

                                    if (links[h] != null)
                                    {
                                        links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, y1 + 2));
                                        links[h].Add(new LinkTurn(p, linkColor, x + 1, y1 + 1));
                                        links[h].Add(new LinkLineTurn(p, linkColor, x, y1 + 2, x + 2, y1));
                                        links[h].Add(new LinkLine(p, linkColor, x + 2, y1, r1.Left - 1, y1));
                                        links[h].Add(new LinkArrow(p, linkColor, r1.Left, y1, LinkArrowDirection.Right));
                                    }
                                }
                                else
                                {
                                    links[k].Add(new LinkTurn(p, linkColor, x + 1, y2 + 1));
                                    links[k].Add(new LinkLineTurn(p, linkColor, x + 2, y2, x, y2 + 2));

                                    y = rows[k].Bottom - 1;
                                    links[k].Add(new LinkLine(p, linkColor, x, y2 + 2, x, y));

                                    int h = k + 1;

                                    for (; h < i; h++)
                                    {
                                        if (links[h] != null)
                                            links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, rows[h].Bottom - 1));
                                    }

                                    if (links[h] != null)
                                    {
                                        links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, y1 - 2));
                                        links[h].Add(new LinkTurn(p, linkColor, x + 1, y1 - 1));
                                        links[h].Add(new LinkLineTurn(p, linkColor, x, y1 - 2, x + 2, y1));
                                        links[h].Add(new LinkLine(p, linkColor, x + 2, y1, r1.Left - 1, y1));
                                        links[h].Add(new LinkArrow(p, linkColor, r1.Left, y1, LinkArrowDirection.Right));
                                    }
                                }
								break;

							// x is a column right of the task end with room for a Left arrow, and
							// x3 is five pixels left of the predecessor start.
							case PredecessorType.StartToFinish:
                                // R1 - rectangle of the task
                                // R2 - rectangle of predecessor task
                                x = r1.Right + Preset.LinkArrowDepth + 4;

                                int x3 = r2.Left - 5;

                                // The direct route is used when the task ends far enough left of
                                // the predecessor's start, for example r1.Right 40 and r2.Left 100
                                // with a small arrow depth. Otherwise the path first drops at x3,
                                // then jogs right along a row boundary to x.
                                if (x <= x3)
                                {
                                    // direct links

                                    links[k].Add(new LinkLine(p, linkColor, r2.Left - 1, y2, x + 2, y2));

                                    if (k > i)
                                    {
                                        links[k].Add(new LinkTurn(p, linkColor, x + 1, y2 - 1));
                                        links[k].Add(new LinkLineTurn(p, linkColor, x + 2, y2, x, y2 - 2));

                                        y = rows[k].Top;
                                        links[k].Add(new LinkLine(p, linkColor, x, y2 - 2, x, y));

                                        int h = k - 1;

                                        for (; h > i; h--)
                                        {
                                            if (links[h] != null)
                                                links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, rows[h].Top));
                                        }

                                        if (links[h] != null)
                                        {
                                            links[h].Add(new LinkLine(p, linkColor, x, rows[h].Bottom - 1, x, y1 + 2));
                                            links[h].Add(new LinkTurn(p, linkColor, x - 1, y1 + 1));
                                            links[h].Add(new LinkLineTurn(p, linkColor, x, y1 + 2, x - 2, y1));
                                            links[h].Add(new LinkLine(p, linkColor, x - 2, y1, r1.Right, y1));
                                            links[h].Add(new LinkArrow(p, linkColor, r1.Right, y1, LinkArrowDirection.Left));
                                        }
                                    }
                                    else
                                    {
                                        links[k].Add(new LinkTurn(p, linkColor, x + 1, y2 + 1));
                                        links[k].Add(new LinkLineTurn(p, linkColor, x + 2, y2, x, y2 + 2));

                                        y = rows[k].Bottom - 1;
                                        links[k].Add(new LinkLine(p, linkColor, x, y2 + 2, x, y));

                                        int h = k + 1;

                                        for (; h < i; h++)
                                        {
                                            if (links[h] != null)
                                                links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, rows[h].Bottom - 1));
                                        }

                                        if (links[h] != null)
                                        {
                                            links[h].Add(new LinkLine(p, linkColor, x, rows[h].Top, x, y1 - 2));
                                            links[h].Add(new LinkTurn(p, linkColor, x - 1, y1 - 1));
                                            links[h].Add(new LinkLineTurn(p, linkColor, x, y1 - 2, x - 2, y1));
                                            links[h].Add(new LinkLine(p, linkColor, x - 2, y1, r1.Right, y1));
                                            links[h].Add(new LinkArrow(p, linkColor, r1.Right, y1, LinkArrowDirection.Left));
                                        }
                                    }
                                }
                                else
                                {
                                    // return links

                                    links[k].Add(new LinkLine(p, linkColor, r2.Left - 1, y2, x3 + 2, y2));

                                    if (k > i)
                                    {
                                        y = rows[k].Top;

                                        links[k].Add(new LinkTurn(p, linkColor, x3 + 1, y2 - 1));
                                        links[k].Add(new LinkLineTurn(p, linkColor, x3 + 2, y2, x3, y2 - 2));

                                        links[k].Add(new LinkLine(p, linkColor, x3, y2 - 2, x3, y + 1));
                                        links[k].Add(new LinkTurn(p, linkColor, x3 + 1, y));

                                        int h = k - 1;

                                        // The empty-body loop finds the nearest visible row above
                                        // k, or stops at i. The jog from x3 to x runs along that
                                        // row's bottom line.
                                        for (; links[h] == null && h > i; h--) ;

                                        y = rows[h].Bottom - 1;

                                        if (links[h] != null)
                                        {
                                            links[h].Add(new LinkLine(p, linkColor, x3 + 2, y, x - 2, y));
                                            links[h].Add(new LinkTurn(p, linkColor, x - 1, y - 1));
                                            links[h].Add(new LinkLineTurn(p, linkColor, x - 2, y, x, y));
                                        }

                                        y -= 2;

                                        while (h > i)
                                        {
                                            if (links[h] != null)
                                            {
                                                links[h].Add(new LinkLine(p, linkColor, x, y, x, rows[h].Top));
                                            }

                                            h--;
                                            y = rows[h].Bottom - 1;
                                        }

                                        if (links[h] != null)
                                        {
                                            links[h].Add(new LinkLine(p, linkColor, x, y, x, y1 + 2));
                                            links[h].Add(new LinkTurn(p, linkColor, x - 1, y1 + 1));
                                            links[h].Add(new LinkLineTurn(p, linkColor, x, y1 + 2, x - 2, y1));
                                            links[h].Add(new LinkLine(p, linkColor, x - 2, y1, r1.Right, y1));
                                            links[h].Add(new LinkArrow(p, linkColor, r1.Right, y1, LinkArrowDirection.Left));
                                        }
                                    }
                                    else
                                    {
                                        y = rows[k].Bottom - 1;

                                        links[k].Add(new LinkTurn(p, linkColor, x3 + 1, y2 + 1));
                                        links[k].Add(new LinkLineTurn(p, linkColor, x3 + 2, y2, x3, y2 + 2));
                                        links[k].Add(new LinkLine(p, linkColor, x3, y2 + 2, x3, y - 2));
                                        links[k].Add(new LinkTurn(p, linkColor, x3 + 1, y - 1));
                                        links[k].Add(new LinkLineTurn(p, linkColor, x3, y - 2, x3 + 2, y));
                                        links[k].Add(new LinkLine(p, linkColor, x3 + 2, y, x - 2, y));

                                        int h = k + 1;

                                        // The empty-body loop finds the nearest visible row below
                                        // k, or stops at i, to take the corner at x on its top
                                        // line.
                                        for (; links[h] == null && h < i; h++) ;

                                        y = rows[h].Top;

                                        if (links[h] != null)
                                        {
                                            links[h].Add(new LinkTurn(p, linkColor, x - 1, y));
                                            links[h].Add(new LinkLineTurn(p, linkColor, x - 2, y, x, y));
                                        }

                                        y++;

                                        while (h < i)
                                        {
                                            if (links[h] != null)
                                            {
                                                links[h].Add(new LinkLine(p, linkColor, x, y, x, rows[h].Bottom - 1));
                                            }

                                            h++;
                                            y = rows[h].Top;
                                        }

										// As in the finish-to-start branch, this continue only
										// ends the work for this candidate row.
										if (links[h] == null) continue;

										links[h].Add(new LinkLine(p, linkColor, x, y, x, y1 - 2));
										links[h].Add(new LinkTurn(p, linkColor, x - 1, y1 - 1));
										links[h].Add(new LinkLineTurn(p, linkColor, x, y1 - 2, x - 2, y1));
										links[h].Add(new LinkLine(p, linkColor, x - 2, y1, r1.Right, y1));
                                        links[h].Add(new LinkArrow(p, linkColor, r1.Right, y1, LinkArrowDirection.Left));
                                    }
								}
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Paints the stored items of one row using the chart's scroll position. It does nothing
		/// before Prepare, and a row without a list, such as a hidden row, draws nothing.
		/// </summary>
		internal void DrawRow(Graphics g, int rowIndex)
		{
			if(_links == null) return;
			if (_links[rowIndex] != null)
			{
				Point pos = _chart.ScrollPosition;

				foreach (LinkItem item in _links[rowIndex])
				{
					// Screen drawing renders corners from the LinkTurn items, so the LinkLineTurn
					// twins are skipped here.
					if (item is LinkLineTurn) continue;

					item.Draw(g, pos);
				}
			}
		}

        /// <summary>
        /// Prints one row's links into a page cell. Printing uses the opposite corner set from
        /// DrawRow: LinkTurn items are skipped and LinkLineTurn items are drawn.
        /// </summary>
        internal void PrintRow(Graphics g, C1.Win.RenvaLin.Printing.OwnerPrintCellEventArgs ownerPrintCellEventArgs)
		{
            int rowIndex = ownerPrintCellEventArgs.Row;
               int x = _chart.GetDateX(ownerPrintCellEventArgs.StartDate);
            // The horizontal offset moves the cell's start date to x 0. Without a big metafile,
            // the vertical offset moves the row top to y 1; with one, chart coordinates are kept.
            Point pos = new Point(-x, ownerPrintCellEventArgs.BigMetafileForChart == null ? -_chart.Rows[rowIndex].Top + 1 : 0);

			foreach (LinkItem item in _links[rowIndex])
			{
				if (item is LinkTurn) continue;

				LinkLine origLine = item as LinkLine;

				if (origLine != null)
				{
					// The copy lets the adjustments below change only the printed line, not the
					// stored one that screen drawing and hit testing still use.
					LinkLine l = new LinkLine(origLine.Predecessor, origLine.Color, origLine.X, origLine.Y, origLine.X2, origLine.Y2);

					// For a vertical piece, an end lying exactly on the row top is raised by one
					// pixel. With the offset above, Top 40 then prints at y 0 instead of 1.
					if (l.X == l.X2)
					{
						if (l.Y == _chart.Rows[rowIndex].Top) l.Y--;
						if (l.Y2 == _chart.Rows[rowIndex].Top) l.Y2--;
					}

					// A horizontal piece at or below Top + Height - 2 is pulled up to that line.
					// For Top 40 and Height 20, a jog on the bottom line at y 59 prints at 58.
					if (l.Y == l.Y2)
					{
                        if (l.Y >= _chart.Rows[rowIndex].Top + _chart.Rows[rowIndex].Height - 2)
						{
                            l.Y2 = l.Y = _chart.Rows[rowIndex].Top + _chart.Rows[rowIndex].Height - 2;
                        }
					}

					l.Draw(g, pos);
				}
				else
				{
					// Everything that is not a LinkLine, such as arrows and corner pieces, is
					// drawn unchanged.
					item.Draw(g, pos);
				}
			}
		}

		/// <summary>
		/// Returns the predecessor whose line passes near the given point in the given row, or
		/// null. Only LinkLine items are tested, in list order, and the first hit wins.
		/// </summary>
		internal Predecessor GetPredecessorAtPoint(int row, int x, int y, Point scrollPos)
		{
			// The call is refused before Prepare, for a row past the array's end, and for a row
			// that has no list.
			if (_links == null || _links.Length - 1 < row || _links[row] == null) return null;

			// A 4 by 4 box centred on the point, shifted by the scroll offset into the coordinates
			// the items were stored in.
			Rectangle rect = new Rectangle(x - scrollPos.X - 2, y - scrollPos.Y - 2, 4, 4);

			foreach (LinkItem item in _links[row])
			{
				LinkLine line = item as LinkLine;

				if (line == null) continue;
				// The line's bounding box is grown by two pixels on each side. A line from (10,
				// 50) to (30, 50) gives the box (8, 48, 24, 4), which a point at (20, 51) with
				// zero scroll hits.
				Rectangle r = new Rectangle(line.X < line.X2 ? line.X - 2 : line.X2 - 2, line.Y < line.Y2 ? line.Y - 2 : line.Y2 - 2, Math.Abs(line.X2 - line.X) + 4, Math.Abs(line.Y2 - line.Y) + 4);
				if (r.IntersectsWith(rect)) return line.Predecessor;
			}

			return null;
		}
	}
}

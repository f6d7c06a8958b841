/*
 * Turns each task's predecessor relationships into per-row lists of drawable pieces (straight
 * lines, dots, short diagonals and arrows), then draws or hit-tests those pieces one row at a
 * time. BuildLinkSegments must run first: it records bar bounds and colors for visible rows,
 * routes each link according to one of four predecessor types, and cuts every path so each row's
 * list holds only the pieces that fall inside that row. DrawRowLinks paints a row's pieces on
 * screen using the grid's scroll offset, and DrawPrintedRowLinks paints adjusted copies shifted
 * into a print cell. FindPredecessorAt returns the predecessor whose line passes within a few
 * pixels of a point. The rowLinks array is the state these methods share, and each build replaces
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.RenvaLin.Printing;

namespace C1.Win.RenvaLin
{
	internal class PredecessorLinkRouter
	{
		/// <summary>
		/// Indexed like grid.Rows; an entry is null for row 0 and for rows that were not visible at
		/// the last build, so every reader must check for null before using a row's list.
		/// </summary>
		private List<LinkElement>[] rowLinks;
		private GanttChartGrid grid;

		internal PredecessorLinkRouter(GanttChartGrid grid) 
		{
			this.grid = grid;
		}

		internal void BuildLinkSegments()
		{
			C1.Win.BrateTra.RowCollection rows = grid.Rows;
			int rowCount = rows.Count;
			// These arrays run parallel to the rows; barBounds and barColors keep their default
			// empty values for rows that have no drawable bar.
			List<LinkElement>[] links = new List<LinkElement>[rowCount];

			Rectangle[] barBounds = new Rectangle[rowCount];
			BaseTask[] tasks = new BaseTask[rowCount];
			Color[] barColors = new Color[rowCount];

			// The field points at the new array at once; the lists are filled in place by the two
			// passes below.
			rowLinks = links;

			// First pass. Index 0 is skipped everywhere in this class, so row 0 never gets a list
			// or a bar; a visible row gets a list even when its data source is not a BaseTask, so
			// vertical legs that cross it can still be stored there.
			for (int i = 1; i < rowCount; i++)
			{
				if (rows[i].Visible)
				{
					BaseTask task = rows[i].DataSource as BaseTask;
					if (task != null && !task.HideBar)
					{
						BarType barType = task.IdentifyBarType();
						if (barType != BarType.None)
						{
							BarStyle barStyle = task.GetStyle(barType);
							// Only the first rectangle returned is used as the bar's box; every
							// link endpoint below is measured from its edges.
							barBounds[i] = grid.GetBarPartBounds(rows[i], task, barType, barStyle, true)[0];
							barColors[i] = barStyle.BarColor;
						}
					}

					links[i] = new List<LinkElement>();
					tasks[i] = task;
				}
			}

			int x, y, bendX, r;
			
			// Second pass. The target is tested with the same conditions as in the first pass,
			// which guarantees barBounds[target] was filled.
			for (int target = 1; target < rowCount; target++)
			{
				BaseTask targetTask = tasks[target];


				if (targetTask != null && !targetTask.HideBar && targetTask.IdentifyBarType() != BarType.None)
				{
					Rectangle targetBounds = barBounds[target];
					// The vertical centre of the bar, e.g. Top 20 and Bottom 36 give (56 >> 1) =
					// 28.
					int targetMidY = (targetBounds.Top + targetBounds.Bottom) >> 1;
					PredecessorCollection predecessors = targetTask.Predecessors;
					// The source loop has no break, so every visible row whose task has the
					// matching ID gets its own copy of the link.
					for (int p = predecessors.Count - 1; p >= 0; p--)
					{
						Predecessor predecessor = predecessors[p];
						for (int source = 1; source < rowCount; source++)
						{
							BaseTask sourceTask = tasks[source];
							if (sourceTask != null && !sourceTask.HideBar && sourceTask.ID == predecessor.PredecessorTaskID && sourceTask.IdentifyBarType() != BarType.None)
							{
								Rectangle sourceBounds = barBounds[source];
								int sourceMidY = (sourceBounds.Top + sourceBounds.Bottom) >> 1;
								Color color = barColors[source];
								// Each case follows one pattern: a horizontal leg on the source
								// row, a corner made of a dot plus a two-pixel diagonal, a
								// vertical leg cut into one piece per row between source and
								// target (drawn upward when source > target), and an arrow at the
								// target; each piece goes into the list of the row it lies in.
								switch (predecessor.PredecessorType)
								{
								case PredecessorType.FinishToStart:
									// Direct case: the source bar ends at or before the target bar
									// starts.
									if (sourceBounds.Right <= targetBounds.Left)
									{
										// Together with the check below this gives x =
										// max(sourceRight + 4, targetLeft), e.g. sourceRight 100
										// and targetLeft 150 give 150, while sourceRight 148 and
										// targetLeft 150 give 152.
										x = sourceBounds.Right + 4;
										if (x < targetBounds.Left)
										{
											x = targetBounds.Left;
										}
										links[source].Add(new LinkLine(predecessor, color, sourceBounds.Right, sourceMidY, x - 2, sourceMidY));
										if (source > target)
										{
											links[source].Add(new LinkDot(predecessor, color, x - 1, sourceMidY - 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x - 2, sourceMidY, x, sourceMidY - 2));
											y = rows[source].Top;

											links[source].Add(new LinkLine(predecessor, color, x, sourceMidY - 2, x, y));

											// When this loop ends, r equals target, so the last
											// two pieces and the arrow go into the target row's
											// list.
											for (r = source - 1; r > target; r--)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, x, rows[r].Bottom - 1, x, rows[r].Top));
												}
											}
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x, rows[r].Bottom - 1, x, targetBounds.Bottom));
												// In the direct case the arrow meets the target
												// bar's bottom or top edge, not its left side.
												links[r].Add(new LinkArrow(predecessor, color, x, targetBounds.Bottom, ArrowPosition.Bottom));
											}
										}
										else
										{
											// Mirror of the upward branch: the corner bends
											// downward and the vertical leg runs top to bottom
											// through each row until it reaches the target bar's
											// top.
											links[source].Add(new LinkDot(predecessor, color, x - 1, sourceMidY + 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x - 2, sourceMidY, x, sourceMidY + 2));
											y = rows[source].Bottom - 1;

											links[source].Add(new LinkLine(predecessor, color, x, sourceMidY + 2, x, y));

											for (r = source + 1; r < target; r++)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, x, rows[r].Top, x, rows[r].Bottom - 1));
												}
											}
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x, rows[r].Top, x, targetBounds.Top - 1));
												links[r].Add(new LinkArrow(predecessor, color, x, targetBounds.Top, ArrowPosition.Top));
											}
										}
									}
									else
									{
										// Backward case: the source ends after the target starts,
										// so the path leaves the source, jogs back along a row
										// boundary to bendX, and enters the target from the left.
										x = sourceBounds.Right + 4;
										links[source].Add(new LinkLine(predecessor, color, sourceBounds.Right, sourceMidY, x - 2, sourceMidY));

										// Keeps the final vertical leg left of the target with
										// room for the arrow, e.g. targetLeft 150 and an arrow
										// height of 6 give 139.
										bendX = targetBounds.Left - 5 - GanttResources.LinkArrowHeight;
										if(source > target)
										{
											y = rows[source].Top;

											links[source].Add(new LinkDot(predecessor, color, x - 1, sourceMidY - 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x - 2, sourceMidY, x, sourceMidY - 2));
											// The leg stops at y + 1 so the next dot and diagonal
											// form the corner at the top of the source row.
											links[source].Add(new LinkLine(predecessor, color, x, sourceMidY - 2, x, y + 1));
											links[source].Add(new LinkDot(predecessor, color, x - 1, y));
											links[source].Add(new LinkSimpleLine(predecessor, color, x, y + 1, x - 2, y));

											// This empty-bodied loop finds the nearest row above
											// that has a list, stopping at the target; the
											// horizontal leg runs along that row's bottom pixel,
											// and hidden rows in between receive nothing.
											for (r = source - 1; links[r] == null && r > target; r--);

											y = rows[r].Bottom - 1;

											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x - 2, y, bendX + 2, y));
												links[r].Add(new LinkDot(predecessor, color, bendX + 1, y - 1));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX + 2, y, bendX, y));
											}
											// The vertical leg starts two pixels above the
											// horizontal leg so it joins the corner diagonal
											// instead of overlapping it.
											y -= 2;
											while (r > target)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, rows[r].Top));
												}
												r--;
												y = rows[r].Bottom - 1;
											}
											// No null check is needed here: r equals target, and a
											// target always has a list because tasks[target] is
											// set only for visible rows.
											links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, targetMidY + 2));
											links[r].Add(new LinkDot(predecessor, color, bendX + 1, targetMidY + 1));
											links[r].Add(new LinkSimpleLine(predecessor, color, bendX, targetMidY + 2, bendX + 2, targetMidY));
											links[r].Add(new LinkLine(predecessor, color, bendX + 2, targetMidY, targetBounds.Left - 1, targetMidY));
											links[r].Add(new LinkArrow(predecessor, color, targetBounds.Left, targetMidY, ArrowPosition.Left));
										}
										else
										{
											// Downward mirror: the horizontal leg runs along the
											// source row's own bottom pixel, and the corner into
											// the vertical leg is placed on the top of the next
											// visible row.
											y = rows[source].Bottom - 1;

											links[source].Add(new LinkDot(predecessor, color, x - 1, sourceMidY + 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x - 2, sourceMidY, x, sourceMidY + 2));
											links[source].Add(new LinkLine(predecessor, color, x, sourceMidY + 2, x, y - 2));
											links[source].Add(new LinkDot(predecessor, color, x - 1, y - 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x, y - 2, x - 2, y));
											links[source].Add(new LinkLine(predecessor, color, x - 2, y, bendX + 2, y));

											for (r = source + 1; links[r] == null && r < target; r++) ;

											y = rows[r].Top;
											if (links[r] != null)
											{
												links[r].Add(new LinkDot(predecessor, color, bendX + 1, y));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX + 2, y, bendX, y));
											}
											// The vertical leg begins one pixel below the corner
											// dot placed at the row's top.
											y++;
											while (r < target)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, rows[r].Bottom - 1));
												}
												r++;
												y = rows[r].Top;
											}
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, targetMidY - 2));
												links[r].Add(new LinkDot(predecessor, color, bendX + 1, targetMidY - 1));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX, targetMidY - 2, bendX + 2, targetMidY));
												links[r].Add(new LinkLine(predecessor, color, bendX + 2, targetMidY, targetBounds.Left - 1, targetMidY));
												links[r].Add(new LinkArrow(predecessor, color, targetBounds.Left, targetMidY, ArrowPosition.Left));
											}
										}
									}
									break;
								case PredecessorType.FinishToFinish:
									// The vertical leg sits right of both bars, e.g. sourceRight
									// 200, targetRight 180 and arrow height 6 give max(204, 190) =
									// 204.
									x = Math.Max(sourceBounds.Right + 4, targetBounds.Right + GanttResources.LinkArrowHeight + 4);
									links[source].Add(new LinkLine(predecessor, color, sourceBounds.Right, sourceMidY, x - 2, sourceMidY));
									if (source > target)
									{
										links[source].Add(new LinkDot(predecessor, color, x - 1, sourceMidY - 1));
										links[source].Add(new LinkSimpleLine(predecessor, color, x - 2, sourceMidY, x, sourceMidY - 2));
										y = rows[source].Top;
										links[source].Add(new LinkLine(predecessor, color, x, sourceMidY - 2, x, y));
										for (r = source - 1; r > target; r--)
										{
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x, rows[r].Bottom - 1, x, rows[r].Top));
											}
										}
										if (links[r] != null)
										{
											links[r].Add(new LinkLine(predecessor, color, x, rows[r].Bottom - 1, x, targetMidY + 2));
											links[r].Add(new LinkDot(predecessor, color, x - 1, targetMidY + 1));
											links[r].Add(new LinkSimpleLine(predecessor, color, x, targetMidY + 2, x - 2, targetMidY));
											links[r].Add(new LinkLine(predecessor, color, x - 2, targetMidY, targetBounds.Right, targetMidY));
											// The path ends pointing back at the target's right
											// edge, so the arrow sits at targetBounds.Right.
											links[r].Add(new LinkArrow(predecessor, color, targetBounds.Right, targetMidY, ArrowPosition.Right));
										}
									}
									else
									{
										links[source].Add(new LinkDot(predecessor, color, x - 1, sourceMidY + 1));
										links[source].Add(new LinkSimpleLine(predecessor, color, x - 2, sourceMidY, x, sourceMidY + 2));
										y = rows[source].Bottom - 1;
										links[source].Add(new LinkLine(predecessor, color, x, sourceMidY + 2, x, y));
										for (r = source + 1; r < target; r++)
										{
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x, rows[r].Top, x, rows[r].Bottom - 1));
											}
										}
										if (links[r] != null)
										{
											links[r].Add(new LinkLine(predecessor, color, x, rows[r].Top, x, targetMidY - 2));
											links[r].Add(new LinkDot(predecessor, color, x - 1, targetMidY - 1));
											links[r].Add(new LinkSimpleLine(predecessor, color, x, targetMidY - 2, x - 2, targetMidY));
											links[r].Add(new LinkLine(predecessor, color, x - 2, targetMidY, targetBounds.Right, targetMidY));
											links[r].Add(new LinkArrow(predecessor, color, targetBounds.Right, targetMidY, ArrowPosition.Right));
										}
									}
									break;
								case PredecessorType.StartToStart:
									// The vertical leg sits left of both bars, e.g. sourceLeft
									// 100, targetLeft 120 and arrow height 6 give min(95, 109) =
									// 95.
									x = Math.Min(sourceBounds.Left - 5, targetBounds.Left - GanttResources.LinkArrowHeight - 5);
									links[source].Add(new LinkLine(predecessor, color, sourceBounds.Left - 1, sourceMidY, x + 2, sourceMidY));
									if (source > target)
									{
										links[source].Add(new LinkDot(predecessor, color, x + 1, sourceMidY - 1));
										links[source].Add(new LinkSimpleLine(predecessor, color, x + 2, sourceMidY, x, sourceMidY - 2));
										y = rows[source].Top;
										links[source].Add(new LinkLine(predecessor, color, x, sourceMidY - 2, x, y));
										for (r = source - 1; r > target; r--)
										{
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x, rows[r].Bottom - 1, x, rows[r].Top));
											}
										}
										if (links[r] != null)
										{
											links[r].Add(new LinkLine(predecessor, color, x, rows[r].Bottom - 1, x, targetMidY + 2));
											links[r].Add(new LinkDot(predecessor, color, x + 1, targetMidY + 1));
											links[r].Add(new LinkSimpleLine(predecessor, color, x, targetMidY + 2, x + 2, targetMidY));
											links[r].Add(new LinkLine(predecessor, color, x + 2, targetMidY, targetBounds.Left - 1, targetMidY));
											links[r].Add(new LinkArrow(predecessor, color, targetBounds.Left, targetMidY, ArrowPosition.Left));
										}
									}
									else
									{
										links[source].Add(new LinkDot(predecessor, color, x + 1, sourceMidY + 1));
										links[source].Add(new LinkSimpleLine(predecessor, color, x + 2, sourceMidY, x, sourceMidY + 2));
										y = rows[source].Bottom - 1;
										links[source].Add(new LinkLine(predecessor, color, x, sourceMidY + 2, x, y));
										for (r = source + 1; r < target; r++)
										{
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x, rows[r].Top, x, rows[r].Bottom - 1));
											}
										}
										if (links[r] != null)
										{
											links[r].Add(new LinkLine(predecessor, color, x, rows[r].Top, x, targetMidY - 2));
											links[r].Add(new LinkDot(predecessor, color, x + 1, targetMidY - 1));
											links[r].Add(new LinkSimpleLine(predecessor, color, x, targetMidY - 2, x + 2, targetMidY));
											links[r].Add(new LinkLine(predecessor, color, x + 2, targetMidY, targetBounds.Left - 1, targetMidY));
											links[r].Add(new LinkArrow(predecessor, color, targetBounds.Left, targetMidY, ArrowPosition.Left));
										}
									}
									break;
								case PredecessorType.StartToFinish:
									// bendX is where the vertical leg must run to enter the
									// target's right edge with room for the arrow; x is the first
									// column left of the source bar.
									bendX = targetBounds.Right + GanttResources.LinkArrowHeight + 4;
									x = sourceBounds.Left - 5;

									// If bendX is already left of the source, one horizontal leg
									// from the source reaches it directly; otherwise the path jogs
									// along a row boundary.
									if (bendX <= x)
									{
										links[source].Add(new LinkLine(predecessor, color, sourceBounds.Left - 1, sourceMidY, bendX + 2, sourceMidY));
										if(source > target)
										{
											links[source].Add(new LinkDot(predecessor, color, bendX + 1, sourceMidY - 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, bendX + 2, sourceMidY, bendX, sourceMidY - 2));
											y = rows[source].Top;

											links[source].Add(new LinkLine(predecessor, color, bendX, sourceMidY - 2, bendX, y));
											for (r = source - 1; r > target; r--)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, bendX, rows[r].Bottom - 1, bendX, rows[r].Top));
												}
											}
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, bendX, rows[r].Bottom - 1, bendX, targetMidY + 2));
												links[r].Add(new LinkDot(predecessor, color, bendX - 1, targetMidY + 1));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX, targetMidY + 2, bendX - 2, targetMidY));
												links[r].Add(new LinkLine(predecessor, color, bendX - 2, targetMidY, targetBounds.Right, targetMidY));
												links[r].Add(new LinkArrow(predecessor, color, targetBounds.Right, targetMidY, ArrowPosition.Right));
											}
										}
										else
										{
											links[source].Add(new LinkDot(predecessor, color, bendX + 1, sourceMidY + 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, bendX + 2, sourceMidY, bendX, sourceMidY + 2));
											y = rows[source].Bottom - 1;

											links[source].Add(new LinkLine(predecessor, color, bendX, sourceMidY + 2, bendX, y));
											for (r = source + 1; r < target; r++)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, bendX, rows[r].Top, bendX, rows[r].Bottom - 1));
												}
											}
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, bendX, rows[r].Top, bendX, targetMidY - 2));
												links[r].Add(new LinkDot(predecessor, color, bendX - 1, targetMidY - 1));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX, targetMidY - 2, bendX - 2, targetMidY));
												links[r].Add(new LinkLine(predecessor, color, bendX - 2, targetMidY, targetBounds.Right, targetMidY));
												links[r].Add(new LinkArrow(predecessor, color, targetBounds.Right, targetMidY, ArrowPosition.Right));
											}
										}
									}
									else
									{
										// Jog case: the path leaves the source leftward to x,
										// turns at the source row's boundary, and runs right to
										// bendX.
										links[source].Add(new LinkLine(predecessor, color, sourceBounds.Left - 1, sourceMidY, x + 2, sourceMidY));
										if(source > target)
										{
											y = rows[source].Top;
											links[source].Add(new LinkDot(predecessor, color, x + 1, sourceMidY - 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x + 2, sourceMidY, x, sourceMidY - 2));
											links[source].Add(new LinkLine(predecessor, color, x, sourceMidY - 2, x, y + 1));
											links[source].Add(new LinkDot(predecessor, color, x + 1, y));

											// Same nearest-visible-row search as in the
											// FinishToStart backward case.
											for (r = source - 1; links[r] == null && r > target; r--);

											y = rows[r].Bottom - 1;
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, x + 2, y, bendX - 2, y));
												links[r].Add(new LinkDot(predecessor, color, bendX - 1, y - 1));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX - 2, y, bendX, y));
											}
											y -= 2;
											while (r > target)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, rows[r].Top));
												}
												r--;
												y = rows[r].Bottom - 1;
											}
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, targetMidY + 2));
												links[r].Add(new LinkDot(predecessor, color, bendX - 1, targetMidY + 1));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX, targetMidY + 2, bendX - 2, targetMidY));
												links[r].Add(new LinkLine(predecessor, color, bendX - 2, targetMidY, targetBounds.Right, targetMidY));
												links[r].Add(new LinkArrow(predecessor, color, targetBounds.Right, targetMidY, ArrowPosition.Right));
											}
										}
										else
										{
											y = rows[source].Bottom - 1;
											links[source].Add(new LinkDot(predecessor, color, x + 1, sourceMidY + 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x + 2, sourceMidY, x, sourceMidY + 2));
											links[source].Add(new LinkLine(predecessor, color, x, sourceMidY + 2, x, y - 2));
											links[source].Add(new LinkDot(predecessor, color, x + 1, y - 1));
											links[source].Add(new LinkSimpleLine(predecessor, color, x, y - 2, x + 2, y));
											links[source].Add(new LinkLine(predecessor, color, x + 2, y, bendX - 2, y));

											for (r = source + 1; links[r] == null && r < target; r++) ;

											y = rows[r].Top;
											if (links[r] != null)
											{
												links[r].Add(new LinkDot(predecessor, color, bendX - 1, y));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX - 2, y, bendX, y));
											}
											y++;
											while (r < target)
											{
												if (links[r] != null)
												{
													links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, rows[r].Bottom - 1));
												}
												r++;
												y = rows[r].Top;
											}
											if (links[r] != null)
											{
												links[r].Add(new LinkLine(predecessor, color, bendX, y, bendX, targetMidY - 2));
												links[r].Add(new LinkDot(predecessor, color, bendX - 1, targetMidY - 1));
												links[r].Add(new LinkSimpleLine(predecessor, color, bendX, targetMidY - 2, bendX - 2, targetMidY));
												links[r].Add(new LinkLine(predecessor, color, bendX - 2, targetMidY, targetBounds.Right, targetMidY));
												links[r].Add(new LinkArrow(predecessor, color, targetBounds.Right, targetMidY, ArrowPosition.Right));
											}
										}
									}
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Screen drawing. Returns without drawing before the first build or for rows without a
		/// list; LinkSimpleLine pieces are skipped here, so on screen each corner shows only its
		/// dot.
		/// </summary>
		internal void DrawRowLinks(Graphics g, int row)
		{
			if (rowLinks == null)
			{
				return;
			}
			if (rowLinks[row] != null)
			{
				// The scroll position is passed to every element so stored coordinates need no
				// change when the view scrolls.
				Point scroll = grid.ScrollPosition;
				foreach (LinkElement element in rowLinks[row])
				{
					if (!(element is LinkSimpleLine))
					{
						element.Draw(g, scroll);
					}
				}

			}
		}

		/// <summary>
		/// Print drawing of one cell. It reads rowLinks[row] without a null check, so a build must
		/// have run and the row must have had a list. Here dots are skipped while diagonals are
		/// drawn, the reverse of screen drawing.
		/// </summary>
		internal void DrawPrintedRowLinks(Graphics g, PrintCell cell)
		{
			int row = cell.Row;
			int left = this.grid.ToX(cell.GetStartDate());
			// Moves pieces left by the cell's start column; when the cell has no page it also
			// moves them up so the row's top sits one pixel below the cell's origin.
			Point offset = new Point(-left, cell.GetPage() == null ? -this.grid.Rows[row].Top + 1 : 0);
			foreach (LinkElement element in this.rowLinks[row])
			{
				if(!(element is LinkDot))
				{
					LinkLine line = element as LinkLine;
					if (line != null)
					{
						// Adjustments are made on a copy so the stored element keeps its screen
						// coordinates.
						LinkLine copy = new LinkLine(line.GetPredecessor(), line.GetColor(), line.GetOffsetX(), line.GetOffsetY(), line.GetEndX(), line.GetEndY());
						int value;
						// A vertical line that starts or ends exactly at the row's top is pulled
						// up one pixel.
						if (copy.GetOffsetX() == copy.GetEndX())
						{
							if (copy.GetOffsetY() == this.grid.Rows[row].Top)
							{
								LinkLine startLine = copy;
								value = startLine.GetOffsetY();
								startLine.SetOffsetY(value - 1);
							}
							if (copy.GetEndY() == this.grid.Rows[row].Top)
							{
								LinkLine endLine = copy;
								value = endLine.GetEndY();
								endLine.SetEndY(value - 1);
							}
						}
						// A horizontal line on or below the second-to-last pixel is clamped to it,
						// e.g. Top 40 and Height 20 move a line at y 59 to y 58.
						if (copy.GetOffsetY() == copy.GetEndY() && copy.GetOffsetY() >= this.grid.Rows[row].Top + this.grid.Rows[row].Height - 2)
						{
							LinkLine bottomLine = copy;
							copy.SetEndY(value = this.grid.Rows[row].Top + this.grid.Rows[row].Height - 2);
							bottomLine.SetOffsetY(value);
						}
						copy.Draw(g, offset);
					}
					else
					{
						// Elements that are not LinkLine, such as arrows, are drawn unchanged.
						element.Draw(g, offset);
					}
				}

			}
		}


		/// <summary>
		/// Returns null before the first build or for rows without a list; otherwise it returns the
		/// predecessor of the first LinkLine in the row's list whose padded box meets the point's
		/// box, and other element types are ignored.
		/// </summary>
		internal Predecessor FindPredecessorAt(int row, int x, int y, Point scroll)
		{
			if (this.rowLinks == null || this.rowLinks[row] == null)
			{
				return null;
			}
			// A 4-by-4 box around the point, shifted by the scroll offset into the stored
			// coordinate space.
			Rectangle hitRect = new Rectangle(x - scroll.X - 2, y - scroll.Y - 2, 4, 4);
			foreach (LinkElement element in this.rowLinks[row])
			{
				LinkLine line = element as LinkLine;
				if (line != null)
				{
					// The line's bounding box grown by 2 pixels on every side, e.g. a line from
					// (10, 20) to (10, 50) gives the box (8, 18, 4, 34).
					Rectangle lineRect = new Rectangle(line.GetOffsetX() < line.GetEndX() ? line.GetOffsetX() - 2 : line.GetEndX() - 2, line.GetOffsetY() < line.GetEndY() ? line.GetOffsetY() - 2 : line.GetEndY() - 2, Math.Abs(line.GetEndX() - line.GetOffsetX()) + 4, Math.Abs(line.GetEndY() - line.GetOffsetY()) + 4);
					if (lineRect.IntersectsWith(hitRect))
					{
						return line.GetPredecessor();
					}
				}
			}
			return null;
		}
	}
}

/*
 * Matches chained-context and reverse-chained substitution rules over a doubly linked glyph list,
 * then prepares and applies positioning: per-grapheme advances, lookups chosen from
 * language-system features, legacy kerning pairs, and single and pair adjustments. PrepareForGPos
 * walks the code-point cluster map, fills advances and marks run starts, and stores the language
 * system on each run's first glyph. ApplyGPos then walks those runs, asks PrepareGPosLookups for
 * the lookup set, and dispatches each lookup through ApplyGPosLookup in lookup-list order. Glyph
 * matching skips glyphs that CheckLookupFlags rejects and stops at GSubRunStart or
 * BreakGPosContext boundaries.
 */
using System;
using System.Collections.Generic;

namespace C1.Util
{
	public partial class FontSubSet
	{
		////////////////////////////////////////////////////////////////////////////
		// helper methods
		////////////////////////////////////////////////////////////////////////////

		private GlyphInfo ApplyChainedContextual(GlyphInfo gi, GSubLookup lookup, int altParam)
		{
			// g keeps the starting glyph, while gi is reused as a moving cursor for every rule
			// check and later for placing nested lookups.
			GlyphInfo g = gi;
			// last is the resume point returned to the caller; with no match it stays the glyph
			// after g, so processing advances by one glyph.
			GlyphInfo last = gi.NextGlyph;
			// Stays null unless some rule matches fully, and only then are nested lookups applied.
			RuleLookup[] ruleLookups = null;

			// Subtables are tried in order, and the first one that yields a full match ends the
			// search.
			for (int si = 0; si < lookup.Substitutions.Count; si++)
			{
				Substitution sub = lookup.Substitutions[si];

				////////////////////////////////////////////////////////////////////
				// 6.1
				if (sub.SubstFormat == 1)
				{
					ChainedContextualSubstitution1 csub = (ChainedContextualSubstitution1)sub;
					// The coverage index selects the rule set whose rules all begin with g's
					// glyph.
					int covIndex = csub.Coverage.IndexOf(g.GlyphIndex);

					if (covIndex < 0)
					{
						continue;
					}

					SubGlyphRule[] rules = csub.RuleSets[covIndex].Rules;
					bool match = false;

					for (int i = 0; i < rules.Length; i++)
					{
						// Each rule restarts the cursor right after g, because inputs[0] is g
						// itself and coverage has already matched it.
						gi = g.NextGlyph;
						SubChainedGlyphRule rule = (SubChainedGlyphRule)rules[i];
						ushort[] inputs = rule.Inputs;
						match = true;

						// check input sequence
						for (int j = 1; j < inputs.Length; j++)
						{
							// Skip glyphs the lookup flags filter out, but never cross a run
							// start: reaching null or a GSubRunStart glyph fails the match.
							while (gi != null && !gi.GSubRunStart && !CheckLookupFlags(gi, lookup))
							{
								gi = gi.NextGlyph;
							}
							if (gi == null || gi.GSubRunStart)
							{
								match = false;
								break;
							}

							if (gi.GlyphIndex != inputs[j])
							{
								match = false;
								break;
							}
							gi = gi.NextGlyph;
						}

						// check lookahead sequence
						if (match)
						{
							// The glyph after the last matched input becomes the resume point if
							// the whole rule matches; lookahead glyphs are only context and are
							// not consumed.
							GlyphInfo lastGlyph = gi;
							inputs = rule.Lookahead;

							for (int j = 0; j < inputs.Length; j++)
							{
								while (gi != null && !gi.GSubRunStart && !CheckLookupFlags(gi, lookup))
								{
									gi = gi.NextGlyph;
								}
								if (gi == null || gi.GSubRunStart)
								{
									match = false;
									break;
								}

								if (gi.GlyphIndex != inputs[j])
								{
									match = false;
									break;
								}
								gi = gi.NextGlyph;
							}

							// check back track sequence
							if (match)
							{
								// Backtrack walks backwards from the glyph before g; if g itself
								// starts a run, there is no backtrack context and any non-empty
								// backtrack fails.
								gi = g.GSubRunStart ? null : g.PrevGlyph;
								inputs = rule.Backtrack;

								for (int j = 0; j < inputs.Length; j++)
								{
									// Unlike the forward scans, a run-start glyph may still be
									// matched here if it passes the flags; only stepping past it
									// to skip it fails the match.
									do
									{
										if (gi == null)
										{
											match = false;
											break;
										}
										if (CheckLookupFlags(gi, lookup))
										{
											break;
										}
										if (gi.GSubRunStart)
										{
											match = false;
											break;
										}
										gi = gi.PrevGlyph;
									} while (true);

									if (!match)
									{
										break;
									}

									if (gi.GlyphIndex != inputs[j])
									{
										match = false;
										break;
									}
									// The cursor never steps before a run start, so a further
									// backtrack item sees null and fails.
									gi = (gi.GSubRunStart) ? null : gi.PrevGlyph;
								}

								if (match)
								{
									last = lastGlyph;
									ruleLookups = rule.Lookups;
									break;
								}
							}
						}
					}

					// Leaving the subtable loop keeps the lookups of the first matching subtable.
					if (match)
					{
						break;
					}
				}
				else
				////////////////////////////////////////////////////////////////////
				// 6.2
				if (sub.SubstFormat == 2)
				{
					ushort gindex = g.GlyphIndex;
					ChainedContextualSubstitution2 csub = (ChainedContextualSubstitution2)sub;

					if (!csub.Coverage.Contains(gindex))
					{
						continue;
					}

					ClassTable ct = csub.Input;
					// Glyphs absent from the class table fall into class 0; otherwise GetIndex
					// locates the entry and GetClass reads its class, which indexes the rule sets.
					int cls = ct.GetIndex(gindex);
					cls = (cls < 0) ? 0 : ct.GetClass(cls);

					SubGlyphRule[] rules = csub.RuleSets[cls].Rules;
					bool match = false;

					for (int i = 0; i < rules.Length; i++)
					{
						// Resets the class table to the input one, because the previous rule's
						// lookahead and backtrack checks replaced ct.
						ct = csub.Input;
						gi = g.NextGlyph;
						SubChainedGlyphRule rule = (SubChainedGlyphRule)rules[i];
						ushort[] inputs = rule.Inputs;
						match = true;

						// check input sequence
						for (int j = 1; j < inputs.Length; j++)
						{
							while (gi != null && !gi.GSubRunStart && !CheckLookupFlags(gi, lookup))
							{
								gi = gi.NextGlyph;
							}
							if (gi == null || gi.GSubRunStart)
							{
								match = false;
								break;
							}

							// Format 2 compares classes rather than glyph ids, and each sequence
							// uses its own class table.
							cls = ct.GetIndex(gi.GlyphIndex);
							cls = (cls < 0) ? 0 : ct.GetClass(cls);
							if (cls != inputs[j])
							{
								match = false;
								break;
							}
							gi = gi.NextGlyph;
						}

						// check lookahead sequence
						if (match)
						{
							GlyphInfo lastGlyph = gi;
							ct = csub.Lookahead;
							inputs = rule.Lookahead;

							for (int j = 0; j < inputs.Length; j++)
							{
								while (gi != null && !gi.GSubRunStart && !CheckLookupFlags(gi, lookup))
								{
									gi = gi.NextGlyph;
								}
								if (gi == null || gi.GSubRunStart)
								{
									match = false;
									break;
								}

								cls = ct.GetIndex(gi.GlyphIndex);
								cls = (cls < 0) ? 0 : ct.GetClass(cls);
								if (cls != inputs[j])
								{
									match = false;
									break;
								}
								gi = gi.NextGlyph;
							}

							// check back track sequence
							if (match)
							{
								gi = g.GSubRunStart ? null : g.PrevGlyph;
								ct = csub.Backtrack;
								inputs = rule.Backtrack;

								for (int j = 0; j < inputs.Length; j++)
								{
									do
									{
										if (gi == null)
										{
											match = false;
											break;
										}
										if (CheckLookupFlags(gi, lookup))
										{
											break;
										}
										if (gi.GSubRunStart)
										{
											match = false;
											break;
										}
										gi = gi.PrevGlyph;
									} while (true);

									if (!match)
									{
										break;
									}

									cls = ct.GetIndex(gi.GlyphIndex);
									cls = (cls < 0) ? 0 : ct.GetClass(cls);
									if (cls != inputs[j])
									{
										match = false;
										break;
									}
									gi = (gi.GSubRunStart) ? null : gi.PrevGlyph;
								}

								if (match)
								{
									last = lastGlyph;
									ruleLookups = rule.Lookups;
									break;
								}
							}
						}
					}

					if (match)
					{
						break;
					}
				}
				else
				////////////////////////////////////////////////////////////////////
				// 6.3
				if (sub.SubstFormat == 3)
				{
					ChainedContextualSubstitution3 csub = (ChainedContextualSubstitution3)sub;
					CoverageTable[] ctables = csub.Input;

					// Format 3 has one coverage table per input position, so an empty input list
					// matches nothing.
					if (ctables.Length == 0 || !ctables[0].Contains(g.GlyphIndex))
					{
						continue;
					}

					// check input sequence
					gi = g.NextGlyph;
					bool match = true;
					for (int j = 1; j < ctables.Length; j++)
					{
						while (gi != null && !gi.GSubRunStart && !CheckLookupFlags(gi, lookup))
						{
							gi = gi.NextGlyph;
						}
						if (gi == null || gi.GSubRunStart)
						{
							match = false;
							break;
						}

						if (!ctables[j].Contains(gi.GlyphIndex))
						{
							match = false;
							break;
						}
						gi = gi.NextGlyph;
					}

					// check lookahead sequence
					if (match)
					{
						GlyphInfo lastGlyph = gi;
						ctables = csub.Lookahead;

						for (int j = 0; j < ctables.Length; j++)
						{
							while (gi != null && !gi.GSubRunStart && !CheckLookupFlags(gi, lookup))
							{
								gi = gi.NextGlyph;
							}
							if (gi == null || gi.GSubRunStart)
							{
								match = false;
								break;
							}

							if (!ctables[j].Contains(gi.GlyphIndex))
							{
								match = false;
								break;
							}
							gi = gi.NextGlyph;
						}

						// check back track sequence
						if (match)
						{
							gi = g.GSubRunStart ? null : g.PrevGlyph;
							ctables = csub.Backtrack;

							for (int j = 0; j < ctables.Length; j++)
							{
								do
								{
									if (gi == null)
									{
										match = false;
										break;
									}
									if (CheckLookupFlags(gi, lookup))
									{
										break;
									}
									if (gi.GSubRunStart)
									{
										match = false;
										break;
									}
									gi = gi.PrevGlyph;
								} while (true);

								if (!match)
								{
									break;
								}

								if (!ctables[j].Contains(gi.GlyphIndex))
								{
									match = false;
									break;
								}
								gi = (gi.GSubRunStart) ? null : gi.PrevGlyph;
							}

							if (match)
							{
								last = lastGlyph;
								// Lookups come from the subtable itself, since format 3 has no
								// rule sets.
								ruleLookups = csub.Lookups;
								break;
							}
						}
					}
				}
			}

			// apply the substitution
			if (ruleLookups != null)
			{
				// Each nested lookup is applied at its sequence position: from g the cursor steps
				// over SequenceIndex glyphs that pass the lookup flags. For example, SequenceIndex
				// 0 targets g, and SequenceIndex 2 lands on the second flag-accepted glyph after
				// g, passing over any ignored marks.
				for (int i = 0; i < ruleLookups.Length; i++)
				{
					RuleLookup ri = ruleLookups[i];
					gi = g;
					for (int seqNo = 0; seqNo < ri.SequenceIndex; seqNo++)
					{
						gi = gi.NextGlyph;
						while (!CheckLookupFlags(gi, lookup))
						{
							gi = gi.NextGlyph;
						}
					}
					ApplyGSubLookup(gi, _gsubLookups[ri.LookupIndex], altParam);
				}
			}
			
			return last;
		}

		/// <summary>
		/// Tries reverse chaining single substitution subtables on one glyph. If g is covered and
		/// its lookahead and backtrack contexts match, g's glyph id is replaced in place and its
		/// class refreshed. The same glyph is always returned, and subtables of other types are
		/// skipped.
		/// </summary>
		private GlyphInfo ApplyReverseChainedSingle(GlyphInfo gi, GSubLookup lookup)
		{
			var g = gi;

			for (int si = 0; si < lookup.Substitutions.Count; si++)
			{
				var sub = lookup.Substitutions[si] as ReverseChainingContextSingleSubstitution;
				if (sub == null)
				{
					continue;
				}

				// The coverage index also picks the replacement glyph from sub.Glyphs.
				int covIndex = sub.Coverage.IndexOf(g.GlyphIndex);
				if (covIndex < 0)
				{
					continue;
				}

				bool match = true;

				// check lookahead sequence
				gi = g.NextGlyph;
				// There is no input sequence beyond g, so matching goes straight to the lookahead.
				var ctables = sub.Lookahead;

				for (int j = 0; j < ctables.Length; j++)
				{
					while (gi != null && !gi.GSubRunStart && !CheckLookupFlags(gi, lookup))
					{
						gi = gi.NextGlyph;
					}
					if (gi == null || gi.GSubRunStart)
					{
						match = false;
						break;
					}

					if (!ctables[j].Contains(gi.GlyphIndex))
					{
						match = false;
						break;
					}
					gi = gi.NextGlyph;
				}

				// check back track sequence
				if (match)
				{
					gi = g.GSubRunStart ? null : g.PrevGlyph;
					ctables = sub.Backtrack;

					for (int j = 0; j < ctables.Length; j++)
					{
						while (true)
						{
							if (gi == null)
							{
								match = false;
								break;
							}
							if (CheckLookupFlags(gi, lookup))
							{
								break;
							}
							if (gi.GSubRunStart)
							{
								match = false;
								break;
							}
							gi = gi.PrevGlyph;
						}

						if (!match)
						{
							break;
						}

						if (!ctables[j].Contains(gi.GlyphIndex))
						{
							match = false;
							break;
						}
						gi = (gi.GSubRunStart) ? null : gi.PrevGlyph;
					}
				}

				if (match)
				{
					g.GlyphIndex = sub.Glyphs[covIndex];
					// The glyph class is refreshed from _classDefs so it matches the new glyph id.
					UpdateGlyphClass(_classDefs, g);
					break;
				}
			}

			return g;
		}

		/// <summary>
		/// Finds the GPOS language system for a script and the format's language. An exact script
		/// tag wins; otherwise DFLT is used if it is the first entry. Within the script, a matching
		/// language tag wins; otherwise the script's default language system is used. Returns null
		/// when there are no GPOS scripts or when neither the script nor DFLT is present.
		/// </summary>
		private LangSysTable GetGPosLangSys(TextFormat format, ScriptTag scTag)
		{
			if (_gposScripts == null)
			{
				return null;
			}

			ScriptTable scEx = null;
			ScriptTable scDef = null;

			var scTables = _gposScripts;
			if (scTables.Length > 0)
			{
				int start = 0;
				// DFLT is recognised only in the first slot and is then excluded from the tag
				// search.
				if (scTables[0].Tag == ScriptTag.DFLT)
				{
					scDef = scTables[0];
					start = 1;
				}

				for (int si = start; si < scTables.Length; si++)
				{
					var sc = scTables[si];
					if (sc.Tag == scTag)
					{
						scEx = sc;
						break;
					}
				}
			}

			if (scEx == null)
			{
				if (scDef == null)
				{
					return null;
				}
				scEx = scDef;
			}

			var lang = format.Language;
			LangSysTable ls = null;

			foreach (var l in scEx.LangSysList)
			{
				// Tags are compared by their low 16 bits only.
				if ((short)l.Tag == (short)lang)
				{
					ls = l;
					break;
				}
			}

			return ls ?? scEx.DefaultLangSys;
		}

		/// <summary>
		/// Walks code points one grapheme at a time and spreads the first code point's format,
		/// script and masked flags across the grapheme. It then sets each glyph's flags and advance
		/// and resets its placement, marking run starts where sideways state or language system
		/// changes.
		/// </summary>
		private void PrepareForGPos()
		{
			var formats = _formats;
			var scs = _scTags;
			var cpFlags = _cpFlags;
			// cpFlag0 keeps only these flags of a grapheme's first code point; they decide
			// sideways layout and, masked again, are inherited by later code points.
			CodePointFlags mask0 = CodePointFlags.Sideways
				| CodePointFlags.UprightIfTransformed
				| CodePointFlags.Whitespace
				| CodePointFlags.Tabulation
				| CodePointFlags.InlineObject
				| CodePointFlags.SoftHyphen
				| CodePointFlags.Narrow
				| CodePointFlags.Wide;

			// mask1 selects the flags a trailing code point keeps of its own, and mask2 those it
			// inherits from the first code point and those kept on all but the last code point.
			var mask1 = (CodePointFlags)0x3F02;
			var mask2 = (CodePointFlags)0xFCFF;

			var runFlags = GlyphFlags.None;
			var rtl = false;
			int bidiLevel = 0;
			LangSysTable runLs = null;
			var runSc = ScriptTag.DFLT;
			var runLang = Language.Default;

			byte bidi = (byte)(bidiLevel != 0 ? 1 : _rightToLeft ? 2 : 0);
			for (int cpIndex = 0; cpIndex < _cpCount; )
			{
				var gi = _clusterMap[cpIndex];

				var cpFlag0 = cpFlags[cpIndex] & mask0;
				var format0 = formats[cpIndex];
				var sc0 = scs[cpIndex];
				// A glyph cluster covers ExtraCodePointCount + 1 code points.
				int gCnt = gi.ExtraCodePointCount + 1;

				// Extends the span by whole clusters until a GraphemeStart code point, so cpIndex1
				// is the first code point of the next grapheme. For example, clusters of 1 and 2
				// code points at indices 0 and 1, with GraphemeStart at 3, give cpIndex1 = 3 and
				// lastCpIx = 2.
				int cpIndex1 = cpIndex + gCnt;
				while (cpIndex1 < _cpCount)
				{
					if ((cpFlags[cpIndex1] & CodePointFlags.GraphemeStart) != 0)
					{
						break;
					}

					cpIndex1 += _clusterMap[cpIndex1].ExtraCodePointCount + 1;
				}
				int lastCpIx = cpIndex1 - 1;

				for (int cpIndex0 = cpIndex; cpIndex0 < cpIndex1; cpIndex0++)
				{
					var cpFlag1 = cpFlags[cpIndex0];
					// Later code points take the first one's format and script, keep their own
					// mask1 flags and inherit the mask2 flags from cpFlag0.
					if (cpIndex0 > cpIndex)
					{
						cpFlag1 = (cpFlag1 & mask1) | (cpFlag0 & mask2);
						formats[cpIndex0] = format0;
						scs[cpIndex0] = sc0;
					}

					// Every code point except the last in the grapheme is reduced to its mask2
					// bits, so bits outside mask2 survive only on the last one.
					if (cpIndex0 < lastCpIx)
					{
						cpFlag1 &= mask2;
					}

					cpFlags[cpIndex0] = cpFlag1;
				}

				var flags = GlyphFlags.None;
				bool sideways = (cpFlag0 & CodePointFlags.Sideways) != 0;
				float pad = 0f;

				// Tab glyphs get no run-start or language-system change and no padding.
				if (!gi.IsTab)
				{
					// A sideways change starts a new run and breaks positioning context, so pair
					// adjustments stop there.
					if (sideways != rtl || flags != runFlags)
					{
						rtl = sideways;
						runFlags = flags;
						gi.Flags |= GlyphFlags.RunStart | GlyphFlags.GPosRunStart | GlyphFlags.BreakGPosContext;
					}

					// A change of script or language looks up the language system again. A new
					// positioning run is marked only if the system differs from the current one or
					// a run already starts here.
					if (gi.GPosRunStart || sc0 != runSc || format0.Language != runLang)
					{
						runSc = sc0;
						runLang = format0.Language;
						var ls = GetGPosLangSys(format0, sc0);
						if (gi.GPosRunStart || runLs != ls)
						{
							runLs = ls;
							gi.Flags |= GlyphFlags.GPosRunStart;
							gi.LangSys = ls;
						}
					}

					// In XAML, NET bold font always increases (advance) width, but  GDI+ LOGFONT does not.
					// Because of using Advance.Fractional Gdi/Gdip.Typograph, it generates wider width than
					// without using Gdi/Gdip.Typograph. The code should make both mode the same width.
					pad = ((format0.GlyphAdvanceFactor - 1) * AveCharWidth);

					// Extra bold width is added only when the format asks for bold and the font
					// itself is not bold.
					if (format0.FontBold && !FontBold)
					{
						pad += BoldFontAddAdvanceFactor * _unitsPerEm;
					}
				}

				// Every glyph whose code point lies before cpIndex1 gets the same sideways flag
				// and padding; the loop body runs at least once, for the cluster's first glyph.
				do
				{
					var fset = gi.Flags;
					fset |= flags;

					int adv = 0;
					// Horizontal text and sideways runs in vertical text use the advance width;
					// upright vertical text uses the advance height.
					if (!_verticalDirection | sideways)
					{
						if (sideways)
						{
							fset |= GlyphFlags.Sideways;
						}

						if ((fset & GlyphFlags.NoAdvance) == 0)
						{
							adv = GetAdvanceWidth(gi.GlyphIndex);
						}
					}
					else
					{
						fset |= GlyphFlags.Vertical;

						if ((fset & GlyphFlags.NoAdvance) == 0)
						{
							adv = GetAdvanceHeight(gi.GlyphIndex);
						}
						else
						{
							// Vertical glyphs without an advance are flagged to use the
							// ideographic baseline.
							fset |= GlyphFlags.IdeographicBaseline;
						}

						gi.BidiLevel = bidi; // to support vertical bidi
					}

					// Padding is added only to glyphs with a positive advance and rounded to the
					// nearest unit: pad 50 and advance 1000 give 1050, while zero-advance glyphs
					// stay at zero.
					if (adv > 0)
					{
						adv = (int)(pad + adv + 0.5f);
					}

					gi.Flags = fset;
					gi.GlyphAdvance = adv;
					// Placements are reset so that the positioning lookups start from zero
					// offsets.
					gi.XPlacement = 0;
					gi.YPlacement = 0;
					gi = gi.NextGlyph;
				} while (gi != null && gi.CodePointIndex < cpIndex1);

				cpIndex = cpIndex1;
			}
		}

		/// <summary>
		/// Applies legacy kerning pairs from the first kerning subtable to consecutive glyphs from
		/// giStart on. Each pair value is added to the first glyph's advance and, for right-to-left
		/// glyphs, to its x placement as well. Pairs where either glyph has NoKerning are skipped.
		/// </summary>
		private void ApplyKern(GlyphInfo giStart, GlyphInfo giNext)
		{
			if (_kerns == null || _kerns.Length == 0)
			{
				return;
			}

			var ks = _kerns[0];
			var gi1 = giStart;
			// Pairs are formed up to and including the one ending at giNext, unless giNext breaks
			// positioning context, in which case the loop stops before that pair. With giNext
			// null, the walk runs to the end of the list.
			for (var gi = giStart.NextGlyph; gi != giNext || (giNext != null && !giNext.BreakGPosContext); gi = gi.NextGlyph)
			{
				int ki = ks.IndexOfPair(gi1.GlyphIndex, gi.GlyphIndex);
				if (ki >= 0 && !gi1.NoKerning && !gi.NoKerning)
				{
					int kv = ks.KerningValues[ki];
					gi1.GlyphAdvance += kv;
					if (gi1.RightToLeft)
					{
						gi1.XPlacement += kv;
					}
				}

				if (gi == giNext)
				{
					break;
				}
				gi1 = gi;
			}
		}

		/// <summary>
		/// Builds the set of GPOS lookup indices for a run. It starts from mark features, then adds
		/// cursive and kerning features for horizontal or sideways text, or vertical alternates and
		/// vertical kerning otherwise, plus the required feature. The format's feature switches are
		/// applied last. Returns null when no selected feature supplies any lookup. applyKern is
		/// set when kerning is wanted but the language system has no kern feature with lookups.
		/// </summary>
		private HashSet<int> PrepareGPosLookups(TextFormat format, LangSysTable langSys, bool sideways, out bool applyKern)
		{
			var featureIndices = langSys.FeatureIndices;
			var featureTables = _gposFeatures;

			applyKern = false;

			var features = new HashSet<FeatureTag> { FeatureTag.abvm, FeatureTag.blwm, FeatureTag.mark, FeatureTag.mkmk };
			if (!_verticalDirection | sideways)
			{
				features.Add(FeatureTag.curs);
				// JP OpenType fonts are incomplete, and have no kern feature in their langsys.
				// However, it can be offset kerning at GDI environment.
				if (!format.Font.GdiVerticalFont || (short)langSys.Tag != 0)
				{
					features.Add(FeatureTag.kern);
				}
			}
			else
			{
				features.Add(FeatureTag.valt);
				features.Add(FeatureTag.vkrn);
			}
			// The required feature is added only when its index is within the feature list.
			if (langSys.ReqFeatureIndex >= 0 && langSys.ReqFeatureIndex < featureTables.Length)
			{
				features.Add(featureTables[langSys.ReqFeatureIndex].Tag);
			}

			// play with features
			var fmtFeatures = format.FontFeatures;
			if (fmtFeatures != null)
			{
				// Switches apply in array order, so a later entry for the same tag overrides an
				// earlier one; null entries are ignored.
				for (int i = 0; i < fmtFeatures.Length; i++)
				{
					var f = fmtFeatures[i];
					if (f == null)
					{
						continue;
					}
					if (f.Enabled)
					{
						features.Add(f.FeatureTag);
					}
					else
					{
						features.Remove(f.FeatureTag);
					}
				}
			}

			bool contains_kern = features.Contains(FeatureTag.kern);
			bool contains_vkrn = features.Contains(FeatureTag.vkrn);
			if (contains_kern || contains_vkrn)
			{
				bool feature_kern_enabled = false;
				bool feature_vkrn_enabled = false;

				// Scans the language system's features to see whether kern or vkrn actually
				// carries lookups.
				for (int i = 0; i < featureIndices.Length; i++)
				{
					ushort index = featureIndices[i];
					if (index < featureTables.Length)
					{
						// if first kern or vkrn feature is not null, assum the font has its feature for kerning.
						var feature = featureTables[index];
						if (feature.Tag == FeatureTag.kern && feature.LookupIndices.Length > 0)
						{
							feature_kern_enabled = true;
						}
						else if (feature.Tag == FeatureTag.vkrn && feature.LookupIndices.Length > 0)
						{
							feature_vkrn_enabled = true;
						}
					}
				}

				// When real kerning lookups exist, vpal or palt is enabled alongside them; a
				// wanted kern with no such lookups requests legacy kerning through applyKern
				// instead.
				if (feature_vkrn_enabled && contains_vkrn)
				{
					features.Add(FeatureTag.vpal);
				}
				if (contains_kern)
				{
					if (feature_kern_enabled)
					{
						features.Add(FeatureTag.palt);
					}
					else
					{
						applyKern = true;
					}
				}
			}

			var lookupItems = new HashSet<int>();

			bool additem = false;
			// Lookup indices are collected from every selected feature, and the set drops
			// duplicates; ApplyGPos restores table order.
			for (int i = 0; i < featureIndices.Length; i++)
			{
				ushort index = featureIndices[i];
				if (index < featureTables.Length)
				{
					var feature = featureTables[index];
					if (features.Contains(feature.Tag))
					{
						ushort[] lookupIndices = feature.LookupIndices;
						for (int j = 0; j < lookupIndices.Length; j++)
						{
							lookupItems.Add(lookupIndices[j]);
							additem = true;
						}
					}
				}
			}
			// additem is false exactly when the set is empty.
			if (!additem)
			{
				return null;
			}

			return lookupItems;
		}

		/// <summary>
		/// Walks the glyph list run by run, where runs begin at the GPosRunStart glyphs set by
		/// PrepareForGPos. A run with a language system gets its selected lookups in lookup-list
		/// order, each swept across the run, plus legacy kerning when requested. A run without one
		/// falls back to legacy kerning for horizontal glyphs, unless a kern feature switch turns
		/// kerning off.
		/// </summary>
		private void ApplyGPos()
		{
			for (var g0 = _clusterMap[0]; g0 != null; )
			{
				// first, find another GPos run which shares the same language system.
				var gi1 = g0.NextGlyph;
				while (gi1 != null && !gi1.GPosRunStart)
				{
					gi1 = gi1.NextGlyph;
				}

				// optain lookups in the range of the same GPos run
				var ls0 = g0.LangSys;

				var format0 = _formats[g0.CodePointIndex];
				if (ls0 != null)
				{
					bool applyKern;
					var lookupIndexes = PrepareGPosLookups(format0, ls0, g0.Sideways, out applyKern);
					if (applyKern)
					{
						ApplyKern(g0, gi1);
					}

					if (lookupIndexes != null)
					{
						var gposLookups = _gposLookups;

						// we want to apply an ordered sequence of lookup indexes
						for (int i = 0; i < gposLookups.Count; i++)
						{
							// Iterating the lookup list rather than the hash set keeps lookups in
							// table order.
							if (lookupIndexes.Contains(i))
							{
								var lookup = gposLookups[i];

								// apply this lookup to all glyphs in the run
								var gi = g0;
								// Each call returns where to continue, and the sweep ends when it
								// reaches gi1, the next run's start or null.
								do
								{
									gi = ApplyGPosLookup(gi, lookup);
								} while (gi != gi1);
							}
						}
					}
				}
				else if (!g0.Vertical)
				{
					// old-style horizontal kerning
					bool fontKerning = true;
					FontFeature[] fontFeatures = format0.FontFeatures;
					if (fontFeatures != null)
					{
						// Searched from the end so the last kern switch wins, consistent with
						// PrepareGPosLookups.
						for (int j = fontFeatures.Length - 1; j >= 0; j--)
						{
							if (fontFeatures[j].FeatureTag == FeatureTag.kern)
							{
								fontKerning = fontFeatures[j].Enabled;
								break;
							}
						}
					}

					if (fontKerning)
					{
						ApplyKern(g0, gi1);
					}
				}

				g0 = gi1;
			}
		}

		/// <summary>
		/// Dispatches one glyph to the handler for the lookup type and returns the glyph to process
		/// next. Glyphs rejected by the lookup flags, and unknown lookup types, just advance by
		/// one.
		/// </summary>
		private GlyphInfo ApplyGPosLookup(GlyphInfo gi, GPosLookup lookup)
		{
			if (!CheckLookupFlags(gi, lookup))
			{
				return gi.NextGlyph;
			}

			switch (lookup.Type)
			{
				case GPosLookupType.SingleAdjustment:
					gi = ApplySingleAdjustment(gi, lookup);
					break;

				case GPosLookupType.PairAdjustment:
					gi = ApplyPairAdjustment(gi, lookup);
					break;

				case GPosLookupType.CursiveAttachment:
					gi = ApplyCursiveAttachment(gi, lookup);
					break;

				case GPosLookupType.MarkToBaseAttachment:
					gi = ApplyMarkToBaseAttachment(gi, lookup);
					break;

				case GPosLookupType.MarkToLigatureAttachment:
					gi = ApplyMarkToLigatureAttachment(gi, lookup);
					break;

				case GPosLookupType.MarkToMarkAttachment:
					gi = ApplyMarkToMarkAttachment(gi, lookup);
					break;

				case GPosLookupType.Contextual:
					gi = ApplyGPosContextual(gi, lookup);
					break;

				case GPosLookupType.ChainingContextual:
					gi = ApplyGPosChainingContextual(gi, lookup);
					break;

				default:
					gi = gi.NextGlyph;
					break;
			}

			return gi;
		}

		/// <summary>
		/// Applies the first single-adjustment subtable that covers the glyph: format 1 uses one
		/// value record for all covered glyphs, format 2 one record per coverage index.
		/// </summary>
		private GlyphInfo ApplySingleAdjustment(GlyphInfo gi, GPosLookup lookup)
		{
			var gindex = gi.GlyphIndex;

			for (int si = 0; si < lookup.Positionings.Count; si++)
			{
				var pos = lookup.Positionings[si];

				if (pos.PosFormat == 1)
				{
					var pos1 = (SingleAdjustmentPositioningFormat1)pos;

					if (!pos1.Coverage.Contains(gindex))
					{
						continue;
					}

					gi.ApplyAdjustment(pos1.ValueRecord);
					break;
				}
				else if (pos.PosFormat == 2)
				{
					var pos2 = (SingleAdjustmentPositioningFormat2)pos;

					int ci = pos2.Coverage.IndexOf(gindex);
					if (ci >= 0)
					{
						gi.ApplyAdjustment(pos2.ValueRecords[ci]);
						break;
					}
				}
			}

			return gi.NextGlyph;
		}

		/// <summary>
		/// Finds the pair's second glyph by skipping glyphs the lookup flags reject, and fails at
		/// null or a BreakGPosContext glyph. nextRun records any run start crossed on the way and
		/// is returned in preference to the normal continuation, so the caller's sweep stops at its
		/// run boundary.
		/// </summary>
		private GlyphInfo ApplyPairAdjustment(GlyphInfo gi, GPosLookup lookup)
		{
			// get next glyph and check for negative stop
			var gi1 = gi.NextGlyph;
			GlyphInfo nextRun = null;
			bool ok = true;
			while (true)
			{
				if (gi1 == null || gi1.BreakGPosContext)
				{
					ok = false;
					break;
				}

				if (gi1.GPosRunStart && nextRun == null)
				{
					nextRun = gi1;
				}

				if (CheckLookupFlags(gi1, lookup))
				{
					break;
				}

				gi1 = gi1.NextGlyph;
			}

			// Nothing is adjusted if either glyph has NoKerning, but the scan's continuation is
			// still returned.
			if (ok && !gi.NoKerning && !gi1.NoKerning)
			{
				// check kerning values
				var gindex = gi.GlyphIndex;
				for (int si = 0; si < lookup.Positionings.Count; si++)
				{
					var pos = lookup.Positionings[si];

					if (pos.PosFormat == 1)
					{
						var pos1 = (PairAdjustmentPositioningFormat1)pos;

						// check on first glyph
						int glyphIndex = pos1.Coverage.IndexOf(gindex);
						if (glyphIndex >= 0)
						{
							var pairSets = pos1.PairSets[glyphIndex];
							var gindex1 = gi1.GlyphIndex;

							// do binary search
							int low = 0;
							int high = pairSets.Length - 1;

							while (low <= high)
							{
								int mid = (low + high) >> 1;
								var secondGlyph = pairSets[mid].SecondGlyph;
								if (secondGlyph < gindex1)
								{
									low = mid + 1;
								}
								else if (secondGlyph > gindex1)
								{
									high = mid - 1;
								}
								else
								{
									// match
									var pair = pairSets[mid];
									gi.ApplyAdjustment(pair.Value1);
									// When the second glyph gets its own adjustment it is
									// consumed, so the next pair starts after it; otherwise it can
									// begin the next pair.
									if (pair.Value2 != null)
									{
										gi1.ApplyAdjustment(pair.Value2);
										gi1 = gi1.NextGlyph;
									}
									// A format 1 miss falls through to later subtables.
									return nextRun ?? gi1;
								}
							}
						}
					}
					else if (pos.PosFormat == 2)
					{
						var pos2 = (PairAdjustmentPositioningFormat2)pos;
						if (!pos2.Coverage.Contains(gindex))
						{
							continue;
						}

						// Unlisted glyphs fall into class 0, and classes beyond the record arrays
						// are clamped to 0. For example, class 5 with three class records uses
						// record 0, so a covered first glyph always gets some record.
						int cindex1 = pos2.ClassDef1.GetIndex(gindex);
						cindex1 = (cindex1 < 0) ? 0 : pos2.ClassDef1.GetClass(cindex1);
						cindex1 = (cindex1 < pos2.ClassRecords.Length) ? cindex1 : 0;

						int cindex2 = pos2.ClassDef2.GetIndex(gi1.GlyphIndex);
						cindex2 = (cindex2 < 0) ? 0 : pos2.ClassDef2.GetClass(cindex2);
						cindex2 = (cindex2 < pos2.ClassRecords[cindex1].Length) ? cindex2 : 0;

						var pair = pos2.ClassRecords[cindex1][cindex2];
						gi.ApplyAdjustment(pair.Value1);
						if (pair.Value2 != null)
						{
							gi1.ApplyAdjustment(pair.Value2);
							gi1 = gi1.NextGlyph;
						}
						// A covered format 2 subtable ends the search whatever its record holds.
						break;
					}
				}
			}
			return nextRun ?? gi1;
		}
	}
}

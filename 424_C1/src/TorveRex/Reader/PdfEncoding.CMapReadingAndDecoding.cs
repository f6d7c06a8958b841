/*
 * Turns PDF font byte strings into Unicode text and into per-character objects. Readbfchar parses
 * one CMap stream line by line into a ToUnicode table and appends it to cmaps, and Add writes each
 * code-to-Unicode entry. Readbaseencoding picks the byte decoder and the identity flag from an
 * encoding name. ToString decodes bytes through a byte-order mark, that decoder, the glyph-name
 * table in mapList and then the cmaps. The Parse methods and GetCharObjects build CharObjectT or
 * CharObjectF lists from the same cmaps, so cmaps must be filled before they run, and the encoding
 * that Readbaseencoding and Add set decides which ToString branch applies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.TorveRex.Reader
{
    partial class PdfEncoding
    {
        /// <summary>
        /// Indexed directly by a byte code in GetName, so it must be non-null and hold at least as
        /// many entries as the highest byte looked up.
        /// </summary>
        internal string[] names;
        /// <summary>
        /// Only reset here, by Clear.
        /// </summary>
        Dictionary<string, byte> dictionary;
        /// <summary>
        /// Byte decoder set by Readbaseencoding; Add may also set it to big-endian UTF-16 when it
        /// meets a code above 255 and no decoder is set yet.
        /// </summary>
        System.Text.Encoding encoding;
        string baseFont;
        /// <summary>
        /// Set by Readbaseencoding for the Identity encodings; it makes ToUnicode and
        /// GetCharObjects treat input as two-byte codes.
        /// </summary>
        internal bool IsIdentity = false;
        /// <summary>
        /// One ToUnicode per Readbfchar call, searched in list order by every lookup below, so
        /// earlier tables win on duplicate codes.
        /// </summary>
        List<ToUnicode> cmaps;
        /// <summary>
        /// Code to glyph name; when present, ToString rewrites characters through these names.
        /// </summary>
        Dictionary<int, string> mapList;
        /// <summary>
        /// Searched as a substring by IsAdobeEncoding; null means no Adobe CMap name matches.
        /// </summary>
        internal string fontEncoding;

        /// <summary>
        /// Parses a CMap stream with a line-based state machine. Begin markers set one of the mode
        /// flags and strip text up to and including the keyword; end markers clear the flag. Text
        /// after an end marker is carried in afterEndMapString and processed as the next line
        /// without reading, so one physical line can hold several sections. Entries are parsed by
        /// whichever flag is set, first match in the order normalMap, areaMap, increaseMap,
        /// CIDCMap. The finished table is appended to cmaps even if no entry was read.
        /// </summary>
        void Readbfchar(Stream stream)
        {
            int codeLenght = 0;
            bool readNormalMap = false;
            bool readAreaMap = false;
            bool readCodeRange = false;
            // Set between begincidrange and endcidrange; entries go to AddIncreaseUnicodeMap.
            bool increaseMap = false;
            bool readCIDCMap = false;
            // Pending text to process next; while non-empty the loop keeps running even after the
            // reader is exhausted.
            string afterEndMapString = "";
            // A lone bfchar token saved to be joined with the next line, for an entry split across
            // two lines.
            string beforeUnicodebfrange = "";
            ToUnicode currentToUnicodeCMap = new ToUnicode();

			using (StreamReader reader = new StreamReader(stream, Encoding.Default))
			{
				// Ends only when the reader is empty and no carried-over text remains.
				while (!string.IsNullOrEmpty(afterEndMapString) || reader.Peek() >= 0)
				{
					int delimeter;
					string currentLineString = string.IsNullOrEmpty(afterEndMapString) ? reader.ReadLine().Trim() : afterEndMapString;
					if (beforeUnicodebfrange != string.Empty)
					{
						currentLineString = beforeUnicodebfrange + currentLineString;
						beforeUnicodebfrange = string.Empty;
					}
					afterEndMapString = string.Empty;
					// A closing bracket on its own line ends a multi-line bfrange array and
					// carries no data.
					if (currentLineString.Equals("]")) continue;
					delimeter = currentLineString.IndexOf("begincmap");
					if (delimeter >= 0)
					{
						currentLineString = currentLineString.Substring(delimeter + 9).Trim();
						if (currentLineString.Length == 0) continue;
					}
					// End markers are tested after begin markers so a one-line section such as "1
					// beginbfchar <01> <0041> endbfchar" first loses its prefix, then its suffix;
					// the entries are parsed now and the re-queued "endbfchar" clears the flag on
					// the next pass.
					delimeter = currentLineString.IndexOf("endcmap");
					if (delimeter >= 0)
					{
						afterEndMapString = currentLineString.Substring(delimeter + 7);
						currentLineString = currentLineString.Substring(0, delimeter).Trim();
						// If entries precede the marker, the marker is pushed back in front of the
						// carried text so it is seen again once those entries are parsed.
						if (currentLineString.Length > 0)
						{
							afterEndMapString = "endcmap" + afterEndMapString;
						}
						else
						{
							continue;
						}
					}
					#region markers for CodeRange
					delimeter = currentLineString.IndexOf("begincodespacerange");
					if (delimeter >= 0)
					{
						// Takes the last space-separated token before the keyword, the count
						// written in "n begincodespacerange".
						string[] splitInfo = currentLineString.Substring(0, delimeter - 1).Split(' ');
						codeLenght = Convert.ToInt32(splitInfo[splitInfo.Length - 1]); // A number greater than 1 shall be specified only if the CMap is to be used with a multiple-byte encoding.
						currentLineString = currentLineString.Substring(delimeter + 19).Trim();
						// Code-space entries share the normalMap parser; readCodeRange tells it to
						// treat each pair as a range placeholder instead of a mapping.
						readNormalMap = readCodeRange = true;
						if (currentLineString.Length == 0) continue;
					}
					delimeter = currentLineString.IndexOf("endcodespacerange");
					if (delimeter >= 0)
					{
						currentLineString = currentLineString.Substring(0, delimeter).Trim();
						if (currentLineString.Length > 0)
						{
							afterEndMapString = "endcodespacerange" + afterEndMapString;
						}
						else
						{
							readNormalMap = readCodeRange = false;
							continue;
						}
					}
					#endregion

					#region markers for bfrange
					delimeter = currentLineString.IndexOf("beginbfrange");
					if (delimeter >= 0)
					{
						if (delimeter > 0)
						{
							// TryParse leaves codeLenght at 0 if the prefix is not a number.
							int.TryParse(currentLineString.Substring(0, delimeter), out codeLenght);
						}
						currentLineString = currentLineString.Substring(delimeter + 12).Trim();
						readNormalMap = true;
						if (currentLineString.Length == 0) continue;
					}
					delimeter = currentLineString.IndexOf("endbfrange");
					if (delimeter >= 0)
					{
						afterEndMapString = currentLineString.Substring(delimeter + 10);
						currentLineString = currentLineString.Substring(0, delimeter).Trim();
						if (currentLineString.Length > 0)
						{
							afterEndMapString = "endbfrange" + afterEndMapString;
						}
						else
						{
							readNormalMap = false;
							continue;
						}
					}

					#endregion

					#region markers for cidchar

					delimeter = currentLineString.IndexOf("begincidchar");
					if (delimeter >= 0)
					{
						readCIDCMap = true;
						currentLineString = currentLineString.Substring(delimeter + 12).Trim();
						if (currentLineString.Length == 0) continue;
					}
					delimeter = currentLineString.IndexOf("endcidchar");
					if (delimeter >= 0)
					{
						readCIDCMap = false;
						currentLineString = currentLineString.Substring(0, 10).Trim();
					}
					#endregion

					#region markers for bfchar...
					delimeter = currentLineString.IndexOf("beginbfchar");
					if (delimeter >= 0)
					{
						codeLenght = Convert.ToInt32(currentLineString.Substring(0, delimeter));
						currentLineString = currentLineString.Substring(delimeter + 11).Trim();
						readAreaMap = true;
						if (currentLineString.Length == 0) continue;
					}
					delimeter = currentLineString.IndexOf("endbfchar");
					if (delimeter >= 0)
					{
						afterEndMapString = currentLineString.Substring(delimeter + 9);
						currentLineString = currentLineString.Substring(0, delimeter).Trim();
						if (currentLineString.Length > 0)
						{
							afterEndMapString = "endbfchar" + afterEndMapString;
						}
						else
						{
							readAreaMap = false;
							continue;
						}
					}
					#endregion

					#region markers for cidrange
					delimeter = currentLineString.IndexOf("begincidrange");
					if (delimeter >= 0)
					{
						codeLenght = Convert.ToInt32(currentLineString.Substring(0, delimeter));
						currentLineString = currentLineString.Substring(delimeter + 13).Trim();
						increaseMap = true;
						if (currentLineString.Length == 0) continue;
					}
					delimeter = currentLineString.IndexOf("endcidrange");
					if (delimeter >= 0)
					{
						afterEndMapString = currentLineString.Substring(delimeter + 11);
						currentLineString = currentLineString.Substring(0, delimeter).Trim();
						if (currentLineString.Length > 0)
						{
							afterEndMapString = "endcidrange" + afterEndMapString;
						}
						else
						{
							increaseMap = false;
							continue;
						}
					}
					#endregion

					#region begin map readings

					// Handles both bfrange and codespacerange entries.
					if (readNormalMap)
					{
						// bfrange markers
						string[] splitedArray = currentLineString.Split(new string[2] {
						"[", "]"}, StringSplitOptions.RemoveEmptyEntries);
						// Array form, e.g. "<0001> <0003> [<0041> <0042> <0043>]": splitting on
						// the brackets leaves the code pair in element 0 and the targets in
						// element 1.
						if (currentLineString.Contains('['))
						{
                            // Splitting on "><" and "> <" leaves stray angle brackets on the first
                            // and last pieces, which the Trim calls below remove.
                            string[] stringArray = splitedArray[0].Split(new string[] { "><", "> <" }, StringSplitOptions.RemoveEmptyEntries);
							if (stringArray.Length == 2)
							{
								int beginStart = int.Parse(stringArray[0].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
								int beginEnd = int.Parse(stringArray[1].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);

								if (splitedArray.Length == 2)
								{
                                    string[] unicodeArray = splitedArray[1].Split(new string[] { "><", "> <" }, StringSplitOptions.RemoveEmptyEntries);
									// Each code gets its own target by position, so code 0002 in
									// the example maps to 0042; the loop stops at whichever runs
									// out first, codes or targets.
									for (int i = beginStart; i <= beginEnd && i - beginStart < unicodeArray.Length; i++)
									{
                                        if (unicodeArray.Length > i - beginStart)
                                        {
                                            Add(i, i, unicodeArray[i - beginStart].Trim(' ', '<', '>'), currentToUnicodeCMap);
                                        }
									}
								}
							    else if (!currentLineString.Contains(']'))
							    {
							        // The array continues on following lines, one target per line;
							        // reading stops at the end of the range, an empty line, or a
							        // line whose edges carried a '['.
							        for (int i = beginStart; i <= beginEnd; i++)
							    {
							        currentLineString = reader.ReadLine().Trim(' ', '<', '>');
							        string unicodeString = currentLineString.Trim('[');
							        if (unicodeString.Length > 0)
							        {
							            Add(i, i, unicodeString, currentToUnicodeCMap);
							        }
							        if (unicodeString.Length != currentLineString.Length || currentLineString.Length == 0)
							        {
							            break;
							        }
							    }
							    }
							}
						}
					    else
						{
							// Plain form, e.g. "<0001> <0003> <0041>", splits into three tokens;
							// tabs and spaces are separators too, so "< 0001 0003 >" yields four
							// tokens with lone brackets at the ends.
							string[] stringArrayValues = currentLineString.Split(new string[4] {
							"><", "> <", "\t", " " }, StringSplitOptions.RemoveEmptyEntries);
							if (stringArrayValues.Length >= 2)
							{
								ushort beginRange = 0, endRange = 0;
								if (stringArrayValues.Length == 4 && stringArrayValues[0] == "<" && stringArrayValues[3] == ">")
								{
                                    beginRange = ushort.Parse(stringArrayValues[1].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
                                    endRange = ushort.Parse(stringArrayValues[2].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
								}
								else
								{
									beginRange = ushort.Parse(stringArrayValues[0].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
									endRange = ushort.Parse(stringArrayValues[1].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
								}
								// A code-space range is filled with placeholder 0020 entries and
								// registered, e.g. "<00> <FF>" yields 256 placeholders; Add lets
								// later bfchar or bfrange entries overwrite exactly these.
								if (readCodeRange)
								{
									if (stringArrayValues.Length == 2 || stringArrayValues.Length == 4)
									{
										for (int i = beginRange; i <= endRange; i++)
										{
											Add(i, i, "0020", currentToUnicodeCMap);
										}
										currentToUnicodeCMap.AddCodeRange(beginRange, endRange);
										continue;
									}
								}
								// Three tokens form a bfrange with a starting target; PadLeft
								// turns a short target such as "41" into "0041" so Add can read it
								// in four-digit groups.
								if (stringArrayValues.Length == 3)
                                    Add(beginRange, endRange, stringArrayValues[2].Trim(' ', '<', '>', '[', ']').PadLeft(4, '0'), currentToUnicodeCMap);
							}
						}
					}
					else if (readAreaMap)
					{
						// bfchar lines hold "<code> <unicode>" pairs, possibly several per line.
						string[] stringArrayValues = currentLineString.Split(new string[2] { "><", "> <" }, StringSplitOptions.RemoveEmptyEntries);
						if (stringArrayValues.Length == 2)
						{
							int beginRange;
							beginRange = int.Parse(stringArrayValues[0].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
							Add(beginRange, beginRange, stringArrayValues[1].Trim(' ', '<', '>'), currentToUnicodeCMap);
						}
						else if (stringArrayValues.Length == 1 && stringArrayValues[0] != ">" && stringArrayValues[0] != "<")
						{
							beforeUnicodebfrange = stringArrayValues[0];
						}
						else if (stringArrayValues.Length % 2 == 0)
						{
							for (int i = 0; i < stringArrayValues.Length; i += 2)
							{
								int beginRange = int.Parse(stringArrayValues[i].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
								Add(beginRange, beginRange, stringArrayValues[i + 1].Trim(' ', '<', '>'), currentToUnicodeCMap);
							}
						}
					}
					else if (increaseMap)
					{
						string[] stringArrayValues = currentLineString.Split(new string[3] {
					"><", "> <", " " }, StringSplitOptions.RemoveEmptyEntries);
						if (stringArrayValues.Length == 3)
						{
							ushort firstCode = ushort.Parse(stringArrayValues[0].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
							ushort secondCode = ushort.Parse(stringArrayValues[1].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
							// The third cidrange token is decimal, not hex.
							ushort increasedVal = ushort.Parse(stringArrayValues[2]);
							currentToUnicodeCMap.AddIncreaseUnicodeMap(firstCode, secondCode, increasedVal);
						}
					}
					else if (readCIDCMap)
					{
						// cidchar lines map a hex code to a decimal CID, e.g. "<0041> 17" stores
						// 0x41 to 17.
						string[] stringArrayValues = currentLineString.Split(new string[4] {
						"><", "> <", "\t", " "}, StringSplitOptions.RemoveEmptyEntries);
						if (stringArrayValues.Length == 2)
						{
							ushort eachCharIndex =
								ushort.Parse(stringArrayValues[0].Trim(' ', '<', '>'), System.Globalization.NumberStyles.HexNumber);
							ushort mappedCID = ushort.Parse(stringArrayValues[1]);
							currentToUnicodeCMap.CIDCMap.Add(eachCharIndex, mappedCID);
						}
					}
					#endregion
				}
			}
            // cmaps must already be created, since this appends without checking.
            cmaps.Add(currentToUnicodeCMap);

        }

        /// <summary>
        /// Throws if baseFont was never set.
        /// </summary>
        public bool IsSymbol
        {
            get
            {
                return baseFont.Contains("Symbol");
            }
        }

        /// <summary>
        /// Decodes bytes into text in two stages: first a decoder chosen by byte-order mark,
        /// leading zero, encoding or mapList; then, if mapList is set, a glyph-name rewrite, and
        /// finally a cmaps lookup when setstring is still true. With differenceErrorBreak, an
        /// unknown glyph name returns null instead of text.
        /// </summary>
        public string ToString(byte[] bytes, bool differenceErrorBreak = false)
		{
			string source;
			bool setstring = true;
			// A FE FF byte-order mark means UTF-16BE text; setstring is cleared so the cmaps are
			// not applied to already decoded Unicode.
			if (bytes.Length > 1 && bytes.Length % 2 == 0 && bytes[0] == 0xFE && bytes[1] == 0xFF)
			{
				source = Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length).Trim(new char[1] { '\0' });
				setstring = false;
			}
			else if (bytes.Length > 1 && bytes.Length % 2 == 0 && bytes[0] == 0x00)
			{
				// Leading zero with an even length: identity fonts without cmaps go through the
				// static GetString byte remap, others are read as UTF-16BE.
				if (cmaps == null && IsIdentity)
				{
					source = GetString(bytes);
				}
				else
				{
					source = Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length);
					// The length test keeps a single "\0" result instead of trimming it to an
					// empty string.
					if (source.Length > 1) source = source.Trim(new char[] { '\0' });
				}
			}
			else if (encoding != null)
			{
				source = encoding.GetString(bytes, 0, bytes.Length).Trim(new char[1] { '\0' });
				// The Windows-1252 result needs no further mapping when there is no glyph-name
				// table, so it is returned at once.
				if (encoding is Encoding.Windows1252Encoding && mapList == null) return source;
			}
			else if (mapList != null)
            {
                // With a glyph-name table each byte becomes one char of the same value, so source
                // and bytes line up index for index.
                StringBuilder sb = new StringBuilder(bytes.Length);
                for (int i = 0; i < bytes.Length; i++)
                {
                    sb.Append((char)bytes[i]);
                }
                source = sb.ToString();
            }
            else
            {
                source = Encoding.Default.GetString(bytes, 0, bytes.Length).Trim(new char[1] { '\0' });
            }

            if (mapList != null)
            {
                StringBuilder sb = new StringBuilder(source.Length);
                setstring = false;
                for (int i = 0; i < source.Length; i++)
                {
                    char cr = source[i];
                    string name;
					// When decoding changed the length, the char code is the key; otherwise the
					// raw byte is, so both decoders can use the same table.
					if (mapList.TryGetValue((source.Length != bytes.Length) ? ((int)cr) : ((int)bytes[i]), out name))
					{
                        // A name such as "g12" keeps the char and only re-enables the cmaps stage,
                        // when some non-CID table has at least as many entries as mapList.
                        if (name.Length > 1 && name.StartsWith("g") && cmaps != null)
                        {
                            for (int t = 0; t < cmaps.Count; t++)
                            {
                                if (!cmaps[t].IsCIDCMap && cmaps[t].toUnicode.Count >= mapList.Count)
                                {
                                    setstring = true;
                                    break;
                                }
                            }
                        }
                        else if (PdfEncodingMap.LgtMap.TryGetValue(name, out char map))
                            cr = map;
                        else if (name.Length > 1 && name.StartsWith("C"))
                        {
                            // "C" plus a decimal number gives the char code directly, e.g. "C65"
                            // yields char 65.
                            if (int.TryParse(name.Substring(1), out int lc))
                            {
                                cr = (char)lc;
                            }
                        }
                        else if (name.StartsWith("afii"))
                        {
                            if (int.TryParse(name.Substring(4), out int lg))
                            {
                                // Ranges of "afii" numbers are shifted to fixed code points, e.g.
                                // afii10017 becomes 10017 - 8977 = 1040 (U+0410); 10023 and 10071
                                // are mapped to single letters.
                                if (lg >= 10017 && lg <= 10022) cr = (char)(lg - 8977);
                                else if (lg == 10023) cr = 'Ё';
                                else if (lg >= 10024 && lg <= 10049) cr = (char)(lg - 8978);
                                else if (lg >= 10065 && lg <= 10070) cr = (char)(lg - 8993);
                                else if (lg == 10071) cr = 'ё';
                                else if (lg >= 10072 && lg <= 10097) cr = (char)(lg - 8994);
                            }
                        }
                        else if (name.StartsWith("EX"))
                        {
                            // Reads the three characters after "EX" as a decimal char code; names
                            // shorter than five characters throw here.
                            if (int.TryParse(name.Substring(2, 3), out int lg))
                            {
                                cr = (char)lg;
                            }
                        }
                        else if (name.StartsWith("SF"))
                        {
                            // Two digits after "SF" select one of eleven box-drawing characters;
                            // other numbers leave the char unchanged.
                            if (int.TryParse(name.Substring(2, 2), out int lg))
                            {
                                switch (lg)
                                {
                                    case 1: cr = '┌'; break;
                                    case 2: cr = '└'; break;
                                    case 3: cr = '┐'; break;
                                    case 4: cr = '┘'; break;
                                    case 5: cr = '┼'; break;
                                    case 6: cr = '┬'; break;
                                    case 7: cr = '┴'; break;
                                    case 8: cr = '├'; break;
                                    case 9: cr = '┤'; break;
                                    case 10: cr = '─'; break;
                                    case 11: cr = '│'; break;
                                }
                            }
                        }
                        else if ((!name.StartsWith("g") && !PdfEncodingMap.LgtMap.ContainsKey(name)) && differenceErrorBreak)
                        {
                            return null;
                        }
                    }
                    sb.Append(cr);
                }
                source = sb.ToString();
            }

            if (setstring && cmaps != null)
            {
                // For these two CMap names the raw bytes are parsed instead; isCID is true unless
                // the name contains "UniJIS-UCS2-HW-H", which selects a value-to-key lookup.
                if (IsAdobeEncoding("90ms-RKSJ") || IsAdobeEncoding("UniJIS-UCS2-HW-H"))
                {
                    List<CharObjectT> parsecodes = ParseUnicodefromCID(bytes, !IsAdobeEncoding("UniJIS-UCS2-HW-H"));
                    return string.Concat(parsecodes.Select(ep => ep.ToString()).ToArray());
                }
                StringBuilder sb = new StringBuilder(source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    ushort[] val = null;
                    // The first non-CID table that maps the char wins; its whole Unicode sequence
                    // replaces the char.
                    for (int t = 0; t < cmaps.Count; t++)
                    {
                        if (!cmaps[t].IsCIDCMap)
                        {
                            cmaps[t].toUnicode.TryGetValue((int)source[i], out val);
                            if (val != null)
                            {
                                break;
                            }
                        }
                    }
                    if (val != null)
                    {
                        for (int t = 0; t < val.Length; t++)
                        {
                            char chardirty = (char)val[t];
                            // A 0xFFFF unit in the table is written as a space.
                            if (chardirty == 65535) chardirty = ' ';
                            sb.Append(chardirty);
                        }
                    }
                    else
                    {
                        // Chars no table maps are kept as decoded.
                        sb.Append(source[i]);
                    }
                }
                source = sb.ToString();
            }

			return source;
		}

        internal bool IsAdobeEncoding(string adobeEncoding)
        {
            return fontEncoding != null && fontEncoding.Contains(adobeEncoding);
        }

        /// <summary>
        /// True when at least one table holds a code-to-Unicode entry; null or empty cmaps give
        /// false.
        /// </summary>
        internal bool HasToUnicode()
        {
            if (cmaps != null)
            {
                ToUnicode map = cmaps.FirstOrDefault(e => e.toUnicode.Count > 0);
                if (map != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first table holding CID mappings, or null when none has any or cmaps is
        /// null.
        /// </summary>
        internal ToUnicode GetCIDCMap()
        {
            if (cmaps != null)
            {
                ToUnicode map = cmaps.FirstOrDefault(e => e.CIDCMap.Count > 0);
                return map;
            }
            return null;
        }

        /// <summary>
        /// Pairs each byte with the char at the same index, so it relies on the current encoding,
        /// which must be set, decoding one char per byte.
        /// </summary>
        internal List<CharObjectT> ParseUnicodefromWin1252(byte[] bytes)
        {
            List<CharObjectT> retList = new List<CharObjectT>();
            string unicode = encoding.GetString(bytes, 0, bytes.Length);
            for (int i = 0; i < bytes.Length; i++)
            {
                retList.Add(new CharObjectT(bytes[i], new ushort[1] { unicode[i] }, false));
            }
            return retList;
        }

        /// <summary>
        /// Each byte is looked up in the tables in order; the first table that reports a match
        /// decides, and a null result there drops the byte. Bytes no table matches produce nothing.
        /// </summary>
        internal List<CharObjectT> ParseUnicodefromCIDSinglebyte(byte[] bytes)
        {
            List<CharObjectT> retList = new List<CharObjectT>();
            for (int i = 0; i < bytes.Length; i++)
            {
                for (int t = 0; t < cmaps.Count; t++)
                {
                    CharObjectT codemap = null;
                    if (cmaps[t].FindValueByKey(out codemap, bytes[i]))
                    {
                        if (codemap == null) break;
                        retList.Add(codemap);
                        break;
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Reads the bytes as UTF-16BE units and looks each up in the tables in order. A unit that
        /// yields no object, whether unmatched or matched with null, gets a pass-through object of
        /// its own value unless it is 0.
        /// </summary>
        internal List<CharObjectT> ParseUnicodefromCID(byte[] bytes)
        {
            List<CharObjectT> retList = new List<CharObjectT>();
            string unicode = Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length);
            for (int i = 0; i < unicode.Length; i++)
            {
                ushort val = unicode[i];
                CharObjectT codemap = null;
                for (int t = 0; t < cmaps.Count; t++)
                {
                    if (cmaps[t].FindValueByKey(out codemap, val))
                    {
                        if (codemap == null) break;
                        retList.Add(codemap);
                        break;
                    }
                }
                if (codemap == null && unicode[i] != 0)
                {
                    codemap = new CharObjectT(unicode[i], new ushort[1] { unicode[i] }, false);
                    retList.Add(codemap);
                }
            }
            return retList;
        }

        /// <summary>
        /// Walks bytes, choosing one- or two-byte codes per table: without isCID, or when the byte
        /// lies outside a table's code range, the code is read big-endian from two bytes. isCID
        /// looks codes up as keys, otherwise as values.
        /// </summary>
        internal List<CharObjectT> ParseUnicodefromCID(byte[] bytes, bool isCID)
        {
            List<CharObjectT> retList = new List<CharObjectT>();
            for (int i = 0; i < bytes.Length; i++)
            {
                ushort val = bytes[i];
                bool isTwo = false;
                for (int t = 0; t < cmaps.Count; t++)
                {
                    CharObjectT codemap = null;
                    // val is not reset between tables, so once widened the two-byte value is what
                    // later tables test against their code range.
                    if (!isCID || isCID && !cmaps[t].IsInCodeRange(val))
                    {
                        val = GetUshort(bytes, i);
                        isTwo = true;
                    }
                    else
                    {
                        isTwo = false;
                    }
                    if (isCID)
                    {
                        if (!cmaps[t].FindValueByKey(out codemap, val)) continue;

                        if (codemap == null) break;
                        retList.Add(codemap);
                        break;
                    }
                    else
                    {
                        if (cmaps[t].FindKeyByValue(out codemap, val))
                        {
                            if (codemap == null) break;
                            retList.Add(codemap);
                            break;
                        }
                    }
                }
                // The width chosen for the last table examined decides whether the second byte is
                // skipped.
                if (isTwo) i++;
            }
            return retList;
        }

        /// <summary>
        /// Reads two-byte big-endian codes; a zero code is skipped unless the input is at most two
        /// bytes. A code found in a table adds its object if non-null, and a code found nowhere
        /// becomes a space flagged true.
        /// </summary>
        internal List<CharObjectT> ParseIdentityObject(byte[] bytes)
        {
            List<CharObjectT> retList = new List<CharObjectT>();
            for (int i = 0; i < bytes.Length; i += 2)
            {
                // An odd trailing byte is read alone by GetUshort, so {0x00, 0x41, 0x42} yields
                // codes 0x0041 and 0x42.
                ushort val = GetUshort(bytes, i);
                if (val != 0x00 || bytes.Length <= 2)
                {
                    CharObjectT defaultUnicodeCharacter = null;
                    bool wasInVariousCmaps = false;
                    for (int t = 0; t < cmaps.Count; t++)
                    {
                        if (cmaps[t].FindValueByKey(out defaultUnicodeCharacter, val))
                        {
                            if (defaultUnicodeCharacter != null) retList.Add(defaultUnicodeCharacter);
                            wasInVariousCmaps = true;
                            break;
                        }
                    }
                    if (!wasInVariousCmaps)
                    {
                        defaultUnicodeCharacter = new CharObjectT(32, new ushort[1] { 32 }, true);
                        retList.Add(defaultUnicodeCharacter);
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Builds objects from glyph-name decoding; returns null when ToString meets an unknown
        /// name in break mode.
        /// </summary>
        internal List<CharObjectT> ParseDifference(byte[] bytes)
        {
            List<CharObjectT> retList = new List<CharObjectT>();
            string unicode = ToString(bytes, true);
            if (unicode != null)
            {
                for (int i = 0; i < unicode.Length; i++)
                {
                    // Each char is paired with the byte at its index, clamped to the last byte
                    // when decoding produced more chars than bytes.
                    retList.Add(new CharObjectT(bytes[Math.Min(i, bytes.Length - 1)], new ushort[1] { unicode[i] }, false));
                }
                return retList;
            }
            return null;
        }


        /// <summary>
        /// Big-endian read: {0x12, 0x34} is reversed to {0x34, 0x12}, which BitConverter on a
        /// little-endian host reads as 0x1234. A lone last byte returns its own value, and an index
        /// past the end returns 0.
        /// </summary>
        internal ushort GetUshort(byte[] bytes, int index)
        {
            if (index + 1 < bytes.Length)
            {
                byte[] twobyte = new byte[] { bytes[index + 1], bytes[index] };
                return BitConverter.ToUInt16(twobyte, 0);
            }
            else if (index + 1 == bytes.Length)
            {
                return bytes[index];
            }
            else return 0;
        }

        /// <summary>
        /// Identity fonts split bytes into two-byte ids; otherwise a CID table is needed, and
        /// without one the result is null.
        /// </summary>
        internal IEnumerable<CharObjectF> GetCharObjects(byte[] bytes)
        {
            if (IsIdentity)
            {
                return ParseIdentityCharObjects(bytes);
            }

            ToUnicode CIDcmap = GetCIDCMap();
            if (CIDcmap != null)
            {
                List<CharObjectF> charids = new List<CharObjectF>();
                for (int i = 0; i < bytes.Length; i++)
                {
                    ushort val = bytes[i];
                    bool isTwo = false;
                    // Both branches below break, so this body runs once per code; the code width
                    // follows the CID table's code range.
                    for (int t = 0; t < cmaps.Count; t++)
                    {
                        if (!CIDcmap.IsInCodeRange(val))
                        {
                            val = GetUshort(bytes, i);
                            isTwo = true;
                        }
                        else
                        {
                            isTwo = false;
                        }

                        ushort gindex = 0;
                        // A found code records its glyph index and id; a missing one still adds an
                        // empty object, so the output keeps one entry per code.
                        if (CIDcmap.CIDCMap.TryGetValue(val, out gindex))
                        {
                            CharObjectF charid = new CharObjectF();
                            charid.GlyphIndexFromCmap = true;
                            charid.GlyphIndex = gindex;
                            charid.CharId = new CharIndex(val);
                            charids.Add(charid);
                            break;
                        }
                        else
                        {
                            CharObjectF charid = new CharObjectF();
                            charids.Add(charid);
                            break;
                        }
                    }
                    if (isTwo) i++;
                }
                return charids.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Without tables, or for identity fonts, the text comes from ToString on the id bytes;
        /// otherwise the first non-CID table mapping the id appends its chars to UnicodeString. If
        /// no table maps it, UnicodeString is left unchanged.
        /// </summary>
        public void ToUnicode(CharObjectF charobject)
        {
            if (cmaps == null)
            {
                charobject.UnicodeString = ToString(charobject.CharId.Bytes);
            }
            else if (IsIdentity)
            {
                string unicode = ToString(charobject.CharId.Bytes);
                charobject.UnicodeString = unicode;
            }
            else
                foreach (ToUnicode cmap in cmaps)
                {
					if (cmap.CIDCMap.Count == 0)
					{
						ushort[] unicodes = null;
						if (cmap.toUnicode.TryGetValue(charobject.CharId.ID, out unicodes))
						{
							foreach (ushort charid in unicodes)
							{
								charobject.UnicodeString += (char)charid;
							}
							break;
						}
					}
                }
        }

        /// <summary>
        /// Cuts the bytes into two-byte ids; an odd trailing byte b becomes {0x00, b}.
        /// </summary>
        IEnumerable<CharObjectF> ParseIdentityCharObjects(byte[] Boundingbytes)
        {
            List<CharObjectF> charids = new List<CharObjectF>();
            for (int i = 0; i < Boundingbytes.Length; i += 2)
            {
                byte[] newbytes = new byte[2];
                if (i + 1 >= Boundingbytes.Length)
                {
                    newbytes[0] = 0x00;
                    newbytes[1] = Boundingbytes[i];
                }
                else
                {
                    newbytes[0] = Boundingbytes[i];
                    newbytes[1] = Boundingbytes[i + 1];
                }
                CharObjectF charid = new CharObjectF();
                charid.CharId = new CharIndex(newbytes);
                charids.Add(charid);
            }
            return charids.ToArray();
        }

        /// <summary>
        /// Folds code points in the listed mathematical alphanumeric blocks to plain letters and
        /// digits. Each start opens a run of 26 Latin, 24 Greek or 10 digit characters, e.g.
        /// 0x1D41C is 2 past 0x1D41A and becomes 'a' + 2 = 'c'. Anything else is returned
        /// unchanged.
        /// </summary>
        static int convertUnicode(int val)
        {
            foreach (int start in new int[] { 0x01D400, 0x01D434, 0x01D468, 0x01D49C, 0x01D4D0, 0x01D504, 0x01D538, 0x01D56C, 0x01D5A0, 0x01D5D4, 0x01D608, 0x01D63C, 0x01D670 })
            {
                if (val >= start && val - start < 26)
                {
                    return 'A' + (val - start);
                }
            }
            foreach (int start in new int[] { 0x01D41A, 0x01D44E, 0x01D482, 0x01D4B6, 0x01D4EA, 0x01D51E, 0x01D552, 0x01D586, 0x01D5BA, 0x01D5EE, 0x01D622, 0x01D656, 0x01D68A })
            {
                if (val >= start && val - start < 26)
                {
                    return 'a' + (val - start);
                }
            }
            foreach (int start in new int[] { 0x01D6A8, 0x01D6E2, 0x01D71C, 0x01D756, 0x01D790 })
            {
                if (val >= start && val - start < 24)
                {
                    return '\u0391' + (val - start);
                }
            }
            foreach (int start in new int[] { 0x01D6C2, 0x01D6FC, 0x01D736, 0x01D770, 0x01D7AA })
            {
                if (val >= start && val - start < 24)
                {
                    return '\u03B1' + (val - start);
                }
            }
            // NUMS
            foreach (int start in new int[] { 0x01D7CE, 0x01D7D8, 0x01D7E2, 0x01D7EC, 0x01D7F6 })
            {
                if (val >= start && val - start < 10)
                {
                    return '0' + (val - start);
                }
            }
            return val;
        }

        /// <summary>
        /// Writes a mapping for each code from beginVal to endVal. A five-digit hex target starting
        /// with "1" is parsed whole and folded by convertUnicode; otherwise every four hex digits
        /// form one UTF-16 unit, and a space before a group is skipped.
        /// </summary>
        private void Add(int beginVal, int endVal, string unicodeHex, ToUnicode cmap)
        {
            List<ushort> syms = new List<ushort>();
            if (unicodeHex.StartsWith("1") && unicodeHex.Length == 5)
            {
                int val = int.Parse(unicodeHex, System.Globalization.NumberStyles.HexNumber);
                syms.Add((ushort)convertUnicode(val));
            }
            else
                for (int i = 0; i < unicodeHex.Length; i += 4)
                {
                    if (unicodeHex[i] == ' ') i++;
                    ushort sym = ushort.Parse(unicodeHex.Substring(i, 4), System.Globalization.NumberStyles.HexNumber);
                    // With a base font whose name contains "Symbol", U+F0B7 is stored as U+2022.
                    if (sym == 0xF0B7 && IsSymbol) sym = 0x2022;
                    syms.Add(sym);
                }
            if (syms.Count > 0)
            {
                for (int i = beginVal; i <= endVal; i++)
                {
                    if (i > 255 && encoding == null)
                        encoding = Encoding.BigEndianUnicode;
                    // A code is written only if absent or holding the single 0020 placeholder left
                    // by a code-space range, so the first real mapping read wins.
                    if (!cmap.toUnicode.ContainsKey(i) || (cmap.toUnicode[i].Length == 1 && cmap.toUnicode[i][0] == 0x0020))
                    {
                        if (cmap.toUnicode.ContainsKey(i))
                            cmap.toUnicode[i] = syms.ToArray();
                        else
                            cmap.toUnicode.Add(i, syms.ToArray());
                        // The last unit advances only when an entry is written, so <0001> <0003>
                        // <0041> gives 0041, 0042 and 0043, while a code skipped as already mapped
                        // does not use up a value.
                        syms[syms.Count - 1]++;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the byte decoder from an encoding name; names not listed and not containing the
        /// checked suffixes leave encoding unchanged.
        /// </summary>
        private void Readbaseencoding(string datapart)
        {
            switch (datapart)
            {
                case "/Identity-H":
                case "/Identity-V":
                // "#2D" is the PDF name escape for '-', so these match the spellings above.
                case "/Identity#2DH":
                case "/Identity#2DV":
                    encoding = Encoding.BigEndianUnicode;
                    IsIdentity = true;
                    break;
                case "/WinAnsiEncoding":
                    encoding = Encoding.Default;
                    break;
                case "/MacRomanEncoding":
                case "/MacExpertEncoding":
                    encoding = Encoding.Macintosh;
                    break;
                default:
                    if (datapart.Contains("-UCS2"))
                    {
                        encoding = Encoding.BigEndianUnicode;
                        break;
                    }
                    else if (datapart.Contains("-UTF8") || datapart.Contains("-UTF16"))
                    {
                        encoding = Encoding.UTF8;
                        break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Decodes without any font state: a FE FF mark means UTF-16BE; a leading zero byte drops
        /// every zero byte and remaps the rest before decoding with the default encoding.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            if (bytes.Length > 1 && bytes[0] == 0xFE && bytes[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length).Trim(new char[1] { '\0' });
            }
            if (bytes.Length > 0 && bytes[0] == 0x00)
            {
                int difference = 29;
                List<byte> newsyms = new List<byte>();
                foreach (byte b in bytes)
                {
                    if (b != 0)
                    {
                        byte newbyte = b;
                        if (!PdfEncodingMap.CharMap.TryGetValue(b, out newbyte))
                            newbyte = (byte)(b + difference);
                        newsyms.Add(newbyte);
                    }
                }
                bytes = newsyms.ToArray();
                return Encoding.Default.GetString(bytes, 0, bytes.Length).
                    Trim(new char[1] { '\0' });
            }
            return Encoding.Default.GetString(bytes, 0, bytes.Length).Trim(new char[1] { '\0' });
        }

        /// <summary>
        /// Throws if names is null, as after Clear.
        /// </summary>
        internal string GetName(byte b)
        {
            return names[b];
        }

        /// <summary>
        /// Only drops the name and dictionary tables; encoding, cmaps and mapList are kept.
        /// </summary>
        public void Clear()
        {
            names = null;
            dictionary = null;
        }
    }
}

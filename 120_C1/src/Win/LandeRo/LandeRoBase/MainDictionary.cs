/*
 * Answers whether a word is in a large sorted word file by sampling the file into a 512-slot
 * in-memory index and then narrowing byte ranges of the file. ReadFirstEntry calls OpenForRead,
 * and when the result is First, LoadIndex reads the header and fills each slot with the word found
 * at evenly spaced offsets past the 132-byte header. ContainsWord finds the slot whose range
 * should hold the word, halves that range with repeated BisectStep calls, and finishes with a
 * linear ScanRange. FindWordStart and FindPreviousWord turn an arbitrary byte offset into a word
 * boundary, because computed offsets usually land mid-word. ContainsWord relies on ReadFirstEntry
 * having filled the index first.
 */
using System;

namespace C1.Win.LandeRo.LandeRoBase
{
	internal class MainDictionary : C1.Win.LandeRo.LandeRoBase.DataFile
	{
		/// <summary>
		/// Word data starts after this many bytes; the methods below use the literal 132L rather
		/// than this constant, so both must change together.
		/// </summary>
		private const int HeaderSize = 132;

		/// <summary>
		/// ReadWord and ScanRange use the literal 50 for this limit.
		/// </summary>
		private const int MaxWordLength = 50;

		private const int BufferSize = 1024;

		/// <summary>
		/// Number of index slots; the literal 511 used below is the last slot.
		/// </summary>
		private const int IndexSize = 512;

		/// <summary>
		/// Each slot holds a sampled word with the start and end byte offsets of the range it
		/// covers.
		/// </summary>
		private C1.Win.LandeRo.LandeRoBase.DictionaryIndex index;

		/// <summary>
		/// Set by LoadIndex; it closes the last slot's range and is the position returned when no
		/// later word exists.
		/// </summary>
		private long fileLength;

		/// <summary>
		/// Read from header offset 128 as a 16-bit value.
		/// </summary>
		internal short version;

		internal bool hasExtendedChars;

		internal LanguageEnum language;

		/// <summary>
		/// The index is only allocated here; it stays empty until ReadFirstEntry succeeds.
		/// </summary>
		public MainDictionary(string path)
			: base(path)
		{
			this.index = new C1.Win.LandeRo.LandeRoBase.DictionaryIndex(C1.Win.LandeRo.LandeRoBase.MainDictionary.IndexSize);
		}

		public C1.Win.LandeRo.LandeRoBase.SpellBaseKind ReadFirstEntry()
		{
			C1.Win.LandeRo.LandeRoBase.SpellBaseKind kind = base.OpenForRead(true);
			if (kind == C1.Win.LandeRo.LandeRoBase.SpellBaseKind.First)
			{
				this.LoadIndex();
			}
			return kind;
		}

		public bool ContainsWord(string word)
		{
			// The sentinel word used as the upper bound past the last slot is never reported as
			// found.
			word = C1.Win.LandeRo.LandeRoBase.FileNameFormatter.NormalizeWord(word);
			if (C1.Win.LandeRo.LandeRoBase.IgnoreCaseComparer.CompareIgnoreCase("ZZZZZ", word) == 0)
			{
				return false;
			}
			int slot;
			bool result;
			// A true result means the word equals a slot's sampled word; otherwise slot is the
			// range that should contain it.
			if (this.FindInIndex(word, out slot))
			{
				result = true;
			}
			else
			{
				long start = this.index.GetStart(slot);
				string first = this.index.GetWord(slot);
				long end = this.index.GetEnd(slot);
				// The upper-bound word is the next slot's sample, or the sentinel for slot 511.
				string last = (slot < 511) ? this.index.GetWord(slot + 1) : "Zzzzz";
				long nextStart;
				long nextEnd;
				string nextFirst;
				string nextLast;
				long found;
				// Each step halves the byte range; found above -1 is an exact hit, and a false
				// return means the range can no longer be split.
				while (this.BisectStep(word, start, end, first, last, out nextStart, out nextEnd, out nextFirst, out nextLast, out found))
				{
					if (found > -1L)
					{
						return true;
					}
					start = nextStart;
					end = nextEnd;
					first = nextFirst;
					last = nextLast;
					if (start > end)
					{
						break;
					}
				}
				// Whatever range is left is checked entry by entry.
				if (start <= end && this.ScanRange(word, start, first, end, last))
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Same bisection as ContainsWord but returns the byte offset of the word or -1. BisectStep
		/// calls it to re-find a range start, so the two methods can recurse into each other.
		/// </summary>
		private long FindWordPosition(string word)
		{
			int slot;
			long result;
			if (this.FindInIndex(word, out slot))
			{
				result = this.index.GetStart(slot);
			}
			else
			{
				long start = this.index.GetStart(slot);
				string first = this.index.GetWord(slot);
				long end = this.index.GetEnd(slot);
				string last = (slot < 511) ? this.index.GetWord(slot + 1) : "Zzzzz";
				long nextStart;
				long nextEnd;
				string nextFirst;
				string nextLast;
				long found;
				while (this.BisectStep(word, start, end, first, last, out nextStart, out nextEnd, out nextFirst, out nextLast, out found))
				{
					if (found > -1L)
					{
						return found;
					}
					start = nextStart;
					end = nextEnd;
					first = nextFirst;
					last = nextLast;
				}
				result = -1L;
			}
			return result;
		}

		private void LoadIndex()
		{
			byte[] array = new byte[1];
			long count = 0L;
			array = base.ReadBytesRange(126L, 1L, out count);
			// The flag is set only when header byte 126 equals 32.
			this.hasExtendedChars = (array[0] == 32);
			array = base.ReadBytesRange(127L, 1L, out count);
			// Header byte 127 selects the language; values 0 to 8 map to a language and any other
			// value gives LangUnknown.
			switch (array[0])
			{
			case 0:
				this.language = LanguageEnum.LangEnglish;
				break;
			case 1:
				this.language = LanguageEnum.LangSpanish;
				break;
			case 2:
				this.language = LanguageEnum.LangGerman;
				break;
			case 3:
				this.language = LanguageEnum.LangFrench;
				break;
			case 4:
				this.language = LanguageEnum.LangItalian;
				break;
			case 5:
				this.language = LanguageEnum.LangDutch;
				break;
			case 6:
				this.language = LanguageEnum.LangSwedish;
				break;
			case 7:
				this.language = LanguageEnum.LangNorway;
				break;
			case 8:
				this.language = LanguageEnum.LangIceland;
				break;
			default:
				this.language = LanguageEnum.LangUnknown;
				break;
			}
			this.version = base.ReadInt16At(128L);
			this.fileLength = this.GetTextLength();
			this.SeekText(132L);
			// Example: a text length of 51332 gives (51332 - 132) / 512 = 100, so slot 3 samples
			// offset 3 * 100 + 132 = 432.
			long step = (this.fileLength - 132L) / 512L;
			for (int slot = 0; slot < C1.Win.LandeRo.LandeRoBase.MainDictionary.IndexSize; slot++)
			{
				long position = (long)slot * step + 132L;
				string word;
				// The sample point is moved forward to the next word start, so a slot's word is
				// the first full entry at or after its sample offset.
				position = this.FindWordStart(position, true, out word);
				if (position >= 0L)
				{
					this.index.SetEntry(slot, word, position, 0L);
					if (slot > 0)
					{
						// Each slot's start also closes the previous slot's range, so adjacent
						// slots cover the text without gaps.
						this.index.SetEnd(slot - 1, position);
					}
				}
			}
			this.index.SetEnd(C1.Win.LandeRo.LandeRoBase.MainDictionary.IndexSize - 1, this.fileLength);
		}

		/// <summary>
		/// Returns the offset of the first word at or after position, reading at most 1024 bytes.
		/// Offset 132, or a byte that decodes as uppercase, is taken as a word start at once.
		/// Otherwise it scans for a zero byte; with fullEntry that zero must be followed by an
		/// uppercase byte or a digit. Example: bytes "ing", zero, "Apple" put the zero at offset 3,
		/// so the result is position + 4. If no boundary lies within the bytes read, it returns
		/// fileLength and the word "Zzzzz".
		/// </summary>
		private long FindWordStart(long position, bool fullEntry, out string word)
		{
			long result;
			if (position < 132L)
			{
				word = null;
				result = -1L;
			}
			else
			{
				int offset = 0;
				byte[] buffer = new byte[C1.Win.LandeRo.LandeRoBase.MainDictionary.BufferSize];
				long count = 0L;
				buffer = base.ReadBytesRange(position, C1.Win.LandeRo.LandeRoBase.MainDictionary.BufferSize, out count);
				if (position > 132L && !this.IsUpperByte(buffer[0]))
				{
					for (offset = 0; (long)offset < count; offset++)
					{
						if (fullEntry)
						{
							if (buffer[offset] != 0 || (long)offset + 1L >= count)
							{
								continue;
							}
							// A zero byte that is the last byte read is passed, so offset + 1 is
							// always within the bytes read.
							if (this.IsUpperByte(buffer[offset + 1]))
							{
								break;
							}
							if (char.IsNumber((char)buffer[offset + 1]))
							{
								break;
							}
						}
						else if (buffer[offset] == 0)
						{
							break;
						}
					}
					// Steps past the zero byte to the first byte of the next word.
					offset++;
				}
				if ((long)offset >= count)
				{
					word = "Zzzzz";
					result = this.fileLength;
				}
				else
				{
					long start = position + (long)offset;
					word = this.ReadWord(buffer, offset);
					result = start;
				}
			}
			return result;
		}

		/// <summary>
		/// Decodes one byte with the system default code page, so which bytes count as uppercase
		/// depends on that code page.
		/// </summary>
		private bool IsUpperByte(byte value)
		{
			System.Text.Encoding @default = System.Text.Encoding.Default;
			byte[] array = new byte[1];
			array[0] = value;
			string @string = @default.GetString(array, 0, 1);
			return @string.Length != 0 && char.IsUpper(@string[0]);
		}

		/// <summary>
		/// Reads from up to 512 bytes before position and walks backward from position - 1 to the
		/// nearest byte that decodes as uppercase or a digit right after a zero byte. Returns -1
		/// and a null word when none is found in that window.
		/// </summary>
		private long FindPreviousWord(long position, out string word)
		{
			byte[] buffer = new byte[C1.Win.LandeRo.LandeRoBase.MainDictionary.BufferSize];
			int back = C1.Win.LandeRo.LandeRoBase.MainDictionary.IndexSize;
			long start = position - (long)back;
			if (start < 132L)
			{
				start = 132L;
			}
			long count = 0L;
			buffer = base.ReadBytesRange(start, C1.Win.LandeRo.LandeRoBase.MainDictionary.BufferSize, out count);
			long distance = position - start;
			long offset;
			for (offset = distance - 1L; offset >= 0L; offset -= 1L)
			{
				if (this.IsUpperByte(buffer[offset]) || (char.IsNumber((char)buffer[offset]) && offset > 0L && buffer[offset - 1L] == 0))
				{
					break;
				}
			}
			long result;
			if (offset < 0L)
			{
				word = null;
				result = -1L;
			}
			else
			{
				word = this.ReadWord(buffer, offset);
				result = start + offset;
			}
			return result;
		}

		/// <summary>
		/// Splits the range at its byte midpoint, for example start 1000 and end 1100 give 1050,
		/// and resynchronises to a word there. It returns false without narrowing when the midpoint
		/// equals an end, when no earlier word can be found, or when the midpoint word equals
		/// first, since the range could not shrink. Otherwise the word decides which half becomes
		/// the new range, and an equal word sets found to its offset.
		/// </summary>
		private bool BisectStep(string word, long start, long end, string first, string last, out long newStart, out long newEnd, out string newFirst, out string newLast, out long found)
		{
			long middle = (start + end) / 2L;
			bool result;
			if (middle == start || middle == end)
			{
				newStart = start;
				newEnd = end;
				newFirst = first;
				newLast = last;
				found = -1L;
				result = false;
			}
			else
			{
				string middleWord;
				long middlePosition = this.FindWordStart(middle, true, out middleWord);
				// Landing on the upper-bound word would keep the upper half from shrinking, so the
				// previous word is used instead.
				if (C1.Win.LandeRo.LandeRoBase.IgnoreCaseComparer.CompareIgnoreCase(last, middleWord) == 0)
				{
					middlePosition = this.FindPreviousWord(middle, out middleWord);
					if (middleWord == null)
					{
						newStart = start;
						newEnd = end;
						newFirst = first;
						newLast = last;
						found = -1L;
						result = false;
						return result;
					}
					// When the previous word lies before the range, start is re-found from the
					// first word's position.
					if (middlePosition < start)
					{
						start = this.FindWordPosition(first);
					}
				}
				if (C1.Win.LandeRo.LandeRoBase.IgnoreCaseComparer.CompareIgnoreCase(first, middleWord) != 0)
				{
					int comparison = C1.Win.LandeRo.LandeRoBase.IgnoreCaseComparer.CompareIgnoreCase(word, middleWord);
					if (comparison == 0)
					{
						newStart = start;
						newFirst = first;
						newEnd = middlePosition;
						newLast = middleWord;
						found = middlePosition;
						result = true;
					}
					else
					{
						if (comparison < 0)
						{
							newStart = start;
							newFirst = first;
							newEnd = middlePosition;
							newLast = middleWord;
						}
						else
						{
							newStart = middlePosition;
							newFirst = middleWord;
							newEnd = end;
							newLast = last;
						}
						found = -1L;
						result = true;
					}
				}
				else
				{
					newStart = start;
					newEnd = end;
					newFirst = first;
					newLast = last;
					found = -1L;
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Walks every entry between start and end in file order, starting from first. It returns
		/// true on a match and false once the word sorts before an entry or the end is reached.
		/// </summary>
		private bool ScanRange(string word, long start, string first, long end, string last)
		{
			bool result;
			if (C1.Win.LandeRo.LandeRoBase.IgnoreCaseComparer.CompareIgnoreCase(word, first) == 0 || C1.Win.LandeRo.LandeRoBase.IgnoreCaseComparer.CompareIgnoreCase(word, last) == 0)
			{
				result = true;
			}
			else
			{
				string previous = first;
				string current;
				long position = this.FindWordStart(start + 1L, false, out current);
				while (position < end)
				{
					if (current.Length > 0)
					{
						// An entry may store only its differing tail: a first character with code
						// 98 gives prefixLength 3, so the entry becomes the first three characters
						// of the previous word plus the rest of the entry.
						int prefixLength = current[0] - 95;
						if (!char.IsNumber(current[0]) && prefixLength >= 0 && prefixLength <= 50)
						{
							current = previous.Substring(0, prefixLength) + current.Substring(1);
						}
						int comparison = C1.Win.LandeRo.LandeRoBase.IgnoreCaseComparer.CompareIgnoreCase(word, current);
						if (comparison == 0)
						{
							result = true;
							return result;
						}
						// An entry containing an apostrophe or hyphen never ends the scan early.
						if (comparison < 0 && current.IndexOf('\'') == -1 && current.IndexOf('-') == -1)
						{
							result = false;
							return result;
						}
						previous = current;
					}
					position = this.FindWordStart(position + 1L, false, out current);
				}
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Reads up to 50 bytes, stopping at a zero byte or the end of the buffer, and decodes them
		/// with the default code page.
		/// </summary>
		private string ReadWord(byte[] buffer, long offset)
		{
			int length = 0;
			for (length = 0; length < 50 && offset + (long)length < buffer.Length && buffer[offset + (long)length] != 0; length++)
			{
			}
			return System.Text.Encoding.Default.GetString(buffer, (int)offset, length);
		}

		private bool FindInIndex(string word, out int slot)
		{
			return this.index.Find(word, out slot);
		}
	}
}

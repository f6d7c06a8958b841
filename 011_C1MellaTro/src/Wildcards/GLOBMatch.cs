namespace C1.MellaTro.Wildcards
{
  //------------------------------------------------------

  /// <summary>
  /// Characters and character categories accepted by one glob element.
  /// </summary>
  internal class CharSet {
    public delegate bool CharTest(char[] values, char value);

    // members
    public readonly char [] Chars;
    public readonly CharCategory Category;
    public readonly CharTest Test;

    // initialization
    public CharSet(char[] chars, CharCategory category) {
      Chars = chars;
      Category = category;

      // One char is compared directly, up to 8 by a linear scan, and more by binary search, which
      // needs Chars sorted ascending.
      if(chars.Length == 1) {
        Test = OneChar;
      }
      else if(chars.Length <= INT_SEARCH_LIMIT) {
        Test = Ints;
      }
      else {
        Test = BinaryHalf;
      }
    }

    private const int INT_SEARCH_LIMIT = 8;

    // a single character is compared directly
    private bool OneChar(char[] values, char val) { return values[0] == val; }

    // search value in sorted array of characters
    private bool BinaryHalf(char[] values, char val) {
      int first = 0;
      int last = values.Length - 1;
      int half;
      
      while(first <= last) {
        // The midpoint is first plus half the distance, which keeps first + last from overflowing.
        half = ((last-first) >> 1) + first;
        int diff = values[half] - val;
        if(diff == 0) {
          return true;
        }
        else {
          if(diff < 0) {
            first = half+1;
          }
          else {          
            last = half-1;
          }
        }
      }
      return false;
    }

    // search value in array of chars
    private bool Ints(char[] values, char val) {
      for(int i = 0; i < values.Length; ++i) {
        if(values [i] == val) {
          return true;
        }
      }
      return false;
    }
  }

  //------------------------------------------------------
  // characters

  /// <summary>
  /// A character of the searched string with its category.
  /// </summary>
  internal class CharInfo {
    public char Value;
    public CharCategory Category;

    public CharInfo(char character, CharCategory category) {
      Value = character;
      Category = category;
    }
  }

  //------------------------------------------------------
  // globs

  /// <summary>
  /// Utilities to match character based on glob settings.
  /// </summary>
  internal static class CharUtil {
    /// <summary>
    /// A single NUL char, not an empty array, so OneChar can read index 0.
    /// </summary>
    public static readonly char [] EmptyChars = new char[1]{'\0'};
    public const char NullChar = '\0';

    public static CharCategory GetCategory(char ch) {
      // Category 0 (uppercase letter) maps to the Lu flag; other categories n map to bit 1 << n,
      // for example 3 gives 8.
      int cc = (int)char.GetUnicodeCategory(ch);
      if(cc != 0) 
        return (CharCategory)(1 << cc);
      else
        return CharCategory.Lu;
    }
  }

  //------------------------------------------------------

  /// <summary>
  /// Counts how often a character set repeats, between a minimum
  /// and a maximum count.
  /// </summary>
  internal class RepeatCounter {
    // members
    public readonly int MaxCount;
    public readonly int MinCount;
    public readonly CharSet Matcher;
    private int _matchCount;
    private bool _limitValidated;
    private int _firstMatchIndex = -1;

    // initialization
    public RepeatCounter(CharSet set, int count, int limit) {
      Matcher = set;

      MinCount = count;
      MaxCount = limit;

      if(MinCount < 0)
        MinCount = 0;
      // A limit of -1 means no maximum; any other negative limit makes the count exact, MaxCount
      // equal to MinCount.
      if(MaxCount < 0) {
        if(MaxCount == -1)
          MaxCount = int.MaxValue;
        else
          MaxCount = MinCount;
      }
    }

    // we can return: 
    // SeekNextChar if the char is in set but the minimum count is not reached yet
    // MatchAndContinue if match is fine and we can continue with the next char
    // MatchAndEnd if the minimum is reached and the next element is to be tried
    // MatchFalse if the char is not in set or the maximum count is exceeded
    public MatchResult Match(CharInfo ch, int currIndex) {

      // Remembers where this element started matching, so MatchedLength can give the resume index
      // for backtracking.
      if(_firstMatchIndex == -1)
        _firstMatchIndex = currIndex;

      MatchResult ret;

      // too early
      if(_matchCount < MinCount) {
        ret = MatchResult.MatchAndContinue;
      }
      else if(_matchCount >= MaxCount) {
        ret = MatchResult.MatchFalse;
      }

      // may be first check
      else if(!_limitValidated) {
        // we already know it is above count 
        ret = MatchResult.MatchAndEnd;
        _limitValidated = true;
      } 
      else {
        ret = MatchResult.MatchAndContinue;
      }

      // check if match current value
      if(ret == MatchResult.MatchAndContinue) {
        // A char matches when its category flag overlaps the set's categories or it is one of the
        // set's chars.
        if((Matcher.Category & ch.Category)!=0 || Matcher.Test(Matcher.Chars, ch.Value)) {
          ++_matchCount;
          if(_matchCount < MinCount) {
            ret = MatchResult.SeekNextChar;
          }
        }
        else {
          ret = MatchResult.MatchFalse;
        }
      }      
      return ret;
    }

    public int MatchedLength() {
      // The string index after the last char this element consumed, for example start 2 with 3
      // matches gives 5.
      return _firstMatchIndex + _matchCount;
    }

    public void Reset() {
      _firstMatchIndex = -1;
      _matchCount = 0;
      _limitValidated = false;
    }
  }

  //------------------------------------------------------

  /// <summary>
  /// Algorithm of searching of string.
  /// </summary>
  internal static class OptionsSavedHandler {
    // search with cache
    public static bool IsMatch(string str, string wc) {
      GlobSet set;
      // Compiled sets are cached per pattern with no eviction; the dictionary is not locked, so
      // use is assumed single-threaded.
      if(!_Cache.TryGetValue(wc, out set)) {
        _Cache.Add(wc, set = new GlobSet(wc));
      }

      if(!set.HasLimits) {
        return IsMatchCompiled(str, set);
      }
      else {
        return IsMatchCompiled(str, set.Solid);
      }
    } 

    // search based on parameter
    // we have to return false if at least one sequence does not match
    public static bool IsMatchCompiled(string str, GlobSet set) {
      // we must clear all 
      set.Reset();

      // prepare search params
      int strLength = str.Length;
      int setLength = set.Count;

      int strIndex = 0;
      int seqIndex = 0;

      // to save allocations during char range checks, lets allocate all we need
      CharInfo [] strChars = new CharInfo[strLength];
      if(strLength == 0) {
        return seqIndex >= set.MinMatchCount || seqIndex == setLength;
      }

      //----------------------
      // outer
      while(true) {
        // CharInfo is built lazily and kept, so chars revisited during backtracking are not
        // reclassified.
        CharInfo currCh = strChars [strIndex];
        if(currCh == null) {
          char ch = str[strIndex]; 
          strChars[strIndex] = currCh = new CharInfo(ch, CharUtil.GetCategory(ch));
        }

        RepeatCounter search = set[seqIndex];
        switch(search.Match(currCh, strIndex)) {  

          // minimum reached, try the next sequence with the same char
          case MatchResult.MatchAndEnd: {
            ++seqIndex;
            if(seqIndex >= set.MatchCount) {
              return true;
            }
          } break;

          // char matched, go on with the next sequence and the next char
          case MatchResult.MatchAndContinue: {
            ++seqIndex;
            if(seqIndex >= set.MatchCount) {
              return true;
            }
            ++strIndex;
            if(strIndex == strLength) {
              if(seqIndex >= set.MinMatchCount) {
                return true;
              }
              return seqIndex == setLength;
            }
          } break;

          // we need to take a new char but we did not reach minimum
          case MatchResult.SeekNextChar: {
            ++strIndex;
            if(strIndex == strLength) {
              return false;
            }
          } break;

          // last match was bad, so we must step back to the previous sequence
          case MatchResult.MatchFalse: {
            if(seqIndex == 0) {
              // we can't go back because this is 1st seq;
              // so the match is absolutely false
              return false;
            }
            else {
              search.Reset();              
              // Backtracking resets this element and resumes the string where the previous element
              // stopped matching.
              strIndex = set[--seqIndex].MatchedLength();
              // additionally check that length is invalid
              if(strIndex == strLength) return false;
            }
          } break;
        }

        // filter x+ elements to x
        if(seqIndex == setLength) {
          // Running past the last element retries the last one, so a trailing repeat element can
          // eat the rest of the string.
          seqIndex--;
        }
      }
    }

    // direct search
    public static bool IsMatchSimple(string src, string patt) {
      int p_len = patt.Length;
      int s_len = src.Length;

      int p = 0; // pattern index
      int s = 0; // source index
      int lastChar = -1;

      bool match = false;
      while(p < p_len) {
        char ch = patt[p];
        if (ch == '*') {
          // A trailing '*' accepts any rest of the source.
          if(p+1 == p_len) { // last pattern char was * also, match is positive
            return true;
          }

          // continue search
          lastChar = p = p+1;
        }
        else {
          if(s >= s_len) { // src is end, match is negative
            return false;
          }

          match = (ch == '?' || ch == src[s]);
          // The last pattern char only matches when it meets the last source char, so 'ab' does
          // not match 'abc'.
          if(p+1 == p_len && s+1 < s_len) {
            match = false;
          }

          if(match) {
            ++p;
            ++s;
          } 
          else if (lastChar > -1) {
            // On a mismatch after '*', the pattern returns to just past the '*', and the source
            // restarts one char after where that attempt began.
            s = s+1-(p - lastChar);
            p = lastChar;
          }
          else {
            return false;
          }
        }
      }
      return match;
    }

    // cached sets
    private static System.Collections.Generic.Dictionary<string, GlobSet> _Cache = 
      new System.Collections.Generic.Dictionary<string, GlobSet>(32);
  }
}

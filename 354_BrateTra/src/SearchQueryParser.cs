/*
 * Splits a search string into plain terms, '+'-required terms, '-'-excluded terms and key:value
 * filters, and stores the highlight settings passed alongside. All parsing happens in the
 * constructor; the properties expose the resulting lists themselves, which callers can still
 * modify. Example: '+title:"big cat" -dog fish' gives RequiredFilters (title, big cat),
 * ExcludedTerms dog and AnyTerms fish.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using C1.Win.BrateTra;

internal class SearchQueryParser
{
    private List<string> _srchAll = new List<string>();
    private List<string> _srchWordsIncl = new List<string>();
    private List<string> _srchWordsExcl = new List<string>();
    private List<KeyValuePair<string, string>> _srchPropertiesIncl = new List<KeyValuePair<string, string>>();
    private List<KeyValuePair<string, string>> _srchPropertiesExcl = new List<KeyValuePair<string, string>>();
    private SearchHighlightMode _searchHighlightMode;
    private bool _highlightAllMatches;
    private bool _highlightWholeWords;

    internal SearchQueryParser(string searchString, SearchHighlightMode searchHighlightMode, bool highlightAllMatches, bool highlightWholeWords)
    {
        _searchHighlightMode = searchHighlightMode;
        _highlightAllMatches = highlightAllMatches;
        _highlightWholeWords = highlightWholeWords;
        // The pattern takes either a run of non-spaces ending in a quoted section, so 'title:"big
        // cat"' stays one token despite its space, or a run of non-spaces with at most one
        // surrounding space on each side, which Trim then removes.
        MatchCollection matches = Regex.Matches(searchString, "(\\S*?\"(.*?)\"|\\s?\\S+\\s?)");
        for (int index = 0; index < matches.Count; index++)
        {
            string str = matches[index].Value.Trim();
            if (str.StartsWith("+"))
            {
                str = str.Substring(1);
                SortStrings(str, _srchWordsIncl, _srchPropertiesIncl);
            }
            else if (str.StartsWith("-"))
            {
                str = str.Substring(1);
                SortStrings(str, _srchWordsExcl, _srchPropertiesExcl);
            }
            else
            {
                // Unprefixed key:value tokens go into the same list as '+' filters, so they are
                // required as well.
                SortStrings(str, _srchAll, _srchPropertiesIncl);
            }
        }
    }

    private void SortStrings(string s, List<string> arr, List<KeyValuePair<string, string>> arrProp)
    {
        int index = s.IndexOf(":");

        // A colon at the start or end does not make a filter: ':x' and 'x:' are kept whole as
        // terms.
        if (index != -1 && index != 0 && index != s.Length - 1)
        {
            KeyValuePair<string, string> keyValuePair;
            // A quoted value loses its quotes: 'name:"a b"' gives key "name" and value "a b".
            if (index < s.Length - 2 && s[index + 1] == '\"' && s.EndsWith("\""))
                keyValuePair = new KeyValuePair<string, string>(s.Substring(0, index), s.Substring(index + 2, s.Length - index - 3));
            else
                keyValuePair = new KeyValuePair<string, string>(s.Substring(0, index), s.Substring(index + 1));
            arrProp.Add(keyValuePair);
        }
        else
        {
            // Quotes around a whole term are removed, so '"big cat"' is stored as big cat.
            if (s.StartsWith("\"") && s.EndsWith("\"") && s.Length >= 2)
                s = s.Substring(1, s.Length - 2);
            arr.Add(s);
        }
    }

    internal List<string> AnyTerms
    {
        get { return _srchAll; }
    }

    internal List<string> RequiredTerms
    {
        get { return _srchWordsIncl; }
    }

    internal List<string> ExcludedTerms
    {
        get { return _srchWordsExcl; }
    }

    internal List<KeyValuePair<string, string>> RequiredFilters
    {
        get { return _srchPropertiesIncl; }
    }

    internal List<KeyValuePair<string, string>> ExcludedFilters
    {
        get { return _srchPropertiesExcl; }
    }

    internal SearchHighlightMode Mode
    {
        get { return _searchHighlightMode; }
    }

    internal bool HighlightAllMatches
    {
        get { return _highlightAllMatches; }
    }

    internal bool HighlightWholeWords
    {
        get { return _highlightWholeWords; }
    }
}

/*
 * Dictionary from word to word that adds no members of its own.
 */
using System.Collections.Generic;

namespace C1.WPF.SpellChecker
{
    public class WordDictionary : Dictionary<string, string>
    {
    }
}

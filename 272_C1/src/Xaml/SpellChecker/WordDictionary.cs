using System.Collections.Generic;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Represent a C1XamlSpellChecker internal dictionary. It stores 'bad word' -> 'corrected word' list.
    /// </summary>
    public class WordDictionary : Dictionary<string, string>
    {
    }
}

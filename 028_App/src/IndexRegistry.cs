/*
 * Holds one shared static map from string keys to ints, null until assigned.
 */
using System.Collections.Generic;

internal class IndexRegistry
{
    internal static Dictionary<string, int> IndexMap;
}

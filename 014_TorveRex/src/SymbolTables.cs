/*
 * Holds lookup fields: a static string-to-char map, instance string arrays and a string-to-byte
 * map.
 */
using System.Collections.Generic;

internal abstract partial class SymbolTables
{
	private static readonly Dictionary<string, char> Characters;

	public string[] Labels;

	public Dictionary<string, byte> ByteCodes;

	public string[] Words;
}

/*
 * Fills, once per process, a lookup table that maps fourteen standard font names to CidDefinitions
 * instances built by the class's factory methods.
 */
using System.Collections.Generic;


internal partial class CidDefinitions
{
  /// <summary>
  /// Uses the default string comparer, so lookups are case-sensitive: "courier" does not match
  /// "Courier".
  /// </summary>
  private static Dictionary<string, CidDefinitions> itemsByName;

  /// <summary>
  /// Runs before any static member is first accessed, so the table is full before anything reads
  /// it.
  /// </summary>
  static CidDefinitions()
  {
    CidDefinitions.itemsByName = new Dictionary<string, CidDefinitions>();
    // Add throws on a repeated key, so each name may appear only once.
    CidDefinitions.itemsByName.Add("Courier-Bold", CidDefinitions.b());
    CidDefinitions.itemsByName.Add("Courier-BoldOblique", CidDefinitions.c());
    CidDefinitions.itemsByName.Add("Courier-Oblique", CidDefinitions.d());
    CidDefinitions.itemsByName.Add("Courier", CidDefinitions.a());
    CidDefinitions.itemsByName.Add("Helvetica-Bold", CidDefinitions.h());
    CidDefinitions.itemsByName.Add("Helvetica-BoldOblique", CidDefinitions.i());
    CidDefinitions.itemsByName.Add("Helvetica-Oblique", CidDefinitions.j());
    CidDefinitions.itemsByName.Add("Helvetica", CidDefinitions.g());
    CidDefinitions.itemsByName.Add("Symbol", CidDefinitions.k());
    CidDefinitions.itemsByName.Add("Times-Bold", CidDefinitions.l());
    CidDefinitions.itemsByName.Add("Times-BoldItalic", CidDefinitions.m());
    CidDefinitions.itemsByName.Add("Times-Italic", CidDefinitions.n());
    CidDefinitions.itemsByName.Add("Times-Roman", CidDefinitions.o());
    CidDefinitions.itemsByName.Add("ZapfDingbats", CidDefinitions.p());
  }
}

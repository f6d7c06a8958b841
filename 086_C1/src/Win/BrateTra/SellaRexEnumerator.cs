namespace C1.Win.BrateTra {
 using System.Collections;
 /// <summary>
 /// Yields a fresh SellaRex wrapper for each native Style. Current before MoveNext, or past the
 /// end, throws from the ArrayList indexer.
 /// </summary>
 internal class SellaRexEnumerator : System.Collections.IEnumerator {
  private System.Collections.ArrayList styles;
  private int position;

  internal SellaRexEnumerator( System.Collections.ArrayList list ) {
   styles = list;
   position = -1;
 }

  object System.Collections.IEnumerator.Current
  {
   get
   {
    return new SellaRex( (C1.Win.BrateTra.Util.Styles.Style ) styles[ position ] );
   }
 }
  bool System.Collections.IEnumerator.MoveNext() {
   position++;
   return ( position < styles.Count );
 }
  void System.Collections.IEnumerator.Reset() {
   position = -1;
 }
 }
}

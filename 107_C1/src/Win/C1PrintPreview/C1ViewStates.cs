/*
 * Keeps a list of view states and can drop those whose page index is at or after a given page.
 */
using System.Collections;

namespace C1.Win.C1PrintPreview{
	public class C1ViewStates : ArrayList{
		public void RemoveFromPage(int startPageIndex){
			int i = 0;
			while(i < Count){
				if(this[i].PageIndex >= startPageIndex){
					// i is not advanced here, so the item shifted into this slot is also checked.
					this.Remove(this[i]);
				}else{
					i++;
				}
			}
		}
		public new C1ViewState this[int index]{
			get{
				return (C1ViewState)base[index];
			}
		}
	}
}

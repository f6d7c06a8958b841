/*
 * Holds a list of shape styles with typed indexing, and on disposal releases the clip regions of
 * its EffectShape items.
 */
namespace Ui.Util.VisualEffects {
	using System;
	using System.Collections;

	internal class EffectCollection : CollectionBase, IDisposable {
		public ShapeStyleBase this[int index] {
			get {
				return (ShapeStyleBase)List[index];
			}
			set {
				List[index] = value;
			}
		}

		public int AddEffect(ShapeStyleBase effect) {
			return List.Add(effect);
		}

		/// <summary>
		/// Only EffectShape items are released; the list itself keeps all its entries.
		/// </summary>
		public void Dispose() {
			for (int v = 0; v < Count; v++) {
				EffectShape w = this[v] as EffectShape;
				if (w != null) {
					w.ReleaseRegion();
				}
			}
		}
	}
}

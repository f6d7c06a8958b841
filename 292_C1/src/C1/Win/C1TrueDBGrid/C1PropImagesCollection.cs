/*
 * Holds a list of Image objects with index access and a copy method, plus a small string wrapper
 * that is ordered and compared by its text. Clone builds a new collection holding the same Image
 * references in the same order, so the images are shared, not duplicated.
 */
using System;
using System.Collections;
using System.Configuration.Assemblies;
using System.Drawing;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid {
	public class C1PropImagesCollection : System.Collections.CollectionBase {
		internal C1PropImagesCollection() {			
		}

		#region Collection methods
		/// <summary>
		/// There is no range check here, so an out-of-range index throws from the underlying
		/// ArrayList.
		/// </summary>
		internal Image this[int index] {
			get {
				return (Image)InnerList[index];
			}
			set {
				InnerList[index] = value;
			}
		}

        /// <summary>
        /// Adds Image to the collection.
        /// </summary>
		public int Add(Image m) {
			return InnerList.Add(m);
		}

		internal int IndexOfImage(Image m) {
			return InnerList.IndexOf(m);
		}
		#endregion	
		
#region ICloneable
		internal C1PropImagesCollection Clone() {
			C1PropImagesCollection c = new C1PropImagesCollection();
			foreach(Image m in InnerList) {
				c.Add(m);
			}
			return c;
		}
#endregion ICloneable
	}
    
    /// <summary>
    /// Capsulated string value.
    /// </summary>
    internal class C1StringVal : IComparable {
        public override int GetHashCode() {
            return base.GetHashCode ();
        }

        #region C1StringVal
        private string vl = string.Empty;
        internal C1StringVal(string val) {
            vl = val;
        }
        public string Value {
            get { return vl; }
            set { vl = value; }
        }
        #endregion C1StringVal

        #region IComparable
        /// <summary>
        /// Casts the argument directly, so comparing with anything other than a C1StringVal throws
        /// InvalidCastException.
        /// </summary>
        int IComparable.CompareTo(object value) {
            return Value.CompareTo(((C1StringVal)value).Value);
        }

        /// <summary>
        /// Returns true for another C1StringVal with equal text; null and other types give false.
        /// </summary>
        public override bool Equals(object o) {
            C1StringVal v = o as C1StringVal;
            if(v == null)
                return false;
            if(Value == v.Value)
                return true;
            else
                return false;
        }
        #endregion
    }
}

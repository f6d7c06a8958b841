/*
 * Holds one structure element's content item links and finds them by marked-content id. Each
 * search is a linear scan that returns the first match or null; links of other kinds are skipped.
 */
using System.Collections.Generic;

using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Structure
{
    /// <summary>
    /// See PDF spec 14.7.4.
    /// </summary>
    internal class ContentItemLinkCollection : OwnedCollection<ContentItemLink>
    {
        internal ContentItemLinkCollection(StructElement owner)
        {
            base.Owner = owner;
        }

        #region internal
        /// <summary>
        /// Matches only bare-id links; reference and object links with the same id are ignored.
        /// </summary>
        internal McidContentItemLink FindMcidItem(int mcid)
        {
            foreach (var item in this)
            {
                var it2 = item as McidContentItemLink;
                if (it2 != null)
                {
                    if (it2.MCID == mcid)
                    {
                        return it2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A reference link matches when its MCID equals mcid and at least one of its form XObject,
        /// page or stream owner has StructParent or StructParents equal to structParent. Example: a
        /// link with MCID 4 whose page has StructParents 7 is returned for (7, 4) but not for (7,
        /// 5) or (6, 4).
        /// </summary>
        internal McrContentItemLink FindMcrItem(int structParent, int mcid)
        {
            bool checkContentItem(IContentItem ci)
            {
                if (ci == null)
                {
                    return false;
                }

                // Both properties are nullable; an unset one never matches.
                if (ci.StructParent != null)
                {
                    if (ci.StructParent == structParent)
                    {
                        return true;
                    }
                }

                if (ci.StructParents != null)
                {
                    if (ci.StructParents == structParent)
                    {
                        return true;
                    }
                }

                return false;
            }

            foreach (var item in this)
            {
                var it2 = item as McrContentItemLink;
                if (it2 != null)
                {
                    if (checkContentItem(it2.FormXObject) ||
                        checkContentItem(it2.Page) ||
                        checkContentItem(it2.ContentStreamOwner as IContentItem))
                    {
                        if (it2.MCID == mcid)
                        {
                            return it2;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Static and list-based so it can scan a plain list before the links join a collection, as
        /// StructElement.Read does. An object link matches when its object's StructParent or
        /// StructParents equals mcid.
        /// </summary>
        internal static ObjrContentItemLink FindObjrWithMCID(IList<ContentItemLink> items, int mcid)
        {
            foreach (var item in items)
            {
                var it2 = item as ObjrContentItemLink;
                if (it2 != null &&
                    it2.Obj != null &&
                    (it2.Obj.StructParent == mcid || it2.Obj.StructParents == mcid))
                {
                    return it2;
                }
            }
            return null;
        }
        #endregion

        #region public
        public new StructElement Owner
        {
            get
            {
                return (StructElement)base.Owner;
            }
        }
        #endregion

    }
}

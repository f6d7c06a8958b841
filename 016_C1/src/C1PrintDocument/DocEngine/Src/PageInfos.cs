/*
 * Stack collections for document paging: Figures and GraphPaths give serialization one fixed tag
 * per collection and decode any tag to a single element type, while PageInfos creates PageInfo
 * records one by one, numbering each page from the one at Top.
 */
namespace C1.C1PrintDocument.DocEngine.Src {
    using System.Drawing.Printing;
    using C1.Util;
    using System.ComponentModel;
    using C1.Util.Xml.Serialization;

    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Advanced)]
    public sealed class Figures : C1.Util.C1Stack, IMemberTypeEncoder {
        /// <summary>
        /// Every element encodes as "fg" whatever its type, so the collection is meant to hold
        /// Figure objects only.
        /// </summary>
        public string TypeToString(object o) {
            return "fg";
        }
        /// <summary>
        /// The tag argument is ignored; any string decodes to Figure.
        /// </summary>
        public System.Type StringToType(string fg) {
            return typeof(Figure);
        }
    };

    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Advanced)]
    public sealed class GraphPaths : C1.Util.C1Stack, IMemberTypeEncoder {
        public string TypeToString(object o) {
            return "gp";
        }
        public System.Type StringToType(string gp) {
            return typeof(GraphPath);
        }
    };

	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageInfos : C1.Util.C1Stack {
		
		public PageInfos() { }

		public PageInfo AddPageInfo(DrawelBase drawelPage, PageSettings ps, IOnLongOpInProgressProvider longOpInProgressProvider) {
			// With three items whose top is page 3, the new item gets id 3 and page 4; an empty
			// stack gives id 0, page 1.
			int pageno = IsEmpty ? 0 : ((PageInfo)Top).PageNo ;
			PageInfo _item = new PageInfo(Count);
			_item.PageNo = pageno+1;
			_item.PageSizeDrawel = drawelPage;
			_item.PageSettings = ps;
			_item.OnLongOpInProgressProvider = longOpInProgressProvider;
			Add(_item);
			return _item;
		}

		/// <summary>
		/// pageId is the id assigned as Count in AddPageInfo.
		/// </summary>
		public PageInfo GetPageInfo(int pageId) {
			return (PageInfo)this[pageId];
		}

		public PageInfo GetCurrPageInfo() {
			return (PageInfo)Top;
		}

	}
}

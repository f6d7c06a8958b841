/*
 * A CheckedListBox that keeps its own DrawMode value and hands every OnDrawItem call to handlers
 * added through OnItemDraw2. It also stores one optional tag object per item index.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;


namespace C1.Data.Designer.Common
{
	/// <summary>
	/// This control extends CheckedListBox functionality by allowing 
	/// the owner-draw items to be specified. 
	/// </summary>
	public class CheckedListBox2 : CheckedListBox
	{

		/// <summary>
		/// The DrawMode override reads and writes only this field; its setter does not call the
		/// base property.
		/// </summary>
		private DrawMode _drawMode;
        
		public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);
		private DrawItemEventHandler _drawItem;
		/// <summary>
		/// These two lists run in step: the tag for item index _indices[k] is _tagInfo[k]. Each
		/// entry stays tied to the index it was set for.
		/// </summary>
		ArrayList _indices = new ArrayList();
		ArrayList _tagInfo = new ArrayList();
		
		public CheckedListBox2()
		{
            
		}
        
		[Browsable(true)]
		public override DrawMode DrawMode
		{
			get { return _drawMode; }
			set { _drawMode = value; }
		}
        
		public event DrawItemEventHandler OnItemDraw2
		{
			// Compare-and-swap loop: it combines the handler with the current delegate and retries
			// if _drawItem changed meanwhile.
			add 
			{
				DrawItemEventHandler current = _drawItem;
				DrawItemEventHandler drawItem;
				do
				{
					drawItem = current;
					DrawItemEventHandler newDrawItem = (DrawItemEventHandler)Delegate.Combine(drawItem, value);
					current = System.Threading.Interlocked.CompareExchange<DrawItemEventHandler>(ref _drawItem, newDrawItem, drawItem);
				} while (current != drawItem);
			}
			remove
			{
				DrawItemEventHandler current = _drawItem;
				DrawItemEventHandler drawItem;
				do
				{
					drawItem = current;
					DrawItemEventHandler newDrawItem = (DrawItemEventHandler)Delegate.Remove(drawItem, value);
					current = System.Threading.Interlocked.CompareExchange<DrawItemEventHandler>(ref _drawItem, newDrawItem, drawItem);
				} while (current != drawItem);
			}
		}

		

		/// <summary>
		/// The base method is not called. Drawing comes only from OnItemDraw2 handlers.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if(_drawItem != null)
				_drawItem(this, e);
		}

		/// <summary>
		/// Out-of-range indices are ignored. Setting the same index twice replaces its tag and adds
		/// no second entry.
		/// </summary>
		public void SetItemTagValue(int index, object tagInfo)
		{
			if(index > Items.Count-1 || index < 0)
				return;
			int i = _indices.IndexOf(index);
			if(i >=0)
				_tagInfo[i] = tagInfo;
			else
			{
				_indices.Add(index);
				_tagInfo.Add(tagInfo);
			}
		}

		/// <summary>
		/// Returns null both for an untagged index and for one tagged with null.
		/// </summary>
		public object GetItemTagValue(int index)
		{
			int i = _indices.IndexOf(index);
			if(i == -1)
				return null;
			return _tagInfo[i];
		}

	}
}

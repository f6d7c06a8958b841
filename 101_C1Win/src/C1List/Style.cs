/*
 * Exposes a named set of display attributes (colors, font, alignment, images, padding, borders,
 * and conditional sub-styles) over a Style2 node held in Attributes. Each public property reads or
 * writes that node, and most setters then call OnStyleChanged, which raises AttributeChanged
 * unless the instance is a private clone. Conditional styles are rule objects kept in an ArrayList
 * under the CellCondition attribute; TryGetStyle searches that list on this node and then on each
 * ancestor node. Drawing takes a themed header path when the owning frame is in system flat mode
 * and the back color is the system Control color; otherwise it hands off to the node. The
 * protected serialization properties only record names and image indexes, and AttachToFrame must
 * run afterwards to bind those to the frame's style store and image list.
 */
using System;
using systemy=System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using C1.Util.Localization;
using C1.Win.C1List.Util;
using C1.Win.C1List.Styles;

namespace C1.Win.C1List
{
	/// <summary>
	///Represents a style applied to the various parts of the user interface.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	[Editor("C1.Win.C1List.Design.StyleUITypeEditor", typeof(System.Drawing.Design.UITypeEditor))]
	public partial class Style : IDisposable
	{
		#region Internal Fields
		/// <summary>
		/// Raised by OnStyleChanged with the flag of the attribute that changed; border edits
		/// arrive here as the Border flag through onBorderChanged.
		/// </summary>
		internal event StyleChangedHandler AttributeChanged;
		/// <summary>
		/// Frame that supplies Styles, Styles2, Images, PaintManager and FlatModeEnum to the
		/// lookup, drawing and serialization code below; those paths dereference it without a null
		/// check.
		/// </summary>
		internal ListBase.Frame Owner = null;
		/// <summary>
		/// When true, the Name setter throws instead of validating the new name.
		/// </summary>
		internal bool BuiltIn=false;
        /// <summary>
        /// Node that actually stores the attribute values and the parent link; Node and ParentNode
        /// are views over this same object.
        /// </summary>
        internal Style2 Attributes = null;
		#endregion
	

		#region Cell Styles
		/// <summary>
		/// Wraps the same Style2 node as Attributes, so a new instance is built whenever Attributes
		/// is replaced.
		/// </summary>
		private CellBorders borders=null; 
	
		/// <summary>
		/// Cleared only on clones from Clone2, which makes OnStyleChanged skip AttributeChanged for
		/// them.
		/// </summary>
		private bool publicFlag=true;
		private bool disposed=false;

		/// <summary>
		/// Filled by the serialization setters parent and NodeName and read back by AttachToFrame
		/// to find or create the nodes.
		/// </summary>
		internal string parentName=string.Empty;
		internal string styleName=string.Empty;
		/// <summary>
		/// Image-list indexes recorded for serialization; 0 is treated as no image by both the
		/// getters and AttachToFrame.
		/// </summary>
		private int xml_backimg=0;
		private int xml_foreimg=0;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Initializes style instance
		/// </summary>
		public Style()
		{
			// A standalone style gets its own fresh node, with the borders wrapper built over that
			// node.
			this.Attributes = new Style2();
            this.borders = new CellBorders(this.Attributes);
        }
		
		internal Style(ListBase.View v)
		{
		}
	
		internal Style( ListBase.Frame owner )
		{
			// Only the owner is recorded; Attributes stays null until something assigns it, for
			// example AttachToFrame, so any member that touches Node needs that to happen first.
			this.Owner = owner;
		}

		/// <summary>
		/// Wraps an existing node rather than copying it, so edits through this instance change
		/// that shared node.
		/// </summary>
		internal Style(Style2 style,ListBase.Frame owner)
		{
			this.Owner=owner;
			this.Attributes=style;
			borders=new CellBorders(style);
			// Forwards border edits as a Border attribute change to AttributeChanged listeners.
			borders.BorderChanged+=new BorderChangedHandler(this.onBorderChanged);

		}

		/// <summary>
		/// Copies another style into a new node that gets the same parent node, so inherited values
		/// resolve the same way as in the source.
		/// </summary>
		internal Style(Style style)
		{
			this.Owner=style.Owner;
			Style2 parent=style.Attributes;
			this.Attributes=parent.Context2.CopyStyle(null,parent,parent.GetParent());
			// The Border value is copied onto the new node explicitly, and only when the source
			// node reports that attribute.
			if(parent.HasAttribute(AttributeFlags.Border))
			{
				this.Attributes.SetAttribute(AttributeFlags.Border,parent.GetAttribute(AttributeFlags.Border));
			}
			borders=new CellBorders(this.Attributes);
			borders.BorderChanged+=new BorderChangedHandler(this.onBorderChanged);
		}

		#endregion

		#region methods
		/// <summary>
		/// Releases the resources used by the Style.
		/// </summary>
		public void Dispose()
		{
            this.Dispose(true);
		}
	
		/// <summary>
		/// Releases the resources used by the Style.
		/// The overridden method should call the base class to ensure proper operation.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release unmanaged resources only.</param>
		virtual public void Dispose(bool disposing)
		{
			// The disposed flag makes second and later calls do nothing.
			if (!this.disposed)
			{
				if(disposing)
				{
					// Removes the node from its style context before detaching the border handler.
					Node.Context2.RemoveStyle(Node);
					borders.BorderChanged -= new BorderChangedHandler(this.onBorderChanged);
				}
				disposed=true;
			}
		}

		/// <summary>
		/// Builds a private copy: the node is cloned, borders are rebuilt for the clone, and
		/// publicFlag is cleared so edits to the copy raise no AttributeChanged.
		/// </summary>
		internal Style Clone2()
		{
			Style s=new Style();
			s.Owner = this.Owner;
			s.Attributes= this.Node.Clone();
			s.borders=borders.CreateForStyle(s.Attributes);
			s.publicFlag = false;
			
			return s;
		}
		
		/// <summary>
		/// Creates a new named node in the parent's context whose parent is the given style's node,
		/// so the result inherits from that style.
		/// </summary>
		internal static Style DeriveStyle (string name,Style parent)
		{
			Style2 p=parent.Attributes;
			Style2 s=p.Context2.CreateStyle( name, p );
			Style res= new Style(s,parent.Owner);
			return res;
		}
		
		/// <summary>
		/// Unlike DeriveStyle, the new node's parent is the given style's parent node, making the
		/// result a sibling of that style rather than a child.
		/// </summary>
		internal static Style DeriveFromCurrent( string name, Style parent)
		{
			StyleContext context=parent.ParentNode.Context2;
			Style res= new Style(context.CreateStyle( name, parent.ParentNode ),parent.Owner);
			return res;
		}

		/// <summary>Convert to string</summary>
		override public string ToString()
		{
			// Always an empty string, whatever the style holds.
			return "";
		}
		#endregion

		#region internal properties

		internal Style2 Node
		{
			get { return this.Attributes; }
		}

			
		internal Style2 ParentNode
		{
			get { return this.Attributes.GetParent(); }
			// Goes through SetParentAndNotify rather than plain SetParent, unlike AttachToFrame.
			set { this.Attributes.SetParentAndNotify(value); }
		}


		
		/// <summary>
		/// Flags for all attributes which are set locally and which also apply to sub styles
		/// </summary>
		private AttributeFlags _ActiveAttributes
		{
			// ORs the local flags of this node and every ancestor up to and including the root.
			// Example: flags {Font} on this node, {BackColor} on its parent and {ForeColor} on the
			// root give Font|BackColor|ForeColor.
			get
			{
				AttributeFlags flags=0;
				Style2 st=this.Node;
				while(st!=null)
				{
					flags|=st.Flags;
					st=st.GetParent();
				}
				return flags;
			}
		}

		internal systemy.SizeF MeasureString( systemy.Graphics gr, string txt, systemy.SizeF proposedSize)
		{
			return this.Node.MeasureText(gr, txt, proposedSize);
		}
		#endregion

		#region Customized properties
		/// <summary>
		/// "Sets or retrieves the borders associated with a style." 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CellBorders Borders
		{
			get
			{
				return this.borders;
			}
		}
		#endregion

		#region Internal methods

		/// <summary>
		/// Like _ActiveAttributes but skips the root node: a node's flags count only when it has a
		/// parent. For a chain A -&gt; B -&gt; Root the result is A.Flags | B.Flags.
		/// </summary>
		private AttributeFlags _InternalAttributes()
		{

			AttributeFlags flags=0;
			Style2 parentStyle;
		
			for(Style2 st=this.Attributes;
				st!=null;
				st=parentStyle)
			{
				parentStyle=st.GetParent();
				if(parentStyle!=null)
				{
					flags|=st.Flags;
				}
			}
			return flags;
		}
	
		/// <summary>
		/// Copies only what the source sets on its own node, then clears this style's images when
		/// the source does not set them locally; those two clears go through the property setters
		/// and so raise AttributeChanged.
		/// </summary>
		internal void CopyAttributes(Style style)
		{
			AttributeFlags flags=style.Attributes.Flags;

			CopyFlaggedAttributes(style,flags);
		
			if((flags & AttributeFlags.BackgroundImage)==0)
				BackgroundImage=null;
			if((flags & AttributeFlags.ForegroundImage)==0)
				ForegroundImage=null;

		}
	
		/// <summary>
		/// Copies each listed attribute whose bit is set in flags from the source node onto this
		/// node; bits outside this list are ignored. Values go straight to SetAttribute, so no
		/// AttributeChanged is raised here.
		/// </summary>
		internal void CopyFlaggedAttributes(Style style, AttributeFlags flags)
		{
			Style2 s=style.Attributes;

			if((flags & AttributeFlags.BackColor)!=0)
				Attributes.SetAttribute(AttributeFlags.BackColor,s.GetAttribute(AttributeFlags.BackColor));
			if((flags & AttributeFlags.ForeColor)!=0)
				Attributes.SetAttribute(AttributeFlags.ForeColor,s.GetAttribute(AttributeFlags.ForeColor));
			if((flags & AttributeFlags.Opaque)!=0)
				Attributes.SetAttribute(AttributeFlags.Opaque,s.GetAttribute(AttributeFlags.Opaque));
			if((flags & AttributeFlags.Font)!=0)
				Attributes.SetAttribute(AttributeFlags.Font,s.GetAttribute(AttributeFlags.Font));
			if((flags & AttributeFlags.Trimming)!=0)
				Attributes.SetAttribute(AttributeFlags.Trimming,s.GetAttribute(AttributeFlags.Trimming));
			if((flags & AttributeFlags.Wrap)!=0)
				Attributes.SetAttribute(AttributeFlags.Wrap,s.GetAttribute(AttributeFlags.Wrap));
			if((flags & AttributeFlags.Margins)!=0)
				Attributes.SetAttribute(AttributeFlags.Margins,s.GetAttribute(AttributeFlags.Margins));
			if((flags & AttributeFlags.Padding)!=0)
				Attributes.SetAttribute(AttributeFlags.Padding,s.GetAttribute(AttributeFlags.Padding));
			if((flags & AttributeFlags.Border)!=0)
				Attributes.SetAttribute(AttributeFlags.Border,s.GetAttribute(AttributeFlags.Border));
			if((flags & AttributeFlags.AlignHorz)!=0)
				Attributes.SetAttribute(AttributeFlags.AlignHorz,s.GetAttribute(AttributeFlags.AlignHorz));
			if((flags & AttributeFlags.AlignVert)!=0)
				Attributes.SetAttribute(AttributeFlags.AlignVert,s.GetAttribute(AttributeFlags.AlignVert));
			if((flags & AttributeFlags.AlignImage)!=0)
				Attributes.SetAttribute(AttributeFlags.AlignImage,s.GetAttribute(AttributeFlags.AlignImage));
			if((flags & AttributeFlags.Spacing)!=0)
				Attributes.SetAttribute(AttributeFlags.Spacing,s.GetAttribute(AttributeFlags.Spacing));
			if((flags & AttributeFlags.BackgroundImage)!=0)
				Attributes.SetAttribute(AttributeFlags.BackgroundImage,s.GetAttribute(AttributeFlags.BackgroundImage));
			if((flags & AttributeFlags.ForegroundImage)!=0)
				Attributes.SetAttribute(AttributeFlags.ForegroundImage,s.GetAttribute(AttributeFlags.ForegroundImage));
			if((flags & AttributeFlags.ForegroundImagePos)!=0)
				Attributes.SetAttribute(AttributeFlags.ForegroundImagePos,s.GetAttribute(AttributeFlags.ForegroundImagePos));
			if((flags & AttributeFlags.Locked)!=0)
				Attributes.SetAttribute(AttributeFlags.Locked,s.GetAttribute(AttributeFlags.Locked));
			if((flags & AttributeFlags.CellCondition)!=0)
				Attributes.SetAttribute(AttributeFlags.CellCondition,s.GetAttribute(AttributeFlags.CellCondition));
			if((flags & AttributeFlags.Alpha)!=0)
				Attributes.SetAttribute(AttributeFlags.Alpha,s.GetAttribute(AttributeFlags.Alpha));
			if((flags & AttributeFlags.GammaCorrection)!=0)
				Attributes.SetAttribute(AttributeFlags.GammaCorrection,s.GetAttribute(AttributeFlags.GammaCorrection));
			if((flags & AttributeFlags.GradientMode)!=0)
				Attributes.SetAttribute(AttributeFlags.GradientMode,s.GetAttribute(AttributeFlags.GradientMode));
			if((flags & AttributeFlags.BackColor2)!=0)
				Attributes.SetAttribute(AttributeFlags.BackColor2,s.GetAttribute(AttributeFlags.BackColor2));
		}

		/// <summary>
		/// Asks this node only; ancestors are not consulted here, unlike _FindSelRowStyle.
		/// </summary>
		internal bool HasAttribute(AttributeFlags flags)
		{
			return Node.HasAttribute(flags);
		}

		internal void CopyAllFrom(Style style)
		{
			// Uses the source node's SetFlags rather than Flags to choose what is copied.
			CopyFlaggedAttributes(style,style.Node.SetFlags);
		}

		/// <summary>
		/// Collects which attributes to copy from the source, then copies them. In the non-rough
		/// case it walks the source chain and, for each non-root node, adds that node's flags plus
		/// the _InternalAttributes of the style registered under that node's name in Owner.Styles.
		/// In the rough case only the source node's own name is looked up. Both paths need Owner to
		/// be set.
		/// </summary>
		internal void InheritAttributes(Style style, bool rough)
		{
			AttributeFlags flags=style.Attributes.Flags;
			Style2 parentStyle=style.Attributes;
			if(!rough)
			{
				while(parentStyle!=null)
				{
					// Root nodes, which have no parent, add nothing.
					if(parentStyle.GetParent()!=null)
					{
						flags|=parentStyle.Flags;
						Style s=Owner.Styles[parentStyle.Name2];
						if(s!=null)
							flags|=s._InternalAttributes();
					}
					parentStyle=parentStyle.GetParent();
				}
			}
			else
			{
				// A null name skips the lookup, so only the source's own local flags are copied.
				if(parentStyle.Name2!=null && Owner.Styles[parentStyle.Name2]!=null)
					flags|=Owner.Styles[parentStyle.Name2]._InternalAttributes();
			}
			CopyFlaggedAttributes(style,flags);
				
		}

		/// <summary>
		/// Copies the source's local flags plus those of every non-root ancestor. With rough set,
		/// flags already set locally on this node are removed first, so local settings survive.
		/// Example: source chain sets BackColor and Font, this node sets Font, so only BackColor is
		/// copied.
		/// </summary>
		internal void CopyAttributesExcept(Style style, bool rough)
		{
			AttributeFlags flags=style.Node.Flags;
			Style2 s=style.Attributes;

			while(s!=null)
			{
				if(s.GetParent()!=null)
					flags|=s.Flags;
				s=s.GetParent();
			}

			if(rough)
				flags&=~Node.Flags;

			CopyFlaggedAttributes(style,flags);
		}

		/// <summary>
		/// Both rectangle helpers are computed by the node; they differ only in which of its
		/// methods is used, GetClientRectangle or GetInnerRectangle without its optional flag.
		/// </summary>
		internal systemy.Rectangle GetContentRect(systemy.Rectangle r)
		{
			return Node.GetClientRectangle(r);
		}

		internal systemy.Rectangle GetTextRect(systemy.Rectangle r)
		{
			return Node.GetInnerRectangle(r,false);
		}

		/// <summary>
		/// Combines the two alignment properties into a ContentAlignment. Far maps to the Right
		/// column, Center to the Center column, and any other horizontal value to the Left column.
		/// A vertical value other than Top, Center or Bottom leaves the TopLeft default. Example:
		/// Center with Bottom gives BottomCenter.
		/// </summary>
		internal systemy.ContentAlignment CellContentAlignment
		{
			get
			{
				systemy.ContentAlignment con=systemy.ContentAlignment.TopLeft;
				switch((AlignHorzEnum)HorizontalAlignment)
				{
					case AlignHorzEnum.Far:
						switch((AlignVertEnum)VerticalAlignment)
						{
							case AlignVertEnum.Top:
								con = systemy.ContentAlignment.TopRight;
								break;
							case AlignVertEnum.Center:
								con = systemy.ContentAlignment.MiddleRight;
								break;
							case AlignVertEnum.Bottom:
								con = systemy.ContentAlignment.BottomRight;
								break;
						}
						break;
					case AlignHorzEnum.Center:
						switch((AlignVertEnum)VerticalAlignment)
						{
						case AlignVertEnum.Top:
							con = systemy.ContentAlignment.TopCenter;
							break;
							case AlignVertEnum.Center:
								con = systemy.ContentAlignment.MiddleCenter;
								break;
							case AlignVertEnum.Bottom:
								con = systemy.ContentAlignment.BottomCenter;
								break;
						}
						break;
					default:
						switch((AlignVertEnum)VerticalAlignment)
						{
							case AlignVertEnum.Top:
								con = systemy.ContentAlignment.TopLeft;
								break;
							case AlignVertEnum.Center:
								con = systemy.ContentAlignment.MiddleLeft;
								break;
							case AlignVertEnum.Bottom:
								con = systemy.ContentAlignment.BottomLeft;
								break;
						}
						break;
				}
				return con;
			}
		}
		#endregion
	
		#region events handling methods
		private void OnStyleChanged(AttributeFlags AttrbituteFlags)
		{
			// No event for private clones (publicFlag false) or when nobody has subscribed.
			if(publicFlag && AttributeChanged!=null)
			{
				AttributeChanged(this, new AttributeEventArgs(AttrbituteFlags));
			}
				
		}

		private void onBorderChanged( object sender, System.EventArgs e)
		{
			OnStyleChanged( AttributeFlags.Border );
		}
		#endregion

		#region SellaRex maintenance routine
		/// <summary>
		/// Returns the index of the first stored rule that SameRuleAs reports equal to info, or -1
		/// when there is no list or no match.
		/// </summary>
		private int _FindSellaRex(SellaRexRule info)
		{
			ArrayList arr=(ArrayList)Node.GetAttribute(AttributeFlags.CellCondition);
			if(arr!=null)
			{
				int nCnt=arr.Count;
				for(int i=0;i<nCnt;i++)
				{
					SellaRexRule iread=(SellaRexRule)arr[i];
					if(iread.SameRuleAs(info))
					{
						return i;
					}
				}
			}
			return -1;
		}
	
		/// <summary>
		/// Adds a conditional rule to this node's list, creating and storing the list on first use.
		/// </summary>
		private void _AddCellConditionStyle(SellaRexRule info)
		{
			int type;
			ArrayList list=null;
	
			if(Node.HasAttribute(AttributeFlags.CellCondition))
			{
				list=(ArrayList)Node.GetAttribute(AttributeFlags.CellCondition);
			}
			else
			{
				list = new ArrayList();
				Node.SetAttribute(AttributeFlags.CellCondition, list);
			}
	
			// An equivalent rule is replaced in place and keeps its position, so re-adding a rule
			// updates its style without changing lookup order.
			if((type=_FindSellaRex(info))!=-1)
			{
				list[type]=info;
				return;
			}
	
			// AllCells rules go to the front and all others to the back; because lookup returns
			// the first match, a newly added AllCells rule is tried before every rule already
			// stored.
			if(info.flags==SellaRexFlag.AllCells)
			{
				list.Insert(0, info);
			}
			else
			{
				list.Add(info);
			}
		}

		/// <summary>
		/// Plain rule keyed only by flags and target style.
		/// </summary>
		internal void AddCellCondition(SellaRexFlag flags, Style style)
		{
			SellaRexRule info=new SellaRexRule(flags,style);
			_AddCellConditionStyle(info);
		}
	
		/// <summary>
		/// Rule that also carries a pattern string, matched by RegexSellaRexRule.
		/// </summary>
		internal void AddNamedCondition(SellaRexFlag flags,string val, Style style)
		{
			RegexSellaRexRule info=new RegexSellaRexRule(flags,style,val);
			_AddCellConditionStyle(info);
		}

		/// <summary>
		/// Returns the style of the first rule in list order whose TryMatch accepts the flags and
		/// value; ret is null when none does.
		/// </summary>
		private bool _FindSellaRex(out Style ret, ArrayList arr, SellaRexFlag flags, string val)
		{
			ret=null;
			int nCnt=arr.Count;
			for(int i=0;i<nCnt;i++)
			{
				SellaRexRule iread=(SellaRexRule)arr[i];
				if(iread.TryMatch(out ret, flags, val))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Searches this node's rules, then recursively each ancestor's, so a match on a nearer
		/// node wins over any match on an ancestor.
		/// </summary>
		private bool _FindSellaRex(out Style ret, Style2 style, SellaRexFlag flags, string val)
		{
			ret=null;
		
			if(style.GetAttribute(AttributeFlags.CellCondition)!=null)
			{
				ArrayList arr = (ArrayList) style.GetAttribute(AttributeFlags.CellCondition);
				int nCnt=arr.Count;
				
				// A zero flag set is searched with zero; otherwise each single flag is tried in a
				// fixed priority order, CurrentCell, then MarqueeRow, then SelectedRow. Example:
				// SelectedRow|CurrentCell tries CurrentCell rules first.
				if(flags == 0 && _FindSellaRex(out ret, arr, flags, val))
					return true;

				if((flags & SellaRexFlag.CurrentCell)!=0 && _FindSellaRex(out ret, arr, SellaRexFlag.CurrentCell, val))
					return true;
				if((flags & SellaRexFlag.MarqueeRow)!=0 && _FindSellaRex(out ret, arr, SellaRexFlag.MarqueeRow, val))
					return true;
				if((flags & SellaRexFlag.SelectedRow)!=0 && _FindSellaRex(out ret, arr, SellaRexFlag.SelectedRow, val))
					return true;
			}

			if(style.GetParent()!=null)
				return _FindSellaRex(out ret, style.GetParent(),flags, val);
			else
				return false;
		}

		/// <summary>
		/// Starts the search at this style's own node and climbs its parents.
		/// </summary>
		internal bool TryGetStyle(out Style ret, SellaRexFlag flags, string val)
		{
			return _FindSellaRex(out ret, Node, flags, val);
		}

		/// <summary>
		/// Removes every rule whose Kind() equals remcond and reports whether any was removed.
		/// </summary>
		private bool _RemoveSellaRex(ListFlag remcond)
		{
			ArrayList cond=null;

			if(Node.GetAttribute(AttributeFlags.CellCondition)!=null)
			{
				cond = (ArrayList)Node.GetAttribute(AttributeFlags.CellCondition);
			}

			if(cond==null)
				return false;

			bool success = false;
			int cnt= cond.Count;
		
			// Walks backwards so each RemoveAt only shifts entries that were already checked.
			while(cnt-- != 0)
			{
				SellaRexRule info = (SellaRexRule)cond[cnt];
				if(remcond == info.Kind())
				{
					cond.RemoveAt(cnt);
					success = true;
				}
			}

			// An emptied list is removed entirely, so HasAttribute(CellCondition) stays false for
			// this node after the last rule goes.
			if(cond.Count==0)
				Node.RemoveAttribute(AttributeFlags.CellCondition);

			return success;
		}

		/// <summary>
		/// AllCells removes every Cell-kind rule; any other flag set builds a probe rule targeting
		/// this style and removes the first stored rule that SameRuleAs reports equal.
		/// </summary>
		internal bool RemoveCondition(SellaRexFlag flags)
		{
			if(flags==SellaRexFlag.AllCells)
			{
				return _RemoveSellaRex(ListFlag.Cell);
			}
			else
			{
				SellaRexRule c = new SellaRexRule(flags,this);
				
				int i;
				if((i=_FindSellaRex(c))!=-1)
				{
					ArrayList list=null;
					if(Node.GetAttribute(AttributeFlags.CellCondition)!=null)
					{
						list = (ArrayList)Node.GetAttribute(AttributeFlags.CellCondition);
					}
					SellaRexRule cc=(SellaRexRule)list[i];
					list.RemoveAt(i);

					return true;
				}
				else
				{
					return false;
				}
			}			
		}

		/// <summary>
		/// Handles four cases. AllCells with an empty value removes all Col-kind rules. AllCells
		/// with a value removes pattern rules whose non-empty pattern equals val, ignoring case
		/// under the invariant culture. Other flags with an empty value remove every rule whose
		/// flags equal exactly those flags. Other flags with a value remove the first rule equal to
		/// a probe pattern rule. val must not be null because its Length is read.
		/// </summary>
		internal bool RemoveNamedCondition(SellaRexFlag flags, string val)
		{
		
			ArrayList cond=null;

			if(Node.GetAttribute(AttributeFlags.CellCondition)!=null)
			{
				cond = (ArrayList)Node.GetAttribute(AttributeFlags.CellCondition);
			}

			if(cond==null)
				return false;

			bool success = false;
			int cnt;

			// Returns false at once when the node holds no rule list.
			if(flags == SellaRexFlag.AllCells)
			{
				if(val.Length == 0)
					return _RemoveSellaRex(ListFlag.Col);

				cnt= cond.Count;
				while(cnt-- != 0)
				{
					SellaRexRule info = (SellaRexRule)cond[cnt];
					RegexSellaRexRule ccol = info as RegexSellaRexRule;
					if(ccol!=null && ccol.pattern.Length>0 && String.Compare(val, ccol.pattern, true, CultureInfo.InvariantCulture)==0)
					{
						cond.RemoveAt(cnt);
						success = true;
					}
				}
			}
			else
			{
				if(val.Length == 0)
				{
					cnt= cond.Count;
					while(cnt-- != 0)
					{
						SellaRexRule info = (SellaRexRule)cond[cnt];
						// Matches on exact flag equality, so a rule with combined flags is not
						// removed by a request for only one of them.
						if(info.flags==flags)
						{
							cond.RemoveAt(cnt);
							success = true;
						}
					}
				}
				else
				{
					// The probe uses this style as its target, so equality is decided by
					// SameRuleAs on the flags, style and pattern it compares.
					SellaRexRule c = new RegexSellaRexRule(flags,this,val);
					int i;
					if((i=_FindSellaRex(c))!=-1)
					{
						cond.RemoveAt(i);
						return true;
					}
					else
					{
						return false;
					}
				}
			}

			return success;
		}

		/// <summary>
		/// True when this node or any ancestor carries a CellCondition attribute; the contents of
		/// the list are not inspected.
		/// </summary>
		private bool _FindSelRowStyle(Style2 style)
		{
			if(style.HasAttribute(AttributeFlags.CellCondition))
			{
				return true;
			}

			if(style.GetParent()!=null)
				return _FindSelRowStyle(style.GetParent());
			else
				return false;
		}

		/// <summary>
		/// Checks the whole parent chain, unlike HasAttribute, which looks only at this node.
		/// </summary>
		internal bool HasAnyCondition()
		{
			return _FindSelRowStyle(Node);
		}

		internal ArrayList CellConditions
		{
			get
			{
				// Hands out a shallow copy of the list, so callers reordering or removing entries
				// do not alter the stored list.
				return (ArrayList)((ArrayList)Node.GetAttribute(AttributeFlags.CellCondition)).Clone();
			}
			set
			{
				// Stores the list as given and raises no AttributeChanged.
				Node.SetAttribute(AttributeFlags.CellCondition, value);
			}
		}

		internal int MeasureText(systemy.Graphics gr, string txt)
		{
			// Passes null as the third argument of the node's MeasureContent.
			return this.Node.MeasureContent( gr, txt, null );
		}

		#endregion
		#region DrawCell
		internal void DrawText(systemy.Graphics gr, systemy.Rectangle r, string txt,bool sel, bool title)
		{
			// An empty rectangle means no clipping: DrawTextCore then fills the whole r.
			DrawTextCore(gr,r,txt,sel,title,new systemy.Rectangle(),DrawCellFlags.All);
		}

		internal void DrawTextFlags(systemy.Graphics gr, systemy.Rectangle r, string txt,bool sel, bool title, DrawCellFlags flags)
		{
			DrawTextCore(gr,r,txt,sel,title,new systemy.Rectangle(),flags);
		}

		internal void DrawTextClip(systemy.Graphics gr, systemy.Rectangle r, string txt,bool sel, bool title, systemy.Rectangle clipRect)
		{
			DrawTextCore(gr,r,txt,sel,title,clipRect,DrawCellFlags.All);
		}
		
		/// <summary>
		/// Draws text in r. The themed path applies only when the owner uses system flat mode,
		/// theming is active, no background image is set, a paint manager exists and the back color
		/// is a SolidBrush holding the system Control color; every other case falls through to the
		/// node's own drawing at the end.
		/// </summary>
		internal void DrawTextCore(systemy.Graphics gr, systemy.Rectangle r, string txt,bool sel, bool title, systemy.Rectangle clipRect, DrawCellFlags flags)
		{
			if(Owner.FlatModeEnum==FlatModeEnum.System && ThemeRenderer.IsThemed)
			{
				systemy.Brush backcolor = (systemy.Brush)Attributes.GetAttribute(AttributeFlags.BackColor);
				systemy.Image backimg= (systemy.Image)Attributes.GetAttribute(AttributeFlags.BackgroundImage);
				if(backcolor is systemy.SolidBrush && backimg==null && Owner.PaintManager!=null)
				{
					systemy.Color clr=((systemy.SolidBrush)backcolor).Color;
					if(clr.IsSystemColor && clr.IsNamedColor && clr.Name=="Control")
					{
                        // Title wins over selection: a title cell draws Pressed even when sel is
                        // also true, a selected cell draws Hot, and others draw Normal.
                        ThemeItemState s=ThemeItemState.Normal;
						if(title)
							s=ThemeItemState.Pressed;
						else if(sel)
							s=ThemeItemState.Hot;

                        bool draw_bg = (flags & DrawCellFlags.Background) != 0;
                        bool draw_content = (flags & DrawCellFlags.Content) != 0;
                        if (draw_bg)
                        {
                            // A non-empty clipRect limits the header background to its
                            // intersection with r.
                            if (clipRect.IsEmpty)
                                Owner.PaintManager.DrawHeader(gr, r, s);
                            else
                                Owner.PaintManager.DrawHeader(gr, systemy.Rectangle.Intersect(r, clipRect), s);
                        }
                        // Padding is applied only after the background is drawn, so the header
                        // fills the full rectangle while the text is inset.
                        systemy.Printing.Margins pad = (systemy.Printing.Margins )Attributes.GetAttribute(AttributeFlags.Padding);
                        r = StyleContext.ApplyMargins(r, pad);
                        if (draw_content)
                            Attributes.Context.DrawCellContent(Attributes, gr, r, txt);
                        // Returning here keeps the node's own drawing from painting over the
                        // themed header.
                        return;
					}
				}
			}
			Attributes.DrawTextWithFlags(gr,r,txt,flags);
		}
	
		internal void DrawImage(systemy.Graphics gr, systemy.Rectangle r, systemy.Image image,bool sel, bool title)
		{
			DrawImageCore(gr,r,image,sel,title,new systemy.Rectangle(),DrawCellFlags.All);
		}
		
		internal void DrawImageFlags(systemy.Graphics gr, systemy.Rectangle r, systemy.Image image,bool sel, bool title, DrawCellFlags flags)
		{
			DrawImageCore(gr,r,image,sel,title,new systemy.Rectangle(),flags);
		}

		/// <summary>
		/// Image counterpart of DrawTextCore, with the same conditions for the themed path and the
		/// same fallback to the node.
		/// </summary>
		internal void DrawImageCore(systemy.Graphics gr, systemy.Rectangle r, systemy.Image image,bool sel, bool title, systemy.Rectangle clipRect, DrawCellFlags flags)
		{
			if(Owner.FlatModeEnum==FlatModeEnum.System && ThemeRenderer.IsThemed)
			{
				systemy.Brush backcolor = (systemy.Brush)Attributes.GetAttribute(AttributeFlags.BackColor);
				systemy.Image backimg= (systemy.Image)Attributes.GetAttribute(AttributeFlags.BackgroundImage);
				if(backcolor is systemy.SolidBrush && backimg==null && Owner.PaintManager!=null)
				{
					systemy.Color clr=((systemy.SolidBrush)backcolor).Color;
					if(clr.IsSystemColor && clr.IsNamedColor && clr.Name=="Control")
					{
                        ThemeItemState s=ThemeItemState.Normal;
						
						if(title)
							s=ThemeItemState.Pressed;
						else if(sel)
							s=ThemeItemState.Hot;

                        bool draw_bg = (flags & DrawCellFlags.Background) != 0;
                        bool draw_content = (flags & DrawCellFlags.Content) != 0;
                        // Without a right border the header is drawn 2 pixels wider. Example:
                        // width 100 is drawn at 102, then restored to 100 before padding, so the
                        // image layout uses the original width.
                        int rmargin = (Borders.Right == 0) ? 2 : 0;

                        r.Width += rmargin;
                        if (draw_bg)
                        {
                            if (clipRect.IsEmpty)
                                Owner.PaintManager.DrawHeader(gr, r, s);
                            else
                                Owner.PaintManager.DrawHeader(gr,systemy.Rectangle.Intersect(r, clipRect), s);
                        }
                        r.Width -= rmargin;
                        systemy.Printing.Margins pad = (systemy.Printing.Margins)Node.GetAttribute(AttributeFlags.Padding);
                        r = StyleContext.ApplyMargins(r, pad);
                        if (draw_content)
                            Attributes.Context.DrawImageAndTextContent(Node, gr, r, null, image);
                        return;
					}
				}
			}
			Attributes.DrawImageWithFlags(gr,r,image,flags);
		}

        /// <summary>
        /// These helpers pass false for both sel and title, so a themed cell always draws in the
        /// Normal state.
        /// </summary>
        internal void DrawTextWithFlags(systemy.Graphics gr, systemy.Rectangle r, string txt, DrawCellFlags flags)
        {
            DrawTextFlags(gr, r, txt, false, false, flags);
        }

        internal void DrawTextDefault(systemy.Graphics gr, systemy.Rectangle r, string txt)
        {
            DrawTextFlags(gr, r, txt, false, false, DrawCellFlags.All);
        }

        internal void DrawTextRaw(systemy.Graphics gr, systemy.Rectangle r, string txt)
        {
            // Bypasses the themed path and the flags, drawing only the node's content.
            Attributes.DrawContent(gr, r, txt);
        }

        internal void DrawImageDefault(systemy.Graphics gr, systemy.Rectangle r, systemy.Image image)
        {
            DrawImageFlags(gr, r, image, false, false, DrawCellFlags.All);
        }
        
        internal void DrawImageWithFlags(systemy.Graphics gr, systemy.Rectangle r, systemy.Image image, DrawCellFlags flags)
        {
            DrawImageFlags(gr, r, image, false, false, flags);
        }
		#endregion
		#region Customized Properties

		#region BackColor
		/// <summary>
		///Specifies the background color associated with a style. 
		/// </summary>
		public void ResetBackColor()
		{
			// Only a locally set value is removed, and only then is a change reported; resetting
			// an unset color raises no event.
			if(Node.HasAttribute(AttributeFlags.BackColor))
			{
				Node.RemoveAttribute(AttributeFlags.BackColor);
				OnStyleChanged( AttributeFlags.BackColor );
			}
		}
		

		[LocalizedDescription("Sets or retrieves the background color associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public systemy.Color BackColor
		{
			get
			{
				// The attribute holds a brush; the getter returns its color, and the setter stores
				// a new SolidBrush for each assignment.
				return ((systemy.SolidBrush)Node.GetAttribute(AttributeFlags.BackColor)).Color;
			}
			set
			{
				Node.SetAttribute(AttributeFlags.BackColor,new systemy.SolidBrush(value));
				OnStyleChanged( AttributeFlags.BackColor );
			}
		}
		#endregion

		#region BackColor2
		/// <summary>
		///"Sets or retrieves the background color that represents the ending color of a linear gradient." 
		/// </summary>
		[LocalizedDescription("Sets or retrieves the background color that represents the ending color of a linear gradient.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public systemy.Color BackColor2
		{
			get
			{
				// Same brush storage as BackColor, but read and written through Attributes and
				// with no Reset method.
				return ((systemy.SolidBrush)Attributes.GetAttribute(AttributeFlags.BackColor2)).Color;
			}
			set
			{
				Attributes.SetAttribute(AttributeFlags.BackColor2, new systemy.SolidBrush(value));
				OnStyleChanged( AttributeFlags.BackColor2 );
			}
		}
		#endregion

        #region GammaCorrection
		/// <summary>
        /// Indicates whether gamma correction is enabled.
		/// </summary>
		[LocalizedDescription("Gets or sets a value indicating whether gamma correction is enabled when a linear gradient style is rendered.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		public bool GammaCorrection
		{
			get
			{
				// The stored object is unboxed to bool.
				return (bool)Attributes.GetAttribute(AttributeFlags.GammaCorrection);
			}
			set
			{
				Attributes.SetAttribute(AttributeFlags.GammaCorrection, value);
				OnStyleChanged( AttributeFlags.GammaCorrection );
			}
		}
		#endregion

		#region GradientMode
		/// <summary>
		/// Sets or retrieves the direction of a linear gradient. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Specifies the direction of a linear gradient.")]
		[DefaultValue(GradientModeEnum.None)]
		public GradientModeEnum GradientMode
		{
			get
			{
				return (GradientModeEnum)Attributes.GetAttribute(AttributeFlags.GradientMode);
			}
			set
			{
				Attributes.SetAttribute(AttributeFlags.GradientMode, value);
				OnStyleChanged( AttributeFlags.GradientMode );
			}
		}
		#endregion

		#region Alpha
		/// <summary>
		/// Sets or retrieves the alpha component when the style is rendered. 
		/// </summary>
		[LocalizedDescription("Gets or sets the alpha component when the style is rendered.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(255)]
		public int Alpha
		{
			get
			{
				return (int)Attributes.GetAttribute(AttributeFlags.Alpha);
			}
			set
			{
				// Values are clamped into 0 to 255 before storing: 300 becomes 255, -5 becomes 0.
				if(value<0)
					value=0;
				if(value > 255)
					value=255;

				Attributes.SetAttribute(AttributeFlags.Alpha, value);
				OnStyleChanged( AttributeFlags.Alpha );
			}
		}
		#endregion

		#region ForeColor
		/// <summary>
		/// Sets or retrieves the foreground color associated with a style. 
		/// </summary>
		public void ResetForeColor()
		{
			// Removes only a local value and reports a change only when one existed.
			if(Node.HasAttribute(AttributeFlags.ForeColor))
			{
				Node.RemoveAttribute(AttributeFlags.ForeColor);
				OnStyleChanged( AttributeFlags.ForeColor );
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Sets or retrieves the foreground color associated with a style.")]
		public systemy.Color ForeColor
		{
			get
			{
				// Stored as a SolidBrush, like BackColor.
				return ((systemy.SolidBrush)Node.GetAttribute(AttributeFlags.ForeColor)).Color;
			}
			set
			{
				Node.SetAttribute(AttributeFlags.ForeColor,new systemy.SolidBrush(value));
				OnStyleChanged( AttributeFlags.ForeColor );
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// Sets or retrieves the font associated with a style. 
		/// </summary>
		public void ResetFont()
		{
			// Reset methods in this region all follow the same rule: no local value, no event.
			if(Node.HasAttribute(AttributeFlags.Font))
			{
				Node.RemoveAttribute(AttributeFlags.Font);
				OnStyleChanged( AttributeFlags.Font );
			}
		}
		
		[LocalizedDescription("Sets or retrieves the font associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public systemy.Font Font
		{
			get
			{
				// The Font object is stored and returned as is.
				return (systemy.Font)Node.GetAttribute(AttributeFlags.Font);
			}
			set
			{
				Node.SetAttribute(AttributeFlags.Font,value);
				OnStyleChanged( AttributeFlags.Font );
			}
		}
		#endregion

		#region HorizontalAlignment
		/// <summary>
		/// Sets or retrieves the horizontal text alignment.
		/// </summary>
		public void ResetHorizontalAlignment()
		{
			if(Node.HasAttribute(AttributeFlags.AlignHorz))
			{
				Node.RemoveAttribute(AttributeFlags.AlignHorz);
				OnStyleChanged( AttributeFlags.AlignHorz );
			}
		}
		
		[LocalizedDescription("Sets or retrieves the horizontal text alignment.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AlignHorzEnum HorizontalAlignment
		{
			get
			{
				// The stored value is cast directly to AlignHorzEnum; CellContentAlignment reads
				// this property.
				return (AlignHorzEnum) Node.GetAttribute(AttributeFlags.AlignHorz);
			}
			set
			{
				Node.SetAttribute(AttributeFlags.AlignHorz,value);
				OnStyleChanged( AttributeFlags.AlignHorz );
			}
		}
		#endregion

		#region VerticalAlignment
		/// <summary>
		/// Sets or retrieves the vertical text alignment.
		/// </summary>
		public void ResetVerticalAlignment()
		{
			if(Node.HasAttribute(AttributeFlags.AlignVert))
			{
				Node.RemoveAttribute(AttributeFlags.AlignVert);
				OnStyleChanged( AttributeFlags.AlignVert );
			}
		}

		[LocalizedDescription("Sets or retrieves the vertical text alignment.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AlignVertEnum VerticalAlignment
		{
			get
			{
				// The stored value is cast directly to AlignVertEnum.
				AlignVertEnum res=(AlignVertEnum)Node.GetAttribute(AttributeFlags.AlignVert);
				return res;
			}
			set
			{
				Node.SetAttribute(AttributeFlags.AlignVert,value);
				OnStyleChanged( AttributeFlags.AlignVert );
			}
		}
		#endregion
	
		#region BackgroundPictureDrawMode 
		/// <summary>
		/// Sets or retrieves the background picture draw mode associated with a style. 
		/// </summary>
		public void ResetBackgroundPictureDrawMode()
		{
			// The draw mode is stored under the AlignImage flag, so this removes that attribute.
			if(Node.HasAttribute(AttributeFlags.AlignImage))
			{
				Node.RemoveAttribute(AttributeFlags.AlignImage);
				OnStyleChanged( AttributeFlags.AlignImage );
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Sets or retrieves the background picture draw mode associated with a style.")]
		public BackgroundPictureDrawModeEnum BackgroundPictureDrawMode
		{
			get
			{
				return (BackgroundPictureDrawModeEnum)Node.GetAttribute(AttributeFlags.AlignImage);
			}
			set
			{
				// Stored as AlignImageEnum under the AlignImage flag; the getter casts the stored
				// value back to BackgroundPictureDrawModeEnum.
				Node.SetAttribute(AttributeFlags.AlignImage,(AlignImageEnum)value);
				OnStyleChanged( AttributeFlags.AlignImage );
			}
		}
		#endregion

		#region BackgroundImage
		/// <summary>
		///Sets or retrieves the background image associated with a style.
		/// </summary>
		public void ResetBackgroundImage()
		{
			if(Node.HasAttribute(AttributeFlags.BackgroundImage))
			{
				// Clears through the property setter so AttributeChanged is raised, then asks the
				// owner, when there is one, to refresh its images.
				BackgroundImage = null;
                if (this.Owner != null)
                    this.Owner.RefreshImages();
			}
		}

		[LocalizedDescription("Sets or retrieves the background image associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.All)]
		public systemy.Image BackgroundImage
		{
			get
			{
				return (systemy.Image)Node.GetAttribute(AttributeFlags.BackgroundImage);
			}
			set
			{
				// Null removes the local image so any inherited one applies; the change event
				// fires in every case, even when nothing was stored.
				if(value==null)
				{
					if(Node.HasAttribute(AttributeFlags.BackgroundImage))
					{
						Node.RemoveAttribute(AttributeFlags.BackgroundImage);
					}
				}
				else
				{
					Node.SetAttribute(AttributeFlags.BackgroundImage,value);
				}
				OnStyleChanged( AttributeFlags.BackgroundImage );
			}
		}		
		#endregion

		#region ForeGroundPicturePosition
		/// <summary>
		/// Sets or retrieves the foreground image position associated with a style. 
		/// </summary>
		public void ResetForeGroundPicturePosition()
		{
			// Removes only a local position and reports a change only when one existed.
			if(Node.HasAttribute(AttributeFlags.ForegroundImagePos))
			{
				Node.RemoveAttribute(AttributeFlags.ForegroundImagePos);
				OnStyleChanged( AttributeFlags.ForegroundImagePos );
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Sets or retrieves the foreground image position associated with a style.")]
		public ForeGroundPicturePositionEnum ForeGroundPicturePosition
		{
			get
			{
				return (ForeGroundPicturePositionEnum)Node.GetAttribute(AttributeFlags.ForegroundImagePos);
			}
			set
			{
				Node.SetAttribute(AttributeFlags.ForegroundImagePos,value);
				OnStyleChanged( AttributeFlags.ForegroundImagePos );
			}
		}
		#endregion

		#region ForegroundImage
		/// <summary>
		/// Sets or retrieves the foreground image associated with a style.
		/// </summary>
		public void ResetForegroundImage()
		{
			if(Node.HasAttribute(AttributeFlags.ForegroundImage))
			{
				// Unlike ResetBackgroundImage, the attribute is removed directly and the event
				// raised here, before the owner's images are refreshed.
				Node.RemoveAttribute(AttributeFlags.ForegroundImage);
				OnStyleChanged( AttributeFlags.ForegroundImage );
                if (this.Owner != null)
                    this.Owner.RefreshImages();
			}
		}
		
		[LocalizedDescription("Sets or retrieves the foreground image associated with a style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public systemy.Image ForegroundImage
		{
			get
			{
				return (systemy.Image)Node.GetAttribute(AttributeFlags.ForegroundImage);
			}
			set
			{
				// Null removes the local image; a change is reported either way.
				if(value==null)
				{

					if(Node.HasAttribute(AttributeFlags.ForegroundImage))
					{
						Node.RemoveAttribute(AttributeFlags.ForegroundImage);
					}
				}
				else
				{
					Node.SetAttribute(AttributeFlags.ForegroundImage, value);
				}
				OnStyleChanged( AttributeFlags.ForegroundImage );
			}
		}	
		#endregion

		#region Locked
		/// <summary>
		/// Sets or retrieves whether data entry is permitted for the associated object.
		/// </summary>
		public void ResetLocked()
		{
			// Reports a change when a local value existed, although the setter itself raises no
			// event.
			if(Node.HasAttribute(AttributeFlags.Locked))
			{
				Node.RemoveAttribute(AttributeFlags.Locked);
				OnStyleChanged( AttributeFlags.Locked );
			}
		}
		
		[LocalizedDescription("Sets or retrieves whether data entry is permitted for the associated object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool Locked
		{
			get
			{
				// Internal; the setter stores the value without raising AttributeChanged.
				return (bool)Node.GetAttribute(AttributeFlags.Locked);
			}
			set
			{
				Node.SetAttribute(AttributeFlags.Locked,value);
			}
		}
		#endregion

		#region WrapText
		/// <summary>
		/// Sets or retrieves whether text is word-wrapped in the associated object.
		/// </summary>
		public void ResetWrapText()
		{
			// Removes only a local wrap setting and reports a change only when one existed.
			if(Node.HasAttribute(AttributeFlags.Wrap))
			{
				Node.RemoveAttribute(AttributeFlags.Wrap);
				OnStyleChanged( AttributeFlags.Wrap );
			}
		}

		[LocalizedDescription("Sets or retrieves whether text is word-wrapped in the associated object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool WrapText
		{
			get
			{
				return (bool)Node.GetAttribute(AttributeFlags.Wrap);
			}
			set
			{
				Node.SetAttribute(AttributeFlags.Wrap,value);
				OnStyleChanged( AttributeFlags.Wrap );
			}
		}
		#endregion

		#region Name
		/// <summary>
		/// Sets or retrieves the name of the style. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Sets or retrieves the name of the style.")]
		public string Name
		{
			get
			{
				// Read from the node.
				return this.Node.Name2;
			}
			set
			{
				// The setter only validates: built-in styles throw, and so does any value
				// MatchesName rejects.
				if(BuiltIn)
					throw new System.ArgumentException("Can not renamed Built in Style");
				if(!Node.MatchesName(value))
					throw new System.ArgumentException("Invalid or Duplicate name");
			}
		}
		#endregion

		#region Trimming
		/// <summary>
		/// Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape. 
		/// </summary>
		public void ResetTrimming()
		{
			// Removes only a local trimming value and reports a change only when one existed.
			if(Node.HasAttribute(AttributeFlags.Trimming))
			{
				Node.RemoveAttribute(AttributeFlags.Trimming);
				OnStyleChanged( AttributeFlags.Trimming );
			}
		}
		
		[LocalizedDescription("Sets or retrieves how to trim characters from a string that does not completely fit into a layout shape.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public systemy.StringTrimming Trimming
		{
			get
			{
				return (systemy.StringTrimming)Node.GetAttribute(AttributeFlags.Trimming);
			}
			set
			{
				Node.SetAttribute(AttributeFlags.Trimming,value);
				OnStyleChanged( AttributeFlags.Trimming );
			}
		}
		#endregion
		#region Padding
		/// <summary>
		/// Gets or sets the spacing between cell content and its edges, in pixels.
		/// </summary>
		[LocalizedDescription("Gets or sets the spacing between cell content and its edges, in pixels.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public systemy.Printing.Margins Padding
		{
			get
			{
				// Read and written through Attributes; the setter raises no AttributeChanged.
				return (systemy.Printing.Margins )Attributes.GetAttribute(AttributeFlags.Padding);
			}
			set
			{
				Attributes.SetAttribute(AttributeFlags.Padding, value);
			}
		}
		#endregion
		#region Reset
		/// <summary>
		/// Resets the style to its default property values. 
		/// </summary>
		public void Reset()
		{
			// Every locally set attribute is cleared, but listeners receive a single event
			// carrying the Font flag.
			Node.ClearAttributes();
			OnStyleChanged( AttributeFlags.Font );
		}
		#endregion
		#region Serialization pruposes properties
		/// <summary>
		/// The name of the parent style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute]
		[Browsable(false)]
		protected string parent 
		{
			// Returns the parent node's name, or an empty string for a root; the setter only
			// records the name for AttachToFrame.
			get
			{
				string val=string.Empty;
				if(Node.GetParent()!=null)
					val=Node.GetParent().Name2;
				return val;
			}
			set
			{
				parentName=value;
			}
		}

		/// <summary>
		/// The name of this style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute("me")]
		[Browsable(false)]
		protected string NodeName
		{
			// Serialized under the XML attribute name "me"; the setter only records the name for
			// AttachToFrame.
			get
			{
				return Node.Name2;
			}
			set
			{
				styleName=value;
			}
		}

		/// <summary>
		/// The image occurred in BackgroundImage
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(0)]
		protected int backimgIdx
		{
			// The index of the background image in Owner.Images, or 0 when none is set locally;
			// the value is also cached in xml_backimg.
			get
			{
				xml_backimg=0;
				if(Node.HasAttribute(AttributeFlags.BackgroundImage))
				{
					systemy.Image img=(systemy.Image)Node.GetAttribute(AttributeFlags.BackgroundImage);
					xml_backimg=Owner.Images.FindImage(img);					
				}
				return xml_backimg;
			}
			set
			{
				xml_backimg=value;
			}
		}

		/// <summary>
		/// The image occurred in ForegroundImage
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute]
		[DefaultValue(0)]
		protected int foreimgIdx
		{
			// Same lookup for the foreground image; the setter only stores the index for
			// AttachToFrame.
			get
			{
				xml_foreimg=0;
				if(Node.HasAttribute(AttributeFlags.ForegroundImage))
				{
					systemy.Image img=(systemy.Image)Node.GetAttribute(AttributeFlags.ForegroundImage);
					xml_foreimg=Owner.Images.FindImage(img);					
				}
				return xml_foreimg;
			}
			set
			{
				xml_foreimg=value;
			}
		}
		#endregion
		/// <summary>
		/// Completes a deserialized style: sets the owner, finds or creates the node named by
		/// styleName, links it to the node named by parentName, rebuilds and subscribes the
		/// borders, then restores images from the recorded indexes. The serialization setters must
		/// already have run, since this reads parentName, styleName and the index fields.
		/// </summary>
		internal void AttachToFrame(ListBase.Frame frame)
		{
            this.Owner=frame;

            Attributes = frame.Styles2.GetOrCreateStyle(styleName);
            // An empty parentName leaves the node's parent as GetOrCreateStyle returned it.
            if (parentName.Length > 0 && Attributes!=null)
			{
                Attributes.SetParent(frame.Styles2.GetOrCreateStyle(parentName), false);
			}
			
            // Borders are rebuilt because Attributes was just replaced, and the old wrapper still
            // points at the previous node.
            borders = new CellBorders(this.Node);
			borders.BorderChanged+=new BorderChangedHandler(this.onBorderChanged);
				
			// Indexes are restored only when they fall between 1 and Count - 1. Assignments go
			// through the property setters, so each restored image raises AttributeChanged.
			if(xml_foreimg!=0 && Owner.Images!=null && xml_foreimg < Owner.Images.Count)
			{
				ForegroundImage= Owner.Images[xml_foreimg];
			}
			if(xml_backimg!=0 && Owner.Images!=null && xml_backimg < Owner.Images.Count)
			{
				BackgroundImage= Owner.Images[xml_backimg];
			}
		}
		#endregion
	}
}

/*
 * Marks a position in an XmlDocument as a scope node, an offset and the nodes to its left and
 * right, and moves, compares and converts such positions. FromMarkupPointer and ToMarkupPointer
 * translate between this form and a COM IMarkupPointer over the matching HTML document. Elements
 * are matched through ComHelper.y in one direction, and through the attribute named by
 * AttributeKeys.AttributeNames.a with getElementById in the other. Move and MoveTo step by
 * character or word through TryMoveUnit; for a pointer owned by a C1TextRange they also move the
 * first or last segment edge and drop segments the edge passes. Ordering operators compare tree
 * paths from GetPath, while == compares stored fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel.Internal.HTML;
namespace C1.Win.NormeRel
{
    public sealed class C1TextPointer : IEquatable<C1TextPointer>
    {
        private readonly NormeRel editor;
        /// <summary>
        /// Scope node of the position; when DomHelper.n holds for it, offset indexes into its
        /// Value, and a character move into it sets both neighbors to null.
        /// </summary>
        private XmlNode node;
        /// <summary>
        /// Neighbor on the left; when it is the scope node itself, GetPath treats the position as
        /// the scope's inner start.
        /// </summary>
        private XmlNode leftNode;
        /// <summary>
        /// Neighbor on the right; never used by GetPath, only by Equals, hashing, normalization and
        /// ToMarkupPointer.
        /// </summary>
        private XmlNode rightNode;
        private int offset;
        /// <summary>
        /// False for a range-owned pointer until a position is copied in, and after Invalidate;
        /// Move, the copy constructor and ToMarkupPointer reject an unpositioned pointer.
        /// </summary>
        private bool isPositioned;
        /// <summary>
        /// Range whose edge this pointer is, or null for a free pointer; when set, MoveTo and Move
        /// also update that range's segments.
        /// </summary>
        private C1TextRange owner;

        public int Offset {
            get {
                return this.offset;
            }
        }

        public XmlNode LeftNode {
            get {
                return this.leftNode;
            }
        }

        public XmlNode RightNode {
            get {
                return this.rightNode;
            }
        }

        public XmlNode Node {
            get {
                return this.node;
            }
        }

        internal bool IsPositioned {
            get {
                return this.isPositioned;
            }
        }

        internal NormeRel Editor {
            get {
                return this.editor;
            }
        }

        /// <summary>
        /// Builds a free, positioned pointer; the scope must be non-null and the offset
        /// non-negative, while the neighbors are stored as given without checks.
        /// </summary>
        internal C1TextPointer ( NormeRel editor, XmlNode currentScope, int offset, XmlNode leftNode, XmlNode rightNode ) {
            if ( currentScope == null ) {
                throw new ArgumentNullException ( "currentScope" );
            }
            if ( offset < 0 ) {
                throw new ArgumentOutOfRangeException ( "offset" );
            }
            this.editor = editor;
            this.node = currentScope;
            this.rightNode = rightNode;
            this.leftNode = leftNode;
            this.offset = offset;
            this.isPositioned = true;
            this.owner = null;
        }

        /// <summary>
        /// Copies another positioned pointer into a new free pointer; the owner is not copied, so
        /// the copy moves on its own.
        /// </summary>
        internal C1TextPointer ( NormeRel editor, C1TextPointer markupPointer ) {
            if ( markupPointer == null ) {
                throw new ArgumentNullException ( "markupPointer" );
            }
            if ( !markupPointer.IsPositioned ) {
                throw new ArgumentException();
            }
            this.CopyFrom ( markupPointer );
            this.editor = editor;
            this.node = markupPointer.Node;
            this.rightNode = markupPointer.RightNode;
            this.leftNode = markupPointer.LeftNode;
            this.offset = markupPointer.Offset;
            this.isPositioned = true;
            this.owner = null;
        }

        /// <summary>
        /// Builds a range-owned edge that starts unpositioned with a null node; MoveTo must place
        /// it before Move accepts it.
        /// </summary>
        internal C1TextPointer ( NormeRel editor, C1TextRange owner ) {
            if ( editor == null ) {
                throw new ArgumentNullException ( "editor" );
            }
            if ( owner == null ) {
                throw new ArgumentNullException ( "owner" );
            }
            this.editor = editor;
            this.owner = owner;
        }

        /// <summary>
        /// A pointer that is the owner's Start (compared by reference) acts as the start edge, any
        /// other as the end edge. With no owner or no segments it returns at once, so an
        /// unpositioned edge stays unpositioned.
        /// </summary>
        private void MoveToInRange ( C1TextPointer target ) {
            if ( ! ( this.owner == null ? false : this.owner.SegmentCount > 0 ) ) {
                return;
            }
            bool isStart = ( object ) this == ( object ) this.owner.Start;
            // Start edge: drop leading segments whose aj_ lies before target, keeping at least
            // one; with three segments and target past the aj_ of the first two, segments 0 and 1
            // go and the old third becomes segment 0.
            if ( this.owner.SegmentCount > 1 & isStart ) {
                while ( this.owner.SegmentCount > 1 && target > this.owner[0].aj_ ) {
                    this.owner.RemoveSegment ( 0, false );
                }
            } else if ( this.owner.SegmentCount > 1 && !isStart ) {
                // End edge: the mirror case, dropping trailing segments whose ai_ lies after
                // target.
                while ( this.owner.SegmentCount > 1 && target < this.owner[this.owner.SegmentCount - 1].ai_ ) {
                    this.owner.RemoveSegment ( this.owner.SegmentCount - 1, false );
                }
            }
            ( isStart ? this.owner[0].ai_ : this.owner[this.owner.SegmentCount - 1].aj_ ).CopyFrom ( target );
            this.CopyFrom ( target );
        }

        /// <summary>
        /// Moves the outer segment's edge pointer rather than this one, then copies its position
        /// back, so the range and this pointer stay equal.
        /// </summary>
        private void MoveInRange ( MoveUnit unit, int count ) {
            if ( ! ( this.owner == null ? false : this.owner.SegmentCount > 0 ) ) {
                return;
            }
            bool isStart = ( object ) this == ( object ) this.owner.Start;
            // True for a start edge with count zero or less and for an end edge with count zero or
            // more; in these cases, and when only one segment exists, the edge moves by count
            // directly with no segment removed.
            bool shrinks = isStart && count <= 0 || !isStart && ! ( count < 0 );
            C1TextPointer edge = isStart ? this.owner[0].ai_ : this.owner[this.owner.SegmentCount - 1].aj_;
            if ( this.owner.SegmentCount == 1 | shrinks ) {
                edge.Move ( unit, count );
                this.CopyFrom ( edge );
                return;
            }
            // Start edge moving forward one unit at a time, stopping early if a step fails. Once
            // the edge reaches segment 0's aj_, that segment is removed and the remaining steps
            // continue from the new segment 0's ai_. With count 3 and the end reached on step 2,
            // the edge ends one unit past the next segment's ai_.
            if ( isStart ) {
                for ( int steps = count, i = 0; i < steps; i++ ) {
                    if ( !edge.TryMoveUnit ( unit, true ) ) {
                        break;
                    }
                    if ( this.owner.SegmentCount > 1 && edge >= this.owner[0].aj_ ) {
                        this.owner.RemoveSegment ( 0, false );
                        edge = this.owner[0].ai_;
                    }
                }
                this.CopyFrom ( edge );
                return;
            }
            // End edge moving backward: the mirrored scheme with -count steps, removing the last
            // segment once the edge reaches its ai_.
            if ( !isStart ) {
                for ( int steps = -count, i = 0; i < steps; i++ ) {
                    if ( !edge.TryMoveUnit ( unit, false ) ) {
                        break;
                    }
                    if ( this.owner.SegmentCount > 1 && edge <= this.owner[this.owner.SegmentCount - 1].ai_ ) {
                        this.owner.RemoveSegment ( this.owner.SegmentCount - 1, false );
                        edge = this.owner[this.owner.SegmentCount - 1].aj_;
                    }
                }
                this.CopyFrom ( edge );
            }
        }

        /// <summary>
        /// Clears the position and marks the pointer unpositioned; the owner link is kept.
        /// </summary>
        internal void Invalidate() {
            this.isPositioned = false;
            this.node = null;
            this.rightNode = null;
            this.leftNode = null;
            this.offset = 0;
        }

        /// <summary>
        /// A free pointer copies the position outright and becomes positioned; an owned one goes
        /// through MoveToInRange.
        /// </summary>
        public void MoveTo ( C1TextPointer markupPointer ) {
            if ( this.owner == null ) {
                this.CopyFrom ( markupPointer );
                return;
            }
            this.MoveToInRange ( markupPointer );
        }

        /// <summary>
        /// Requires a positioned pointer. A free pointer takes as many single steps as the absolute
        /// value of count, forward when count is positive, and stops at the first step TryMoveUnit
        /// reports as impossible; count 0 does nothing.
        /// </summary>
        public void Move ( MoveUnit moveUnitAction, int count ) {
            if ( !this.IsPositioned ) {
                throw new ArgumentException();
            }
            if ( this.owner == null ) {
                for ( int steps = count >= 0 ? count : -count, i = 0; i < steps; i++ ) {
                    if ( !this.TryMoveUnit ( moveUnitAction, ( count > 0 ) ) ) {
                        break;
                    }
                }
                return;
            }
            this.MoveInRange ( moveUnitAction, count );
        }

        /// <summary>
        /// Takes one step and returns whether it happened; on false the pointer is left unchanged.
        /// Only Character, StartOfWord and EndOfWord are handled, and any other unit returns false.
        /// </summary>
        internal bool TryMoveUnit ( MoveUnit unit, bool forward ) {
            XmlElement root = this.node.OwnerDocument.DocumentElement;
            XmlElement body = DomHelper.au ( this.node.OwnerDocument );
            XmlNode before = this.leftNode;
            XmlNode after = this.rightNode;
            if ( unit == MoveUnit.Character ) {
                // Inside a DomHelper.n scope, a character step only moves the offset within Value.
                // At either end it leaves the node, taking the node and its DomHelper.u or
                // DomHelper.w neighbor (bounded by body) as the gap to search from.
                if ( DomHelper.n ( this.node ) ) {
                    if ( forward && this.offset < this.node.Value.Length ) {
                        this.offset++;
                        return true;
                    }
                    if ( !forward && this.offset > 0 ) {
                        this.offset--;
                        return true;
                    }
                    if ( forward ) {
                        before = this.node;
                        after = DomHelper.u ( this.node, body, false );
                    } else {
                        before = DomHelper.w ( this.node, body, false );
                        after = this.node;
                    }
                } else if ( DomHelper.o ( forward ? this.leftNode : this.rightNode ) ) {
                    before = forward ? this.leftNode : DomHelper.w ( this.rightNode, body, false );
                    after = forward ? DomHelper.u ( this.leftNode, body, false ) : this.rightNode;
                }
                // charOffset is how far into the landing node the step goes: 1 by default, 0 once
                // the walk passes a node whose lowercase name is in DocumentElements.ctr,
                // ComHelper.cew or ComHelper.cev, so crossing such a node counts as the step
                // itself.
                int charOffset = 1;
                XmlNode candidate = forward ? after : before;
                // Walks in the move direction, bounded by root, until it reaches a DomHelper.o
                // node or a DomHelper.n node with non-empty Value; reaching null, root or body
                // ends the walk with no target, and the method falls through to false.
                while ( candidate != null && ( ( object ) candidate != ( object ) root && ( object ) candidate != ( object ) body ) ) {
                    if ( DomHelper.o ( candidate ) || DomHelper.n ( candidate ) && !string.IsNullOrEmpty ( candidate.Value ) ) {
                        break;
                    }
                    string name = candidate.Name.ToLowerInvariant();
                    if ( charOffset != 0 ) {
                        if ( DocumentElements.ctr.Contains ( name ) || ComHelper.cew.Contains ( name ) || ComHelper.cev.Contains ( name ) || DomHelper.o ( candidate ) ) {
                            charOffset = 0;
                        }
                    }
                    if ( forward ) {
                        candidate = DomHelper.u ( candidate, root, true );
                    } else {
                        candidate = DomHelper.w ( candidate, root, true );
                    }
                }
                if ( DomHelper.o ( candidate ) || DomHelper.n ( candidate ) && !string.IsNullOrEmpty ( candidate.Value ) ) {
                    if ( DomHelper.o ( candidate ) ) {
                        // A DomHelper.o target becomes a gap in its parent: forward lands after it
                        // when charOffset is 1 and before it when 0, backward the reverse, and a
                        // missing sibling is replaced by the parent.
                        bool placeBefore = forward == ( charOffset == 0 );
                        this.node = candidate.ParentNode;
                        this.leftNode = ( placeBefore ? ( candidate.PreviousSibling != null ? candidate.PreviousSibling : candidate.ParentNode ) : candidate );
                        this.rightNode = ( placeBefore ? candidate : ( candidate.NextSibling != null ? candidate.NextSibling : candidate.ParentNode ) );
                    } else {
                        // A text target takes charOffset from its start going forward or from its
                        // end going backward: entering Value "abc" gives 1 forward and 2 backward,
                        // or 0 and 3 after a listed node was crossed.
                        this.node = candidate;
                        this.leftNode = null;
                        this.rightNode = null;
                        this.offset = ( forward ? charOffset : ( this.node.Value.Length - charOffset ) );
                    }
                    return true;
                }
            } else {
                // Word units always report success even if nothing moved, so a Move loop over them
                // runs every step.
                if ( unit == MoveUnit.StartOfWord ) {
                    this.MoveToWordStart ( forward );
                    return true;
                }
                if ( unit == MoveUnit.EndOfWord ) {
                    this.MoveToWordEnd ( forward );
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Equality compares the four position fields through Equals; owner and the positioned flag
        /// play no part, and two nulls are equal.
        /// </summary>
        public static bool operator != ( C1TextPointer markupPointer1, C1TextPointer markupPointer2 ) {
            return !object.Equals ( markupPointer1, markupPointer2 );
        }

        public static bool operator == ( C1TextPointer markupPointer1, C1TextPointer markupPointer2 ) {
            return object.Equals ( markupPointer1, markupPointer2 );
        }

        public bool Equals ( C1TextPointer markupPointer ) {
            return markupPointer != null && markupPointer.offset == this.offset && object.Equals ( this.node, markupPointer.node ) && object.Equals ( this.leftNode, markupPointer.leftNode ) && object.Equals ( this.rightNode, markupPointer.rightNode );
        }

        public override bool Equals ( object obj ) {
            return ( object ) this == obj || this.Equals ( obj as C1TextPointer );
        }

        /// <summary>
        /// Combines node, both neighbors and offset with multiplier 29, the same fields Equals
        /// compares.
        /// </summary>
        public override int GetHashCode() {
            int hash = this.node.GetHashCode();
            hash = 29 * hash + ( this.leftNode != null ? this.leftNode.GetHashCode() : 0 );
            hash = 29 * hash + ( this.rightNode != null ? this.rightNode.GetHashCode() : 0 );
            hash = 29 * hash + this.offset;
            return hash;
        }

        /// <summary>
        /// Ordering uses GetPath, which never reads rightNode, so pointers differing only in
        /// rightNode are both &lt;= and &gt;= each other while == is false.
        /// </summary>
        public static bool operator < ( C1TextPointer markupPointer1, C1TextPointer markupPointer2 ) {
            return markupPointer1.IsLessThan ( markupPointer2 );
        }

        public static bool operator <= ( C1TextPointer markupPointer1, C1TextPointer markupPointer2 ) {
            return markupPointer1.IsLessOrEqual ( markupPointer2 );
        }

        public static bool operator > ( C1TextPointer markupPointer1, C1TextPointer markupPointer2 ) {
            return markupPointer1.IsGreaterThan ( markupPointer2 );
        }

        public static bool operator >= ( C1TextPointer markupPointer1, C1TextPointer markupPointer2 ) {
            return markupPointer1.IsGreaterOrEqual ( markupPointer2 );
        }

        /// <summary>
        /// Same position if the fields match, or if NormalizeLeft(true) copies of both have
        /// matching fields; neither pointer is modified.
        /// </summary>
        internal bool IsSamePosition ( C1TextPointer other ) {
            if ( this.Equals ( other ) ) {
                return true;
            }
            return object.Equals ( this.GetNormalized(), other.GetNormalized() );
        }

        internal bool IsLessThan ( C1TextPointer other ) {
            return this.GetPath() < other.GetPath();
        }

        internal bool IsGreaterThan ( C1TextPointer other ) {
            return this.GetPath() > other.GetPath();
        }

        internal bool IsLessOrEqual ( C1TextPointer other ) {
            return this.GetPath() <= other.GetPath();
        }

        internal bool IsGreaterOrEqual ( C1TextPointer other ) {
            return this.GetPath() >= other.GetPath();
        }

        /// <summary>
        /// Rewrites the position by climbing ancestors and, when deep is set, descending into the
        /// last content before the spot. Positions in html, at body's inner start, or inside a
        /// DomHelper.n node at a non-zero offset where ar is false are left as they are.
        /// </summary>
        internal void NormalizeLeft ( bool deep ) {
            if ( this.node == null || this.node.Name == "html" ) {
                return;
            }
            if ( this.node.Name == "body" && ( object ) this.node == ( object ) this.leftNode ) {
                return;
            }
            if ( DomHelper.n ( this.node ) && this.offset > 0 && !this.editor.DocumentProcessorInstance.ar ( this.node ) ) {
                return;
            }
            XmlNode current = this.node;
            XmlNode parent = this.node;
            XmlNode start = null;
            // Climb when the scope satisfies DomHelper.n, the pointer is at the scope's inner
            // start, or rightNode is a distinct node for which aq(..., false, false) returns null.
            bool climb = DomHelper.n ( this.node ) || ( object ) this.node == ( object ) this.leftNode || ( this.rightNode != null && ( object ) this.node != ( object ) this.rightNode && this.editor.DocumentProcessorInstance.aq ( this.rightNode, false, false ) == null );
            if ( climb ) {
                // Climb to the first node, starting with the scope itself, that satisfies
                // ComHelper.cf or gets a non-null aq result.
                while ( current != null && ( !ComHelper.cf ( current ) && this.editor.DocumentProcessorInstance.aq ( current, false, false ) == null ) ) {
                    current = current.ParentNode;
                }
                if ( current != null ) {
                    // A ComHelper.cf node ends the climb: the pointer moves to its inner start,
                    // with rightNode its first child for which ar is false.
                    if ( ComHelper.cf ( current ) ) {
                        this.offset = 0;
                        this.node = current;
                        this.rightNode = current.FirstChild;
                        while ( this.rightNode != null && this.editor.DocumentProcessorInstance.ar ( this.rightNode ) ) {
                            this.rightNode = this.rightNode.NextSibling;
                        }
                        this.leftNode = current;
                        return;
                    }
                    // Without deep, the pointer sits just before the found ancestor in its parent;
                    // with deep, the descent starts from that ancestor's previous sibling.
                    if ( !deep ) {
                        this.offset = 0;
                        this.node = current.ParentNode;
                        this.rightNode = current;
                        this.leftNode = ( current.PreviousSibling == null ? this.node : current.PreviousSibling );
                        return;
                    }
                    start = current.PreviousSibling;
                    parent = current.ParentNode;
                }
            } else if ( ( object ) this.node == ( object ) this.rightNode ) {
                start = this.rightNode;
            } else {
                start = this.leftNode;
            }
            // Both the non-climb path and a climb that found no ancestor stop here unless deep is
            // set.
            if ( !deep ) {
                return;
            }
            // Descends through last children, passing each through SkipWhitespaceText, until a
            // childless node or one whose name DomHelper.bh accepts. If start is an element for
            // which bh is false and whose last child is a DomHelper.n node with Value "xy", the
            // pointer ends in that node at offset 2.
            XmlNode last = start;
            this.SkipWhitespaceText ( ref last, true );
            while ( last != null && ( last.LastChild != null && !DomHelper.bh ( last.Name ) ) ) {
                last = last.LastChild;
                this.SkipWhitespaceText ( ref last, true );
            }
            bool isText = last != null && DomHelper.n ( last );
            this.offset = ( isText && !string.IsNullOrEmpty ( last.Value ) ? last.Value.Length : 0 );
            if ( last != null ) {
                this.node = ( isText ? last : last.ParentNode );
                this.leftNode = ( isText ? null : last );
                this.rightNode = ( isText ? null : ( ( last.NextSibling != null ) ? last.NextSibling : last.ParentNode ) );
                return;
            }
            // With nothing to descend into, the pointer goes to the inner start of parent's
            // parent, with rightNode parent's next sibling or parent itself.
            if ( parent != null ) {
                this.node = parent.ParentNode;
                this.leftNode = this.node;
                this.rightNode = ( ( parent.NextSibling != null ) ? parent.NextSibling : parent );
            }
        }

        /// <summary>
        /// The mirror of NormalizeLeft, using aq with true and first-child descents. A DomHelper.n
        /// scope for which ar is false is left alone unless offset is at or past its Value length.
        /// </summary>
        internal void NormalizeRight ( bool deep ) {
            if ( this.node == null || this.node.Name == "html" ) {
                return;
            }
            if ( this.node.Name == "body" && ( object ) this.node == ( object ) this.rightNode ) {
                return;
            }
            if ( DomHelper.n ( this.node ) && !this.editor.DocumentProcessorInstance.ar ( this.node ) ) {
                int length = this.node.Value.Length;
                if ( this.offset < length ) {
                    return;
                }
            }
            XmlNode current = this.node;
            XmlNode parent = this.node;
            XmlNode start = null;
            bool climb = DomHelper.n ( this.node ) || ( object ) this.node == ( object ) this.rightNode || ( this.leftNode != null && ( object ) this.node != ( object ) this.leftNode && this.editor.DocumentProcessorInstance.aq ( this.leftNode, true, false ) == null );
            if ( climb ) {
                while ( current != null && ( !ComHelper.cf ( current ) && this.editor.DocumentProcessorInstance.aq ( current, true, false ) == null ) ) {
                    current = current.ParentNode;
                }
                if ( current != null ) {
                    if ( ComHelper.cf ( current ) ) {
                        this.offset = 0;
                        this.node = current;
                        this.leftNode = current.LastChild;
                        while ( this.leftNode != null && this.editor.DocumentProcessorInstance.ar ( this.leftNode ) ) {
                            this.leftNode = this.leftNode.PreviousSibling;
                        }
                        this.rightNode = current;
                        return;
                    }
                    if ( !deep ) {
                        this.offset = 0;
                        this.node = current.ParentNode;
                        this.leftNode = current;
                        this.rightNode = ( current.NextSibling == null ? this.node : current.NextSibling );
                        return;
                    }
                    start = current.NextSibling;
                    parent = current.ParentNode;
                }
            } else if ( ( object ) this.node == ( object ) this.leftNode ) {
                start = this.leftNode;
            } else {
                start = this.rightNode;
            }
            if ( !deep ) {
                return;
            }
            XmlNode first = start;
            this.SkipWhitespaceText ( ref first, false );
            while ( first != null && ( first.FirstChild != null && !DomHelper.bh ( first.Name ) ) ) {
                // A colgroup element, matched in any case, is stepped over to its next sibling
                // before the descent continues.
                if ( string.Compare ( first.Name, "colgroup", true ) == 0 ) {
                    first = first.NextSibling;
                }
                parent = first;
                first = first.FirstChild;
                this.SkipWhitespaceText ( ref first, false );
            }
            bool isText = first != null && DomHelper.n ( first );
            // The deep right form always ends at offset 0: the start of a text node, or just
            // before the element found.
            this.offset = 0;
            if ( first != null ) {
                this.node = ( isText ? first : first.ParentNode );
                this.rightNode = ( isText ? null : first );
                this.leftNode = ( isText ? null : ( ( first.PreviousSibling != null ) ? first.PreviousSibling : first.ParentNode ) );
                return;
            }
            // With nothing to descend into, the pointer goes to the inner end of parent's parent,
            // with leftNode parent's previous sibling or parent itself.
            if ( parent != null ) {
                this.node = parent.ParentNode;
                this.rightNode = this.node;
                this.leftNode = ( ( parent.PreviousSibling != null ) ? parent.PreviousSibling : parent );
            }
        }

        /// <summary>
        /// Returns null when ComHelper.y finds no XML match for the scope, or for a neighbor
        /// element that the chosen case looks up. Both neighbors are first read without moving,
        /// with count -1, and the case depends on which sides report an element or a text context.
        /// </summary>
        internal static C1TextPointer FromMarkupPointer ( NormeRel editor, IMarkupPointer markupPointer, XmlDocument xmlDocument ) {
            IHTMLElement scopeElement, leftElement, rightElement;
            XmlElement xmlElement;
            XmlNode currentNode;
            XmlNode leftXmlNode = null;
            XmlNode rightXmlNode = null;
            string leftText, rightText;
            int leftCount = -1;
            int rightCount = -1;
            int textOffset = 0;
            markupPointer.CurrentScope ( out scopeElement );
            bool found = ComHelper.y ( xmlDocument, out xmlElement, scopeElement );
            if ( !found ) {
                return null;
            }
            currentNode = xmlElement;
            MARKUP_CONTEXT_TYPE leftContext, rightContext;
            bool move = false;
            markupPointer.Left ( move, out leftContext, out leftElement, ref leftCount, out leftText );
            markupPointer.Right ( move, out rightContext, out rightElement, ref rightCount, out rightText );
            C1TextPointer result;
            // Elements on both sides: if both neighbors and the scope map to one node, the
            // position descends through any chain of only children. A DomHelper.n end node gets
            // null neighbors; any other end node gets its parent as both neighbors; the offset
            // stays 0.
            if ( leftElement != null && rightElement != null ) {
                found = ComHelper.y ( xmlDocument, out xmlElement, leftElement );
                if ( found ) {
                    leftXmlNode = xmlElement;
                    found = ComHelper.y ( xmlDocument, out xmlElement, rightElement );
                    rightXmlNode = xmlElement;
                }
                if ( ( object ) leftXmlNode == ( object ) rightXmlNode && ( object ) leftXmlNode == ( object ) currentNode ) {
                    XmlNode descendant = currentNode;
                    while ( descendant.ChildNodes.Count == 1 ) {
                        descendant = descendant.FirstChild;
                    }
                    if ( ( object ) descendant != ( object ) currentNode ) {
                        currentNode = descendant;
                        if ( DomHelper.n ( currentNode ) ) {
                            leftXmlNode = null;
                            rightXmlNode = null;
                        } else {
                            leftXmlNode = currentNode.ParentNode;
                            rightXmlNode = currentNode.ParentNode;
                        }
                    }
                }
            } else if ( leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text || rightContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ) {
                // Text on a side: textOffset is the count the Left call returned, and textIndex
                // counts text contexts passed while walking left to the scope start, starting at 1
                // when the text lies only to the right. This walk may move the caller's markup
                // pointer.
                textOffset = leftCount;
                int textIndex = ( leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ) ? 0 : 1;
                move = true;
                // The leftward walk is capped at 10000 steps; on running out it re-reads the
                // pointer's state, breaks into an attached debugger and stops.
                int guard = 10000;
                while ( ( object ) leftElement != ( object ) scopeElement ) {
                    leftCount = -1;
                    markupPointer.Left ( move, out leftContext, out leftElement, ref leftCount, out leftText );
                    if ( leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ) {
                        textIndex++;
                    }
                    if ( --guard < 0 ) {
                        IHTMLElement scope;
                        markupPointer.CurrentScope ( out scope );
                        bool positioned;
                        markupPointer.IsPositioned ( out positioned );
                        leftCount = -1;
                        markupPointer.Left ( false, out leftContext, out leftElement, ref leftCount, out leftText );
                        rightCount = -1;
                        markupPointer.Right ( false, out rightContext, out rightElement, ref rightCount, out rightText );
                        if ( System.Diagnostics.Debugger.IsAttached ) {
                            System.Diagnostics.Debugger.Break();
                        }
                        break;
                    }
                }
                // Picks the textIndex-th descendant of the scope in DomHelper.u order that is a
                // Text node or a whitespace node holding more than CR and LF; textIndex 0 takes
                // the first child, 2 the second such node.
                XmlNode child = currentNode.FirstChild;
                int counted;
                for ( counted = 0; counted < textIndex && ( ( object ) child != ( object ) currentNode && child != null ); child = DomHelper.u ( child, currentNode, true ) ) {
                    if ( child.NodeType == XmlNodeType.Text || ( ( child.NodeType == XmlNodeType.Whitespace || child.NodeType == XmlNodeType.SignificantWhitespace ) && child.Value.Trim ( new char[] {'\r','\n'} ).Length > 0 ) ) {
                        counted++;
                        if ( counted >= textIndex ) {
                            break;
                        }
                    }
                }
                currentNode = child;
            } else if ( leftContext == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None ) {
                found = ComHelper.y ( xmlDocument, out xmlElement, rightElement );
                rightXmlNode = xmlElement;
                currentNode = xmlElement;
            } else {
                // Otherwise the right side must report nothing, and the left neighbor element
                // becomes both the scope and leftNode; any other mix throws
                // InvalidOperationException.
                if ( rightContext != MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None ) {
                    throw new InvalidOperationException();
                }
                found = ComHelper.y ( xmlDocument, out xmlElement, leftElement );
                leftXmlNode = xmlElement;
                currentNode = xmlElement;
            }
            result = null;
            if ( found ) {
                result = new C1TextPointer ( editor, currentNode, textOffset, leftXmlNode, rightXmlNode );
            }
            return result;
        }

        /// <summary>
        /// Creates a COM markup pointer and moves it next to the matched HTML element, then refines
        /// it to the text run and offset for a DomHelper.n scope. If placement fails, the new
        /// markup pointer is returned as it stands.
        /// </summary>
        internal static IMarkupPointer ToMarkupPointer ( C1TextPointer xmlMarkupPointer, IHTMLDocument3 htmlDocument ) {
            if ( htmlDocument == null ) {
                throw new ArgumentNullException ( "htmlDocument" );
            }
            if ( xmlMarkupPointer == null ) {
                throw new ArgumentNullException ( "xmlMarkupPointer" );
            }
            if ( !xmlMarkupPointer.IsPositioned ) {
                throw new ArgumentException();
            }
            IMarkupPointer pointer;
            int hr = ( htmlDocument as IMarkupServices ).CreateMarkupPointer ( out pointer );
            XmlElement element;
            ScaleMode position;
            bool isText = DomHelper.n ( xmlMarkupPointer.Node );
            bool isEmptyElement = !isText && ( object ) xmlMarkupPointer.Node == ( object ) xmlMarkupPointer.LeftNode && ( object ) xmlMarkupPointer.LeftNode == ( object ) xmlMarkupPointer.RightNode;
            // Anchor and adjacency are chosen in order. A DomHelper.n scope anchors on its parent
            // with Value1; a scope equal to both neighbors anchors on itself with Value1. Next
            // comes an element left neighbor (Value3 if it differs from the scope, else Value1),
            // then an element right neighbor (Value0 or Value2 likewise), then two DomHelper.n
            // neighbors on the scope. Anything else throws.
            if ( isText ) {
                position = ScaleMode.Value1;
                element = ( xmlMarkupPointer.Node.ParentNode as XmlElement );
            } else if ( isEmptyElement ) {
                position = ScaleMode.Value1;
                element = ( xmlMarkupPointer.Node as XmlElement );
            } else if ( xmlMarkupPointer.LeftNode != null && xmlMarkupPointer.LeftNode.NodeType == XmlNodeType.Element ) {
                position = ( ( ( object ) xmlMarkupPointer.LeftNode != ( object ) xmlMarkupPointer.Node ) ? ScaleMode.Value3 : ScaleMode.Value1 );
                element = ( xmlMarkupPointer.LeftNode as XmlElement );
            } else if ( xmlMarkupPointer.RightNode != null && xmlMarkupPointer.RightNode.NodeType == XmlNodeType.Element ) {
                position = ( ( ( object ) xmlMarkupPointer.RightNode != ( object ) xmlMarkupPointer.Node ) ? ScaleMode.Value0 : ScaleMode.Value2 );
                element = ( xmlMarkupPointer.RightNode as XmlElement );
            } else if ( DomHelper.n ( xmlMarkupPointer.LeftNode ) && DomHelper.n ( xmlMarkupPointer.RightNode ) ) {
                position = ScaleMode.Value1;
                element = ( xmlMarkupPointer.Node as XmlElement );
            } else {
                throw new InvalidOperationException();
            }
            string id = element.GetAttribute ( AttributeKeys.AttributeNames.a );
            IHTMLDocument2 document2 = ( htmlDocument as IHTMLDocument2 );
            // An html anchor maps to the document body, and any other is looked up by id with the
            // attribute's value; no match sets hr to 1, so the method returns early.
            IHTMLElement htmlElement = ( ( element.Name == "html" ) ? document2.body : htmlDocument.getElementById ( id ) );
            hr = ( ( htmlElement != null ) ? pointer.MoveAdjacentToElement ( htmlElement, ( int ) position ) : 1 );
            // If placement returns that specific error code for Value1 or Value2, it is retried
            // with adjacency 0 or 3 respectively.
            if ( htmlElement != null && hr == -2147024809 ) {
                if ( position == ScaleMode.Value1 || position == ScaleMode.Value2 ) {
                    hr = pointer.MoveAdjacentToElement ( htmlElement, ( position == ScaleMode.Value1 ) ? 0 : 3 );
                }
            }
            if ( hr != 0 ) {
                return pointer;
            }
            // Counts text-like nodes from the anchor up to and including the target, then advances
            // over text contexts until it stands just before the matching run or meets the
            // anchor's exit scope. A target that is the second text node gives textCount 2: the
            // first run is peeked and stepped over, the second only peeked.
            if ( isText ) {
                int textCount = 0;
                XmlNode target = xmlMarkupPointer.Node;
                XmlNode walker = element;
                while ( ( object ) walker != ( object ) target ) {
                    walker = DomHelper.u ( walker, target, true );
                    if ( walker.NodeType == XmlNodeType.Text || ( ( walker.NodeType == XmlNodeType.Whitespace || walker.NodeType == XmlNodeType.SignificantWhitespace ) && walker.Value.Trim ( new char[] {'\r','\n'} ).Length > 0 ) ) {
                        textCount++;
                    }
                }
                int passed = 0;
                while ( passed < textCount ) {
                    int count = -1;
                    string text;
                    IHTMLElement contextElement;
                    MARKUP_CONTEXT_TYPE context;
                    pointer.Right ( false, out context, out contextElement, ref count, out text );
                    if ( contextElement != null ) {
                        if ( string.Compare ( contextElement.id, htmlElement.id, true ) == 0 && context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope ) {
                            break;
                        }
                        ComHelper.ac ( contextElement );
                    }
                    if ( context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ) {
                        passed++;
                    }
                    if ( passed < textCount ) {
                        count = -1;
                        pointer.Right ( true, out context, out contextElement, ref count, out text );
                        if ( contextElement != null ) {
                            ComHelper.ac ( contextElement );
                        }
                    }
                }
                // Takes one MoveUnit(1) call per offset character; if that ends in a scope that
                // ComHelper.ak does not relate to the starting scope, the pointer returns to
                // adjacency 2 of the starting scope.
                int textOffset = xmlMarkupPointer.Offset;
                if ( textOffset > 0 ) {
                    IHTMLElement startScope;
                    pointer.CurrentScope ( out startScope );
                    for ( int i = 0; i < textOffset; i++ ) {
                        pointer.MoveUnit ( 1 );
                    }
                    IHTMLElement endScope;
                    pointer.CurrentScope ( out endScope );
                    if ( startScope != null && ( object ) startScope != ( object ) endScope ) {
                        if ( endScope == null || !ComHelper.ak ( endScope, startScope ) ) {
                            pointer.MoveAdjacentToElement ( startScope, 2 );
                        }
                    }
                    if ( startScope != null ) {
                        ComHelper.ac ( startScope );
                    }
                    if ( endScope != null ) {
                        ComHelper.ac ( endScope );
                    }
                }
            }
            ComHelper.ac ( htmlElement );
            return pointer;
        }

        /// <summary>
        /// Acts only inside a DomHelper.n node, treating a null Value as empty. Forward it skips
        /// the rest of the word and then the following separators; backward it skips the preceding
        /// separators and then the word. Hitting either end of Value continues in the adjacent text
        /// node, and the flags carry a run across nodes. In "ab cd", forward from 0 stops at 3, and
        /// backward from 3 reaches 0 and then continues into the previous text.
        /// </summary>
        private void MoveToWordStart ( bool forward ) {
            if ( !DomHelper.n ( this.node ) ) {
                return;
            }
            bool done = false;
            bool skippedSeparator = false;
            bool skippedLetter = false;
            while ( !done ) {
                string text = "";
                if ( this.node.Value != null ) {
                    text = this.node.Value;
                }
                int limit = forward ? text.Length : 0;
                if ( forward ) {
                    if ( !skippedSeparator ) {
                        while ( this.offset < limit && char.IsLetterOrDigit ( text, this.offset ) ) {
                            this.offset++;
                        }
                    }
                    while ( this.offset < limit && !char.IsLetterOrDigit ( text, this.offset ) ) {
                        this.offset++;
                        skippedSeparator = true;
                    }
                } else {
                    if ( !skippedLetter ) {
                        while ( this.offset > 0 && !char.IsLetterOrDigit ( text, this.offset - 1 ) ) {
                            this.offset--;
                        }
                    }
                    while ( this.offset > 0 && char.IsLetterOrDigit ( text, this.offset - 1 ) ) {
                        this.offset--;
                        skippedLetter = true;
                    }
                }
                if ( this.offset == limit ) {
                    if ( !this.MoveToAdjacentText ( forward ) ) {
                        done = true;
                    }
                } else {
                    done = true;
                }
            }
        }

        /// <summary>
        /// Forward it skips letters and digits to the end of the word and stays put on a separator;
        /// backward it skips back over the word, then the separators before it. In "ab cd", forward
        /// from 0 and backward from 5 both stop at 2, and a run reaching the node's end continues
        /// in adjacent text.
        /// </summary>
        private void MoveToWordEnd ( bool forward ) {
            if ( !DomHelper.n ( this.node ) ) {
                return;
            }
            bool done = false;
            bool skippedSeparator = false;
            while ( !done ) {
                string text = "";
                if ( this.node.Value != null ) {
                    text = this.node.Value;
                }
                int limit = forward ? text.Length : 0;
                if ( forward ) {
                    while ( this.offset < limit && char.IsLetterOrDigit ( text, this.offset ) ) {
                        this.offset++;
                    }
                } else {
                    if ( !skippedSeparator ) {
                        while ( this.offset > 0 && char.IsLetterOrDigit ( text, this.offset - 1 ) ) {
                            this.offset--;
                        }
                    }
                    while ( this.offset > 0 && !char.IsLetterOrDigit ( text, this.offset - 1 ) ) {
                        skippedSeparator = true;
                        this.offset--;
                    }
                }
                if ( this.offset == limit ) {
                    if ( !this.MoveToAdjacentText ( forward ) ) {
                        done = true;
                    }
                } else {
                    done = true;
                }
            }
        }

        /// <summary>
        /// Takes the next or previous node in DomHelper.u or DomHelper.w order (bounded by body),
        /// replacing it with its last child going forward or first child going backward while
        /// editor.ax accepts its name. A DomHelper.n result receives the pointer at offset 0
        /// forward or at the Value length backward; only node and offset change. Otherwise it
        /// returns false with nothing changed.
        /// </summary>
        private bool MoveToAdjacentText ( bool forward ) {
            XmlNode body = DomHelper.au ( this.node.OwnerDocument );
            XmlNode next = forward ? DomHelper.u ( this.node, body, true ) : DomHelper.w ( this.node, body, true );
            while ( next != null && this.editor.ax ( next.Name ) ) {
                XmlNode child = forward ? next.LastChild : next.FirstChild;
                next = child;
            }
            if ( next != null && DomHelper.n ( next ) ) {
                this.node = next;
                this.offset = ( forward ? 0 : next.Value.Length );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the four position fields and marks the pointer positioned; editor and owner keep
        /// their own values.
        /// </summary>
        private void CopyFrom ( C1TextPointer source ) {
            this.node = source.Node;
            this.rightNode = source.RightNode;
            this.leftNode = source.LeftNode;
            this.offset = source.Offset;
            this.isPositioned = true;
        }

        /// <summary>
        /// Works on a free copy, so the receiver is not normalized; the copy constructor throws if
        /// this pointer is unpositioned.
        /// </summary>
        private C1TextPointer GetNormalized() {
            C1TextPointer normalized = new C1TextPointer ( this.editor, this );
            normalized.NormalizeLeft ( true );
            return normalized;
        }

        /// <summary>
        /// Builds a root-first key: DomHelper.x of each ancestor from the root down, then the spot
        /// in the scope. That spot is the offset for a DomHelper.n scope, 0 at the scope's inner
        /// start, and otherwise DomHelper.x of leftNode plus 1. Entries are added leaf first, then
        /// reversed.
        /// </summary>
        private PointerPath GetPath() {
            PointerPath path = new PointerPath();
            if ( DomHelper.n ( this.node ) ) {
                path.positions.Add ( ( long ) this.offset );
            } else if ( ( object ) this.node == ( object ) this.leftNode ) {
                path.positions.Add ( 0L );
            } else {
                path.positions.Add ( DomHelper.x ( this.leftNode ) + 1L );
            }
            for ( XmlNode current = this.node; current != null; current = current.ParentNode ) {
                path.positions.Add ( DomHelper.x ( current ) );
            }
            path.positions.Reverse();
            return path;
        }

        /// <summary>
        /// Changes candidate only if it is a DomHelper.n node whose Value (null read as empty)
        /// fails DocumentElements.m. It then walks backward or forward over such nodes and replaces
        /// candidate only when the walk stops on an element whose name editor.ax rejects; reaching
        /// the end or any other node leaves candidate unchanged.
        /// </summary>
        private void SkipWhitespaceText ( ref XmlNode candidate, bool backward ) {
            if ( candidate == null || !DomHelper.n ( candidate ) || DocumentElements.m ( candidate.Value ?? string.Empty ) ) {
                return;
            }
            XmlNode current = candidate;
            do {
                current = ( backward ? DomHelper.w ( current, null, true ) : DomHelper.u ( current, null, true ) );
                if ( current == null ) {
                    return;
                }
            } while ( DomHelper.n ( current ) && !DocumentElements.m ( current.Value ) );
            if ( current.NodeType == XmlNodeType.Element && !this.editor.ax ( current.Name ) ) {
                candidate = current;
            }
        }

        /// <summary>
        /// Document-order key built by GetPath, compared entry by entry.
        /// </summary>
        private class PointerPath
        {
            public bool IsEqualTo ( C1TextPointer.PointerPath other ) {
                int count = this.positions.Count;
                if ( count != other.positions.Count ) {
                    return false;
                }
                for ( int i = 0; i < count; i++ ) {
                    if ( this.positions[i] != other.positions[i] ) {
                        return false;
                    }
                }
                return true;
            }

            public override bool Equals ( object obj ) {
                C1TextPointer.PointerPath other = obj as C1TextPointer.PointerPath;
                return ( object ) this == obj || ( ( object ) other != null && this.IsEqualTo ( other ) );
            }

            public override int GetHashCode() {
                return this.positions.GetHashCode();
            }

            public static bool operator == ( C1TextPointer.PointerPath pointer1, C1TextPointer.PointerPath pointer2 ) {
                return pointer1.IsEqualTo ( pointer2 );
            }

            public static bool operator != ( C1TextPointer.PointerPath pointer1, C1TextPointer.PointerPath pointer2 ) {
                return !pointer1.IsEqualTo ( pointer2 );
            }

            /// <summary>
            /// Lexicographic: the first differing entry decides, and a path that extends the other
            /// is greater, so [0,1,2] &gt; [0,1] and [0,2] &gt; [0,1,5], while equal paths are not
            /// greater.
            /// </summary>
            public static bool operator > ( C1TextPointer.PointerPath pointer1, C1TextPointer.PointerPath pointer2 ) {
                int count1 = pointer1.positions.Count;
                int count2 = pointer2.positions.Count;
                for ( int i = 0; i < count1; i++ ) {
                    if ( i >= count2 ) {
                        return true;
                    }
                    if ( pointer1.positions[i] != pointer2.positions[i] ) {
                        return pointer1.positions[i] > pointer2.positions[i];
                    }
                }
                return false;
            }

            /// <summary>
            /// The remaining comparison operators are built from &gt; and IsEqualTo.
            /// </summary>
            public static bool operator < ( C1TextPointer.PointerPath pointer1, C1TextPointer.PointerPath pointer2 ) {
                return pointer2 > pointer1;
            }

            public static bool operator >= ( C1TextPointer.PointerPath pointer1, C1TextPointer.PointerPath pointer2 ) {
                return pointer1 == pointer2 || pointer1 > pointer2;
            }

            public static bool operator <= ( C1TextPointer.PointerPath pointer1, C1TextPointer.PointerPath pointer2 ) {
                return pointer1 == pointer2 || pointer1 < pointer2;
            }

            public List<long> positions = new List<long>();
        }
    }
}

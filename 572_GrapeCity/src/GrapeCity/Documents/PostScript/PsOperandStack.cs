/*
 * Keeps PostScript operands in a doubly linked list of PsOperand nodes: _top and _bottom point at
 * its two ends, and _count tracks its length. Push, Pop and their variants work at the top, while
 * Enqueue and Dequeue work at the bottom, so the same list also serves as a queue. Growing
 * operations check MaxDepth first and shrinking ones check _count, reporting StackOverflow,
 * StackUnderflow, RangeCheck or UnmatchedMark through Err.PostScriptError. Indexes used by PeekAt,
 * SetAt, Copy and Roll count from the top, with 0 meaning the top operand.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // The value stack
  internal class PsOperandStack
  {
    /// <summary>
    /// Cap on the depth, checked by Push, Enqueue, Dup and Copy; a stack holding 1000 operands
    /// reports StackOverflow on the next growth.
    /// </summary>
    private const int MaxDepth = 1000;

    #region private
    /// <summary>
    /// Both ends are null when _count is 0, and every removal that empties the list resets all
    /// three fields together.
    /// </summary>
    private PsOperand _top;
    private PsOperand _bottom;
    private int _count;
    #endregion private

    #region ctor
    internal PsOperandStack() {}
    #endregion ctor

    public PsOperand Top => _top;

    public PsOperand Bottom => _bottom;

    public int Count => _count;

    /// <summary>
    /// Links the new node above the old top; the first node pushed becomes both top and bottom.
    /// </summary>
    public void Push(PsToken token)
    {
      if (token == null)
        throw new ArgumentNullException(nameof(token));
      if (_count == MaxDepth)
        Err.PostScriptError(PsError.StackOverflow);
      var operand = new PsOperand(token);
      if (_count == 0)
      {
        _top = operand;
        _bottom = operand;
        _count = 1;
      }
      else
      {
        _top.AboveMe = operand;
        operand.BelowMe = _top;
        _top = operand;
        _count++;
      }
    }

    /// <summary>
    /// Returns the top token and unlinks its node. The node below becomes the top and its AboveMe
    /// link is cleared, or both ends are reset when the last operand goes.
    /// </summary>
    public PsToken Pop()
    {
      if (_count == 0)
        Err.PostScriptError(PsError.StackUnderflow);
      var token = _top.Token;
      if (--_count == 0)
      {
        _top = null;
        _bottom = null;
      }
      else
      {
        _top = _top.BelowMe;
        _top.AboveMe = null;
      }
      return token;
    }

    /// <summary>
    /// Removes two operands in one step: top gets the topmost token and belowTop the one under it.
    /// With a b c (c on top) it yields top = c and belowTop = b, and leaves a as the new top.
    /// </summary>
    public void Pop2(out PsToken top, out PsToken belowTop)
    {
      if (_count < 2)
        Err.PostScriptError(PsError.StackUnderflow);
      top = _top.Token;
      var next = _top.BelowMe;
      belowTop = next.Token;
      if ((_count -= 2) == 0)
      {
        _top = null;
        _bottom = null;
      }
      else
      {
        _top = next.BelowMe;
        _top.AboveMe = null;
      }
    }

    /// <summary>
    /// Works like Pop2 for three operands; the out values are ordered from the top down, and the
    /// fourth node from the top, if any, becomes the new top.
    /// </summary>
    public void Pop3(out PsToken top, out PsToken belowTop, out PsToken belowBelowTop)
    {
      if (_count < 3)
        Err.PostScriptError(PsError.StackUnderflow);
      top = _top.Token;
      PsOperand next = _top.BelowMe;
      belowTop = next.Token;
      next = next.BelowMe;
      belowBelowTop = next.Token;
      if ((_count -= 3) == 0)
      {
        _top = null;
        _bottom = null;
      }
      else
      {
        _top = next.BelowMe;
        _top.AboveMe = null;
      }
    }

    public PsToken Peek()
    {
      if (_count == 0)
        Err.PostScriptError(PsError.StackUnderflow);
      return _top.Token;
    }

    /// <summary>
    /// Replaces the top token in place and leaves the count and links unchanged.
    /// </summary>
    public void Set(PsToken token)
    {
      if (token == null)
        throw new ArgumentNullException(nameof(token));
      if (_count == 0)
        Err.PostScriptError(PsError.StackUnderflow);
      _top.Token = token;
    }

    /// <summary>
    /// Walks index links down from the top, so PeekAt(0) equals Peek and the cost grows with index.
    /// An index at or beyond Count is an underflow; a negative index is a range error.
    /// </summary>
    public PsToken PeekAt(int index)
    {
      if (index >= _count)
        Err.PostScriptError(PsError.StackUnderflow);
      else if (index < 0)
        Err.PostScriptError(PsError.RangeCheck);
      var operand = _top;
      while (index-- != 0)
      {
        operand = operand.BelowMe;
      }
      return operand.Token;
    }

    /// <summary>
    /// Overwrites the token at index positions below the top and keeps the node and its links; the
    /// index rules are the same as in PeekAt.
    /// </summary>
    public void SetAt(int index, PsToken token)
    {
      if (token == null)
        throw new ArgumentNullException(nameof(token));
      if (index >= _count)
        Err.PostScriptError(PsError.StackUnderflow);
      else if (index < 0)
        Err.PostScriptError(PsError.RangeCheck);
      var operand = _top;
      while (index-- != 0)
      {
        operand = operand.BelowMe;
      }
      operand.Token = token;
    }

    /// <summary>
    /// Adds an operand under the current bottom, so it leaves last by Pop and first by Dequeue; the
    /// depth limit applies as it does for Push.
    /// </summary>
    public void Enqueue(PsToken token)
    {
      if (token == null)
        throw new ArgumentNullException(nameof(token));
      if (_count == MaxDepth)
        Err.PostScriptError(PsError.StackOverflow);
      var operand = new PsOperand(token);
      if (_count == 0)
      {
        _top = operand;
        _bottom = operand;
        _count = 1;
      }
      else
      {
        _bottom.BelowMe = operand;
        operand.AboveMe = _bottom;
        _bottom = operand;
        _count++;
      }
    }

    /// <summary>
    /// Removes from the bottom end: with a b c (c on top), Dequeue returns a and leaves b as the
    /// new bottom.
    /// </summary>
    public PsToken Dequeue()
    {
      if (_count == 0)
        Err.PostScriptError(PsError.StackUnderflow);
      var token = _bottom.Token;
      if (--_count == 0)
      {
        _top = null;
        _bottom = null;
      }
      else
      {
        _bottom = _bottom.AboveMe;
        _bottom.BelowMe = null;
      }
      return token;
    }

    /// <summary>
    /// Swaps the tokens held by the two top nodes instead of relinking the nodes.
    /// </summary>
    public void Exchange()
    {
      if (_count < 2)
        Err.PostScriptError(PsError.StackUnderflow);
      var top = _top;
      var below = _top.BelowMe;
      var tokenTop = top.Token;
      var tokenBelow = below.Token;
      below.Token = tokenTop;
      top.Token = tokenBelow;
    }

    /// <summary>
    /// Pushes a second node holding the top token, after checking both underflow and the depth
    /// limit.
    /// </summary>
    public void Dup()
    {
      if (_count == 0)
        Err.PostScriptError(PsError.StackUnderflow);
      if (_count == MaxDepth)
        Err.PostScriptError(PsError.StackOverflow);
      var top = _top;
      var oper = new PsOperand(top.Token);
      oper.BelowMe = top;
      top.AboveMe = oper;
      _top = oper;
      _count++;
    }

    /// <summary>
    /// Copies the n topmost operands: n = 0 does nothing, n = 1 is Dup, and a negative n is a range
    /// error. For n of 2 or more it walks n - 1 links down to the deepest operand to copy, then
    /// pushes copies while stepping upward, so order is kept: a b c with n = 2 becomes a b c b c.
    /// </summary>
    public void Copy(int n)
    {
      if (n < 2)
      {
        if (n == 1)
          Dup();
        else if (n < 0)
          Err.PostScriptError(PsError.RangeCheck);
        return;
      }
      if (_count < n)
        Err.PostScriptError(PsError.StackUnderflow);
      else
      {
        // The result must fit: with 999 operands, copying 2 would need 1001 slots and reports
        // StackOverflow.
        int odepth = _count + n;
        if (MaxDepth < odepth)
          Err.PostScriptError(PsError.StackOverflow);

        var oper = _top;
        for (int i = n - 1; i != 0; i--)
          oper = oper.BelowMe;

        for (int i = 0; i < n; i++)
        {
          var oper2 = new PsOperand(oper.Token);
          oper2.BelowMe = _top;
          _top.AboveMe = oper2;
          _top = oper2;

          // oper climbs through the original nodes; on the last pass it may reach a fresh copy,
          // but the loop ends before using it.
          oper = oper.AboveMe;
        }

        _count += n;
      }
    }

    /// <summary>
    /// Rotates the n topmost operands by j positions; a positive j moves the top operand down, so a
    /// b c with n = 3 and j = 1 becomes c a b. j is first reduced modulo n and made non-negative,
    /// so j = -1 with n = 3 acts as j = 2, and any multiple of n changes nothing.
    /// </summary>
    public void Roll(int n, int j)
    {
      if (n == 0)
        return;
      if (_count < n)
        Err.PostScriptError(PsError.StackUnderflow);
      else if (n < 0)
        Err.PostScriptError(PsError.RangeCheck);
      // attach top to bottom
      // detach at j below top
      j = j % n;
      if (j < 0)
        j += n;
      else if (j == 0)
        return;
      var topOper = _top;
      // When the whole stack rolls, the list is closed into a ring by joining top to bottom. It is
      // then cut above the node j steps down from the top, which becomes the new top while the
      // node above it becomes the new bottom.
      if (n == _count)
      {
        for (; j != 0; j--)
        {
          topOper = topOper.BelowMe;
        }
        _top.AboveMe = _bottom;
        _bottom.BelowMe = _top;
        _bottom = topOper.AboveMe;
        _bottom.BelowMe = null;
      }
      else
      {
        // Only a slice moves here. With a b c d e, n = 3 and j = 1, topOper is d, the detached
        // upper segment is e, and nthFromTop is b; e is relinked between b and c, which gives a b
        // e c d.
        n -= j;
        for (; j != 0; j--)
        {
          topOper = topOper.BelowMe;
        }
        var detachingTop = topOper.AboveMe;
        var nthFromTop = topOper;
        for (; n != 0; n--)
        {
          nthFromTop = nthFromTop.BelowMe;
        }
        var detachingBottom = nthFromTop.AboveMe;
        nthFromTop.AboveMe = detachingTop;
        detachingTop.BelowMe = nthFromTop;
        _top.AboveMe = detachingBottom;
        detachingBottom.BelowMe = _top;
      }
      topOper.AboveMe = null;
      _top = topOper;
    }

    /// <summary>
    /// Counts operands above the topmost mark by walking down from the top. The count test comes
    /// first, so on an empty stack or one without a mark the walk stops before a null node is read
    /// and UnmatchedMark is reported. With mark x y (y on top) it returns 2.
    /// </summary>
    public int GetCountToMark()
    {
      var oper = _top;
      int count = _count;
      var countToMark = 0;
      while ((countToMark < count) && (oper.Token.ObjType != PsObjectType.Mark))
      {
        oper = oper.BelowMe;
        countToMark++;
      }
      if (countToMark == count)
        Err.PostScriptError(PsError.UnmatchedMark);
      return countToMark;
    }

    /// <summary>
    /// Removes the topmost mark and everything above it. Afterwards count holds the number of
    /// operands below the mark, and the node under the mark becomes the new top.
    /// </summary>
    public void ClearToMark()
    {
      var oper = _top;
      int count = _count;
      var countToMark = 0;
      while ((countToMark < count) && (oper.Token.ObjType != PsObjectType.Mark))
      {
        oper = oper.BelowMe;
        countToMark++;
      }
      if (countToMark == count)
        Err.PostScriptError(PsError.UnmatchedMark);

      count -= (countToMark + 1);
      if (count == 0)
      {
        Clear();
      }
      else
      {
        _top = oper.BelowMe;
        _top.AboveMe = null;
        _count = count;
      }
    }

    /// <summary>
    /// Pops through the topmost mark as ClearToMark does, then returns the operands that were above
    /// the mark in bottom-to-top order. It returns null rather than an empty array when the mark
    /// was on top.
    /// </summary>
    public PsToken[] MarkToArray()
    {
      var oper = _top;
      int count = _count;
      var countToMark = 0;
      while ((countToMark < count) && (oper.Token.ObjType != PsObjectType.Mark))
      {
        oper = oper.BelowMe;
        countToMark++;
      }
      if (countToMark == count)
        Err.PostScriptError(PsError.UnmatchedMark);

      count -= (countToMark + 1);
      if (count == 0)
      {
        Clear();
      }
      else
      {
        _top = oper.BelowMe;
        _top.AboveMe = null;
        _count = count;
      }

      if (countToMark == 0)
        return null;

      // The mark node's AboveMe link survives the cut made below it, so the detached operands can
      // still be walked upward from it: with mark x y the result is { x, y }.
      oper = oper.AboveMe;
      var a = new PsToken[countToMark];
      for (int i = 0; i < countToMark; i++)
      {
        a[i] = oper.Token;
        oper = oper.AboveMe;
      }
      return a;
    }

    public void Clear()
    {
      _top = null;
      _bottom = null;
      _count = 0;
    }

    /// <summary>
    /// Lists tokens from the top down, separated by spaces, so for values pushed in the order 1, 2,
    /// 3 the 3 comes first.
    /// </summary>
    public override string ToString()
    {
      int count = _count;
      if (count == 0)
        return "<empty>";

      var sb = new StringBuilder();
      var oper = _top;
      bool first = true;
      do
      {
        if (!first)
          sb.Append(' ');
        sb.Append(oper.Token.ToString());
        oper = oper.BelowMe;
        first = false;
      } while (--count != 0);

      return sb.ToString();
    }
  }
}

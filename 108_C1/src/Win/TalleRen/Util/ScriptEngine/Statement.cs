using System;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
    /// <summary>
    /// Statements form a singly linked chain; each Execute runs itself and then calls _next, so a
    /// long script nests deeply on the call stack.
    /// </summary>
    internal class Statement
    {
        // next statement in chain
        internal Statement _next;

        internal Statement()
        {
        }

        // execute this statement
        virtual public void Execute()
        {
            if (_next != null) _next.Execute();
        }
    }
    // assignment statement
    internal class AssignStatement : Statement
    {
        // left- and right- values
        internal UserExpression _lValue;
        internal Expression _expr;

        // execute assignment
        override public void Execute()
        {
            if (_lValue != null)
            {
                // With no target, the expression is evaluated only for its side effects, such as a
                // MSGBOX call.
                _lValue.SetObjectValue(_expr.Evaluate());
            }
            else
            {
                _expr.Evaluate();
            }
            base.Execute();
        }
    }
    // if statement
    internal class IfStatement : Statement
    {
        // one or more tests
        internal ArrayList _tests; // Expression
        internal ArrayList _blocks; // Statement

        // constructor
        internal IfStatement()
        {
            _tests = new ArrayList();
            _blocks = new ArrayList();
        }

        // execute
        override public void Execute()
        {
            // Tests are checked in order and only the first true one runs its block; _blocks[k]
            // pairs with _tests[k], and an Else is presumably stored as an always-true test.
            for (int i = _tests.Count, k = 0; k < i; k++)
            {
                Expression test = (Expression)_tests[k];
                if (Expression.CDbl(test.Evaluate()) != 0)
                {
                    Statement s = (Statement)_blocks[k];
                    s.Execute();
                    break;
                }
            }
            base.Execute();
        }

    }
    // for statement
    internal class ForStatement : Statement
    {
        // loop definition
        internal AssignStatement _for;  // assignment to start loop
        internal Expression _to;        // end value
        internal Expression _step;      // step value
        internal Statement _body;        // statement to execute at each loop

        // execute
        override public void Execute()
        {
            // initialize loop
            _for.Execute();

            // execute loop
            double step = (_step != null) ? Expression.CDbl(_step.Evaluate()) : 1;
            // The bound and step are evaluated once before the loop starts; changing them in the
            // body has no effect.
            double to = Expression.CDbl(_to.Evaluate());
            // A zero step would never reach the bound, so it is rejected before the loop.
            if (step == 0) throw new Exception("Infinite loop (STEP value is zero).");
            for (;;)
            {
                // check interation variable
                double cur = Expression.CDbl(_for._lValue.GetObjectValue());
                // The loop stays inclusive of the bound in both directions: from 1 to 3 step 1
                // runs for 1, 2 and 3, and from 3 to 1 step -1 runs for 3, 2 and 1.
                double diff = (step > 0) ? cur - to : to - cur;
                if (diff > 0) break;

                // execute
                _body.Execute();

                // go to next
                _for._lValue.SetObjectValue(cur + step);
            }

            // continue to next statement
            base.Execute();
        }
    }
    // while statement
    internal class WhileStatement : Statement
    {
        // while logic
        internal Expression _expr;  // expression
        internal Statement _body;    // statement

        // execute
        override public void Execute()
        {
            // There is no iteration limit; the body must eventually make the condition zero.
            for (;;)
            {
                // check condition
                if (Expression.CDbl(_expr.Evaluate()) == 0) break;

                // execute body
                _body.Execute();
            }

            // go to next statement
            base.Execute();
        }
    }

}

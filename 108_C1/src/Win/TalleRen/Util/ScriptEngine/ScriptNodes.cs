/*
 * Runs parsed script statements as a linked chain. Each node does its own work and then calls the
 * base Execute, which runs nextStatement, so the whole program runs as one recursive walk down the
 * list. Assignments write through MemberAccess, and conditions treat any nonzero number as true.
 */
using System;
using System.Collections;
namespace C1.Win.TalleRen.Util.ScriptEngine
{
	// Statement.
	// Base for all statements. Allows creation of a list of statements.
	internal class Statement
	{
		internal Statement nextStatement;

		internal Statement()
		{
		}

		public virtual void Execute()
		{
			if (nextStatement != null) nextStatement.Execute();
		}
	}

	internal class Assignment : Statement
	{
		internal MemberAccess assignTarget;
		internal ScriptExpression valueExpression;

		public Assignment()
		{
		}

		/// <summary>
		/// Without a target, the expression is evaluated only for its side effects, such as a bare
		/// function call.
		/// </summary>
		public override void Execute()
		{
			if (assignTarget != null)
				assignTarget.ToDouble(valueExpression.Evaluate());
			else
			{
				valueExpression.Evaluate();
			}
			base.Execute();
		}

	}

	internal class ConditionalBlock : Statement
	{
		internal ArrayList conditions;
		internal ArrayList bodies;

		internal ConditionalBlock()
		{
			conditions = new ArrayList();
			bodies = new ArrayList();
		}

		/// <summary>
		/// conditions and bodies are parallel lists. Only the first condition that evaluates
		/// nonzero has its body run, and the chain continues either way.
		/// </summary>
		public override void Execute()
		{
			int count = conditions.Count;
			for (int i = 0; i < count; i++)
			{
				ScriptExpression condition = (ScriptExpression)conditions[i];
				if (ScriptExpression.ToDouble(condition.Evaluate()) != 0d)
				{
					Statement body = (Statement)bodies[i];
					body.Execute();
					break;
				}
			}
			base.Execute();
		}
	}

	internal class WhileLoop : Statement
	{
		internal ScriptExpression condition;
		internal Statement body;

		public WhileLoop()
		{
		}

		public override void Execute()
		{
			while (ScriptExpression.ToDouble(condition.Evaluate()) != 0)
				body.Execute();

			base.Execute();
		}

	}

	internal class ForLoop : Statement
	{
		internal Assignment init;
		internal ScriptExpression limit;
		internal ScriptExpression step;
		internal Statement body;

		public ForLoop()
		{
		}

		/// <summary>
		/// Limit and step are evaluated once, before the first pass, while the counter is reread on
		/// every pass, so the body may change it. The end is inclusive: For i = 1 To 3 runs 1, 2
		/// and 3 and stops at 4, and Step -2 from 5 To 1 runs 5, 3 and 1.
		/// </summary>
		public override void Execute()
		{
			init.Execute();
			
            // if no step is specified, use 1 as a default.
            double step = this.step == null ? 1d : ScriptExpression.ToDouble(this.step.Evaluate());
            double finish = ScriptExpression.ToDouble(limit.Evaluate());
         
            // NOTE: step can be negative
            if (step == 0d)
                throw new System.Exception("Infinite loop (STEP value is zero).");
            
            while (true)
            {
                double cur = ScriptExpression.ToDouble(init.assignTarget.ReadValue());
                // test for loop termination
                if ((step > 0d && cur > finish) || (step < 0d && cur < finish)) break;
                // execute the for statements
                body.Execute();
                // increment loop counter
                init.assignTarget.ToDouble(cur + step);
            }

			base.Execute();
		}

	}
}

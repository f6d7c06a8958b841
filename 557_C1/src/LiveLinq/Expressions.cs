// Written from its callers: the members of the LiveLinq library's expression helpers (C1.LiveLinq.Expressions) that
// the data source's files call. The library itself stands in no part; only what its callers use is here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.LiveLinq.Expressions
{
	/// <summary>
	/// How two expression trees are compared.
	/// </summary>
	[Flags]
	public enum ExpressionComparisonOptions
	{
		None = 0,
		/// <summary>
		/// A comparison with null is the same whichever side the null stands on and whatever conversions wrap it.
		/// </summary>
		NormalizeNullChecks = 1,
	}

	/// <summary>
	/// Compares expression trees by structure: the same nodes, members, methods and constant values; lambda
	/// parameters are matched by position, not by name or reference.
	/// </summary>
	public class ExpressionEqualityComparer : IEqualityComparer<Expression>
	{
		readonly ExpressionComparisonOptions _options;

		public ExpressionEqualityComparer(ExpressionComparisonOptions options)
		{
			_options = options;
		}

		public ExpressionEqualityComparer() : this(ExpressionComparisonOptions.None) { }

		public bool Equals(Expression x, Expression y)
		{
			return Equals(x, new Dictionary<ParameterExpression, int>(), y, new Dictionary<ParameterExpression, int>());
		}

		public int GetHashCode(Expression obj)
		{
			if (obj == null)
				return 0;
			var tested = NullCheckOperand(obj);
			if (tested != null)
				return (int)obj.NodeType * 397 ^ GetHashCode(tested);
			int hash = (int)obj.NodeType * 397 ^ obj.Type.GetHashCode();
			var lambda = obj as LambdaExpression;
			if (lambda != null)
				hash = hash * 31 + GetHashCode(lambda.Body);
			var member = obj as MemberExpression;
			if (member != null)
				hash = hash * 31 + member.Member.GetHashCode();
			var binary = obj as BinaryExpression;
			if (binary != null)
				hash = hash * 31 + GetHashCode(binary.Left) * 7 + GetHashCode(binary.Right);
			return hash;
		}

		/// <summary>
		/// Compares two expressions whose free parameters are given by the maps (parameter to position).
		/// </summary>
		public bool Equals(Expression x, Dictionary<ParameterExpression, int> xParameters, Expression y, Dictionary<ParameterExpression, int> yParameters)
		{
			if (x == null || y == null)
				return x == null && y == null;
			Expression xTested = NullCheckOperand(x), yTested = NullCheckOperand(y);
			if (xTested != null || yTested != null)
				return x.NodeType == y.NodeType && xTested != null && yTested != null && Equals(xTested, xParameters, yTested, yParameters);
			if (x.NodeType != y.NodeType || x.Type != y.Type)
				return false;
			switch (x)
			{
				case ParameterExpression px:
					{
						var py = (ParameterExpression)y;
						int ix, iy;
						bool hasX = xParameters.TryGetValue(px, out ix), hasY = yParameters.TryGetValue(py, out iy);
						return hasX && hasY ? ix == iy : !hasX && !hasY && px == py;
					}
				case ConstantExpression cx:
					return object.Equals(cx.Value, ((ConstantExpression)y).Value);
				case MemberExpression mx:
					{
						var my = (MemberExpression)y;
						return mx.Member == my.Member && Equals(mx.Expression, xParameters, my.Expression, yParameters);
					}
				case BinaryExpression bx:
					{
						var by = (BinaryExpression)y;
						return bx.Method == by.Method && bx.IsLiftedToNull == by.IsLiftedToNull
							&& Equals(bx.Left, xParameters, by.Left, yParameters)
							&& Equals(bx.Right, xParameters, by.Right, yParameters)
							&& Equals(bx.Conversion, xParameters, by.Conversion, yParameters);
					}
				case UnaryExpression ux:
					{
						var uy = (UnaryExpression)y;
						return ux.Method == uy.Method && Equals(ux.Operand, xParameters, uy.Operand, yParameters);
					}
				case MethodCallExpression cx:
					{
						var cy = (MethodCallExpression)y;
						return cx.Method == cy.Method && Equals(cx.Object, xParameters, cy.Object, yParameters)
							&& AllEqual(cx.Arguments, xParameters, cy.Arguments, yParameters);
					}
				case ConditionalExpression qx:
					{
						var qy = (ConditionalExpression)y;
						return Equals(qx.Test, xParameters, qy.Test, yParameters)
							&& Equals(qx.IfTrue, xParameters, qy.IfTrue, yParameters)
							&& Equals(qx.IfFalse, xParameters, qy.IfFalse, yParameters);
					}
				case TypeBinaryExpression tx:
					{
						var ty = (TypeBinaryExpression)y;
						return tx.TypeOperand == ty.TypeOperand && Equals(tx.Expression, xParameters, ty.Expression, yParameters);
					}
				case NewExpression nx:
					{
						var ny = (NewExpression)y;
						return nx.Constructor == ny.Constructor && AllEqual(nx.Arguments, xParameters, ny.Arguments, yParameters);
					}
				case NewArrayExpression ax:
					return AllEqual(ax.Expressions, xParameters, ((NewArrayExpression)y).Expressions, yParameters);
				case InvocationExpression ix2:
					{
						var iy2 = (InvocationExpression)y;
						return Equals(ix2.Expression, xParameters, iy2.Expression, yParameters)
							&& AllEqual(ix2.Arguments, xParameters, iy2.Arguments, yParameters);
					}
				case LambdaExpression lx:
					{
						var ly = (LambdaExpression)y;
						if (lx.Parameters.Count != ly.Parameters.Count)
							return false;
						// the inner lambda's parameters are numbered after the outer ones
						var xInner = new Dictionary<ParameterExpression, int>(xParameters);
						var yInner = new Dictionary<ParameterExpression, int>(yParameters);
						for (int i = 0; i < lx.Parameters.Count; i++)
						{
							xInner[lx.Parameters[i]] = xParameters.Count + i;
							yInner[ly.Parameters[i]] = xParameters.Count + i;
						}
						return Equals(lx.Body, xInner, ly.Body, yInner);
					}
				default:
					return x == y;
			}
		}

		bool AllEqual(IList<Expression> x, Dictionary<ParameterExpression, int> xParameters, IList<Expression> y, Dictionary<ParameterExpression, int> yParameters)
		{
			if (x.Count != y.Count)
				return false;
			for (int i = 0; i < x.Count; i++)
				if (!Equals(x[i], xParameters, y[i], yParameters))
					return false;
			return true;
		}

		/// <summary>
		/// With NormalizeNullChecks, the operand tested in "x == null", "null == x" or "(object)x != null", else null.
		/// </summary>
		Expression NullCheckOperand(Expression node)
		{
			if ((_options & ExpressionComparisonOptions.NormalizeNullChecks) == 0)
				return null;
			if (node.NodeType != ExpressionType.Equal && node.NodeType != ExpressionType.NotEqual)
				return null;
			var binary = (BinaryExpression)node;
			Expression left = binary.Left.StripConversion(), right = binary.Right.StripConversion();
			if (IsNull(right) && !IsNull(left))
				return left;
			if (IsNull(left) && !IsNull(right))
				return right;
			return null;
		}

		static bool IsNull(Expression node)
		{
			var constant = node as ConstantExpression;
			return constant != null && constant.Value == null;
		}
	}

	/// <summary>
	/// A visitor that computes one value for a node: each kind of node goes to its method, and every method not
	/// overridden answers <see cref="DefaultVisit"/>.
	/// </summary>
	public abstract class ExpressionVisitor<T>
	{
		public virtual T Visit(Expression node)
		{
			switch (node)
			{
				case BinaryExpression binary: return VisitBinary(binary);
				case UnaryExpression unary: return VisitUnary(unary);
				case MemberExpression member: return VisitMember(member);
				case ConstantExpression constant: return VisitConstant(constant);
				case ParameterExpression parameter: return VisitParameter(parameter);
				case MethodCallExpression call: return VisitMethodCall(call);
				case ConditionalExpression conditional: return VisitConditional(conditional);
				case LambdaExpression lambda: return VisitLambda(lambda);
				default: return DefaultVisit(node);
			}
		}

		protected abstract T DefaultVisit(Expression node);
		protected virtual T VisitBinary(BinaryExpression node) { return DefaultVisit(node); }
		protected virtual T VisitUnary(UnaryExpression node) { return DefaultVisit(node); }
		protected virtual T VisitMember(MemberExpression node) { return DefaultVisit(node); }
		protected virtual T VisitConstant(ConstantExpression node) { return DefaultVisit(node); }
		protected virtual T VisitParameter(ParameterExpression node) { return DefaultVisit(node); }
		protected virtual T VisitMethodCall(MethodCallExpression node) { return DefaultVisit(node); }
		protected virtual T VisitConditional(ConditionalExpression node) { return DefaultVisit(node); }
		protected virtual T VisitLambda(LambdaExpression node) { return DefaultVisit(node); }
	}

	public static class Lambda
	{
		/// <summary>
		/// Each parameter of the lambda with its position.
		/// </summary>
		public static Dictionary<ParameterExpression, int> GetParametersMap(LambdaExpression lambda)
		{
			var map = new Dictionary<ParameterExpression, int>();
			for (int i = 0; i < lambda.Parameters.Count; i++)
				map[lambda.Parameters[i]] = i;
			return map;
		}
	}

	public static class ExpressionExtensions
	{
		public static Function<T, TResult> ToFunc<T, TResult>(this Expression<Func<T, TResult>> expression)
		{
			return new Function<T, TResult>(expression);
		}

		/// <summary>
		/// The property paths from the lambda's parameters that its value depends on: for x => x.Customer.Name ==
		/// "A", the path Customer, Name. A path is listed once, whole (its prefixes are not listed apart).
		/// </summary>
		public static IEnumerable<System.Reflection.PropertyInfo[]> FindPropertyDependencies(LambdaExpression lambda)
		{
			var finder = new DependencyFinder(lambda.Parameters);
			finder.Visit(lambda.Body);
			return finder.Paths;
		}

		class DependencyFinder : System.Linq.Expressions.ExpressionVisitor
		{
			readonly ICollection<ParameterExpression> _parameters;
			public readonly List<System.Reflection.PropertyInfo[]> Paths = new List<System.Reflection.PropertyInfo[]>();

			public DependencyFinder(ICollection<ParameterExpression> parameters)
			{
				_parameters = parameters;
			}

			protected override Expression VisitMember(MemberExpression node)
			{
				var path = new List<System.Reflection.PropertyInfo>();
				Expression e = node;
				while (e is MemberExpression && ((MemberExpression)e).Member is System.Reflection.PropertyInfo)
				{
					path.Insert(0, (System.Reflection.PropertyInfo)((MemberExpression)e).Member);
					e = ((MemberExpression)e).Expression.StripConversion();
				}
				var parameter = e as ParameterExpression;
				if (parameter == null || !_parameters.Contains(parameter))
					return base.VisitMember(node);
				if (!Paths.Any(p => p.SequenceEqual(path)))
					Paths.Add(path.ToArray());
				return node;
			}
		}

		/// <summary>
		/// The expression under its type conversions (Convert, ConvertChecked).
		/// </summary>
		public static Expression StripConversion(this Expression node)
		{
			while (node != null && (node.NodeType == ExpressionType.Convert || node.NodeType == ExpressionType.ConvertChecked))
				node = ((UnaryExpression)node).Operand;
			return node;
		}

		/// <summary>
		/// A copy of the tree with every occurrence of one node put in place of another.
		/// </summary>
		public static Expression Replace(this Expression node, Expression oldNode, Expression newNode)
		{
			return new ReplaceVisitor(oldNode, newNode).Visit(node);
		}

		class ReplaceVisitor : System.Linq.Expressions.ExpressionVisitor
		{
			readonly Expression _old, _new;
			public ReplaceVisitor(Expression oldNode, Expression newNode) { _old = oldNode; _new = newNode; }
			public override Expression Visit(Expression node)
			{
				return node == _old ? _new : base.Visit(node);
			}
		}
	}
}

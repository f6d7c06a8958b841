/*
 * Filters view rows by an expression text. The text is first parsed and its elements built; then
 * column references are bound to the view's columns, the tree is typed, and code is generated into
 * a lazily created evaluator. Each stage caches its outcome in a nullable flag that stays null
 * until first needed. Changing the text clears both flags, while ResetCachedFilterResult clears
 * only the second, so columns can be bound again without reparsing.
 */
#pragma warning disable 109
using System;
using System.Data;
using C1.C1DataExtender;

internal class ViewRowFilter : ExpressionBuilder
{

	private readonly C1DataView dataView;

	private RowExpressionEvaluator evaluator;


	private bool? expressionValid = null;

	private bool? filterValid = null;

	public ViewRowFilter(C1DataView dataView)
	{
		if (dataView == null)
		{
			throw new ArgumentNullException();
		}
		this.dataView = dataView;
	}

	public override string ExpressionText
	{
		get
		{
			return base.ExpressionText;
		}
		set
		{
			// Both texts pass through StringHelper.b before they are compared, and a value that
			// compares equal leaves both caches as they are.
			if (StringHelper.b(this.ExpressionText) != StringHelper.b(value))
			{
				base.ExpressionText = value;
				this.ResetCachedState();
			}
		}
	}

	protected override EomColumnRef ResolveColumnRef(antlr.collections.AST node)
	{
		// A DataColumnRef comes back only for a node of type 6 that has a child of type 10, whose
		// text becomes the Alias, and no child of type 11; a type-11 child ends the scan and
		// yields null.
		if (node == null || node.Type != 6)
		{
			return null;
		}

		bool isDotted = false;
		bool hasFunction = false;
		DataColumnRef eomDbFieldRef = new DataColumnRef();
		for (antlr.collections.AST child = node.getFirstChild(); child != null; child = child.getNextSibling())
		{
			switch (child.Type)
			{
				case 10:
					isDotted = true;
					eomDbFieldRef.Alias = child.getText();
					break;
				case 11:
					hasFunction = true;
					break;
			}

			if (hasFunction)
				break;
		}
		if (isDotted && !hasFunction)
		{
			return eomDbFieldRef;
		}
		return null;
	}

	private void ResetCachedState()
	{
		this.expressionValid = null;
		this.ResetCachedFilterResult();
	}

	public void ResetCachedFilterResult()
	{
		this.filterValid = null;
	}

	public bool Matches(C1ViewRow row)
	{
		// With no usable filter every row matches; the case-insensitive flag is the inverse of the
		// view's CaseSensitive setting.
		return !this.HasFilter() || this.Evaluator().EvaluateBool(
							row,
							this.DataView().Locale,
							!this.DataView().CaseSensitive);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool HasFilter()
	{
		return this.IsExpressionValid() && this.IsFilterValid();
	}

	[System.Runtime.CompilerServices.SpecialName]
	private C1DataView DataView()
	{
		return this.dataView;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private bool IsExpressionValid()
	{
		this.EnsureExpressionValid();
		return this.expressionValid.Value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private bool IsFilterValid()
	{
		this.EnsureFilterValid();
		return this.filterValid.Value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private RowExpressionEvaluator Evaluator()
	{
		if (this.evaluator == null)
		{
			this.evaluator = new RowExpressionEvaluator((CompilerSettings)AdoLikeFunctions.Instance());
		}
		return this.evaluator;
	}

	private void EnsureExpressionValid()
	{
		if (!this.expressionValid.HasValue)
		{
			this.expressionValid = new bool?(this.CheckExpression());
		}
	}

	private void EnsureFilterValid()
	{
		if (this.IsExpressionValid())
		{
			if (!this.filterValid.HasValue)
			{
				this.filterValid = new bool?(this.CheckFilter());
			}
		}
		else
		{
			// An invalid expression forces the filter result to false without running CheckFilter.
			this.filterValid = new bool?(false);
		}
	}

	private bool CheckExpression()
	{
		if (StringHelper.b(this.ExpressionText) == "")
		{
			return false;
		}
		if (!this.TryParse())
		{
			return false;
		}
		return this.TryBuildElements();
	}

	private bool CheckFilter()
	{
		if (!this.IsExpressionValid())
		{
			return false;
		}
		if (!this.ResolveColumns())
		{
			return false;
		}
		if (!this.TryBuildTree())
		{
			return false;
		}
		// The built tree must resolve to type bool, and any other result type rejects the filter.
		if (!this.OperandTree2.ResolveOperandType(this.Evaluator().GetSettings()))
		{
			return false;
		}
		if (this.OperandTree2.OperandType != typeof(bool))
		{
			return false;
		}
		if (!this.TryGenerateCode())
		{
			return false;
		}
		// Only a filter that passes every step hands its generated code to the evaluator.
		this.Evaluator().Text = this.GeneratedCode2;
		return true;
	}





	private bool ResolveColumns()
	{
		return this.ResolveColumns(this.ElementList2);
	}

	private bool ResolveColumns(EomElementCollection elements)
	{
		if (elements == null)
		{
			return true;
		}

		foreach (EomElement element in elements)
		{
			// Each alias is looked up in the view's Columns, and the first alias with no matching
			// column makes the whole filter invalid.
			DataColumnRef lookupViewColumnRef = element as DataColumnRef;
			if (lookupViewColumnRef != null)
			{
				lookupViewColumnRef.ViewColumn = this.DataView().Columns[lookupViewColumnRef.Alias];
				if (lookupViewColumnRef.ViewColumn == null)
				{
					return false;
				}
				continue;
			}

			EomFunctionCallSymbol functionCallSymbol = element as EomFunctionCallSymbol;
			if (functionCallSymbol != null)
			{
				// Function arguments are resolved recursively, so column references nested inside
				// calls are bound as well.
				foreach (EomElementCollection parameters in functionCallSymbol.Parameters)
				{
					if (!this.ResolveColumns(parameters))
					{
						return false;
					}
				}
			}
		}
		return true;
	}
}

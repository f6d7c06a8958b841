/*
 * Seeds a column-style container with default global styles and the rules that apply them. Seeding
 * happens lazily, on the first request for styles or rules or on Refresh. It runs only when the
 * owning data set extender has not yet saved defaults and is not in either initializing mode, and
 * both the style and rule collections are empty. Each rule refers to its style by name, so the
 * names in a pair must match.
 */
using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender;
using System;

internal class DefaultColumnStyles : ColumnStyleContainer
{
	/// <summary>
	/// Requires a non-null extender; the style collection is created bound to this container.
	/// </summary>
	internal DefaultColumnStyles(C1.C1DataExtender.SchemaExtender.DataSetExtender dataSetExtender)
	{
		if (dataSetExtender == null)
		{
			throw new ArgumentNullException();
		}
		this.m_dataSetExtender = dataSetExtender;
		this.m_columnStyles = new DataSchemaColumnStyleCollection(this);
	}

	/// <summary>
	/// Seeds the defaults before returning, so callers see the built-in styles on first access.
	/// </summary>
	public override GlobalColumnStyleCollectionBase GetGlobalStyles()
	{
		this.LoadDefaultColumnStyles();
		return this.m_columnStyles;
	}

	/// <summary>
	/// Seeds the defaults first, so the base rule list already holds the built-in rules.
	/// </summary>
	public override C1.C1DataExtender.ColumnStyleRuleCollection GetRules()
	{
		this.LoadDefaultColumnStyles();
		return base.GetRules();
	}

	public C1.C1DataExtender.SchemaExtender.DataSetExtender GetDataSetExtender()
	{
		return this.m_dataSetExtender;
	}

	internal void Initialize()
	{
	}

	internal void Refresh()
	{
		this.LoadDefaultColumnStyles();
	}

	/// <summary>
	/// Adds six styles and nine rules: foreign key and primary key rules, plus type rules for
	/// DateTime, decimal, double, float, short, int and long.
	/// </summary>
	private void LoadDefaultColumnStyles()
	{
		if (!this.GetDataSetExtender().DefaultsSaved && !this.GetDataSetExtender().Initializing && !this.GetDataSetExtender().DesignerInitializing && ((this.m_columnStyles.Count == 0) && (base.GetRules().Count == 0)))
		{
			// Set before anything is added, so later calls skip seeding even if every style and
			// rule is removed afterwards.
			this.GetDataSetExtender().DefaultsSaved = true;
			DataSchemaGlobalColumnStyle item = new DataSchemaGlobalColumnStyle();
			item.Name = "FK_Style";
			item.ItemListType = C1.C1DataExtender.ItemListTypeEnum.ForeignKey;
			item.HorizontalAlignment = C1.C1DataExtender.HorizontalAlignmentEnum.Near;
			this.m_columnStyles.Add(item);
			ColumnStyleRule rule = new ColumnStyleRule();
			rule.ColumnStyleName = "FK_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.ForeignKey;
			base.GetRules().Add(rule);
			item = new DataSchemaGlobalColumnStyle();
			item.Name = "PK_Style";
			// Primary key columns are hidden by default.
			item.Visible = false;
			this.m_columnStyles.Add(item);
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "PK_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.PrimaryKey;
			base.GetRules().Add(rule);
			item = new DataSchemaGlobalColumnStyle();
			item.Name = "Date_Style";
			item.DateTimeInput = true;
			// Standard .NET short-date format string.
			item.Format = "d";
			this.m_columnStyles.Add(item);
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "Date_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.TypeBased;
			rule.ColumnType = typeof(DateTime);
			base.GetRules().Add(rule);
			item = new DataSchemaGlobalColumnStyle();
			item.Name = "Decimal_Style";
			item.NumericInput = true;
			this.m_columnStyles.Add(item);
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "Decimal_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.TypeBased;
			rule.ColumnType = typeof(decimal);
			base.GetRules().Add(rule);
			item = new DataSchemaGlobalColumnStyle();
			item.Name = "Float_Style";
			item.NumericInput = true;
			this.m_columnStyles.Add(item);
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "Float_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.TypeBased;
			rule.ColumnType = typeof(double);
			base.GetRules().Add(rule);
			// A second rule reuses Float_Style, so single-precision columns get the same numeric
			// input as double columns.
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "Float_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.TypeBased;
			rule.ColumnType = typeof(float);
			base.GetRules().Add(rule);
			item = new DataSchemaGlobalColumnStyle();
			item.Name = "Integer_Style";
			item.NumericInput = true;
			this.m_columnStyles.Add(item);
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "Integer_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.TypeBased;
			rule.ColumnType = typeof(short);
			base.GetRules().Add(rule);
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "Integer_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.TypeBased;
			rule.ColumnType = typeof(int);
			base.GetRules().Add(rule);
			rule = new ColumnStyleRule();
			rule.ColumnStyleName = "Integer_Style";
			rule.Rule = C1.C1DataExtender.ColumnStyleRuleEnum.TypeBased;
			rule.ColumnType = typeof(long);
			base.GetRules().Add(rule);
		}
	}

	/// <summary>
	/// The extender whose flags gate seeding and record that defaults were saved.
	/// </summary>
	private readonly C1.C1DataExtender.SchemaExtender.DataSetExtender m_dataSetExtender;

	private readonly GlobalColumnStyleCollectionBase m_columnStyles;
}

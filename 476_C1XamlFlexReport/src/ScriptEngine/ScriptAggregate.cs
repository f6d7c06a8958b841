using System;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    /// <summary>
    /// Base for group helper functions: picks a group scope, optionally named by an argument, and
    /// computes a value from its group node.
    /// </summary>
    abstract class GroupValueWrapperBase
    {
        ReportScriptContextBase _scriptContext;

        public GroupValueWrapperBase(ReportScriptContextBase scriptContext)
        {
            _scriptContext = scriptContext;
        }

        /// <summary>
        /// A null ident means the current scope. A string is matched case-insensitively against
        /// scope names going outward through Parent; any other value is matched by reference
        /// against each scope's Source. If nothing matches, a ScriptException is thrown.
        /// </summary>
        DataScope FindDataScope(DataScope baseDataScope, object dataScopeIdent)
        {
            if (dataScopeIdent == null)
            {
                return baseDataScope;
            }
            DataScope dataScope;
            string dataScopeName = dataScopeIdent as string;
            if (dataScopeName != null)
            {
                dataScope = baseDataScope;
                while ((dataScope != null) && (string.Compare(dataScope.Name, dataScopeName, StringComparison.OrdinalIgnoreCase) != 0))
                {
                    dataScope = dataScope.Parent;
                }
            }
            else
            {
                dataScope = baseDataScope;
                while ((dataScope != null) && (dataScope.Source != dataScopeIdent))
                {
                    dataScope = dataScope.Parent;
                }
            }
            if (dataScope == null)
            {
                throw new ScriptException(Strings.ScriptEngineDataScopeNotFound, dataScopeIdent);
            }
            return dataScope;
        }

        /// <summary>
        /// The scope argument is evaluated lazily, each time the helper is called. The chosen scope
        /// must be a GroupDataScope, otherwise a ScriptException is thrown, including when there is
        /// no current scope.
        /// </summary>
        protected object Evaluate(ReportScriptContextBase scriptContext, Expression dataScopeExpression)
        {
            DataScope dataScope = scriptContext.DataScope;
            if (dataScopeExpression != null)
            {
                dataScope = FindDataScope(dataScope, dataScopeExpression.Evaluate());
            }
            GroupDataScope groupScope = dataScope as GroupDataScope;
            if (groupScope == null)
            {
                throw new ScriptException(Strings.ScriptEngineNotGroupDataScope, dataScope);
            }
            return InternalEvaluate(groupScope.GroupNode);
        }

        protected abstract object InternalEvaluate(GroupNode groupNode);

        /// <summary>
        /// The no-argument and one-argument overloads let scripts call the helper either with or
        /// without a scope selector.
        /// </summary>
        public object Value()
        {
            return Evaluate(_scriptContext, null);
        }

        public object Value(
            Expression arg)
        {
            return Evaluate(_scriptContext, arg);
        }
    }

    class GroupValueWrapper : GroupValueWrapperBase
    {
        public GroupValueWrapper(ReportScriptContextBase scriptContext)
            : base(scriptContext)
        {
        }

        protected override object InternalEvaluate(GroupNode groupNode)
        {
            return groupNode.Value;
        }
    }
    class GroupRowWrapper : GroupValueWrapperBase
    {
        public GroupRowWrapper(ReportScriptContextBase scriptContext)
            : base(scriptContext)
        {
        }

        /// <summary>
        /// 1-based position among sibling groups: the third node in ParentList gives 3. The lookup
        /// is linear in the sibling count.
        /// </summary>
        protected override object InternalEvaluate(GroupNode groupNode)
        {
            return groupNode.ParentList.IndexOf(groupNode) + 1;
        }
    }

    class GroupRowCountWrapper : GroupValueWrapperBase
    {
        public GroupRowCountWrapper(ReportScriptContextBase scriptContext)
            : base(scriptContext)
        {
        }

        /// <summary>
        /// Number of sibling groups at this level, including this one.
        /// </summary>
        protected override object InternalEvaluate(GroupNode groupNode)
        {
            return groupNode.ParentList.Count;
        }
    }

    /// <summary>
    /// Registry entry that maps a script-visible aggregate name to a factory. Name lookup in
    /// ReportScriptContextBase ignores the case of the identifier through CompareIdent.
    /// </summary>
    class ScriptAggregateInfo
    {
        public string Name;
        public CreateScriptAggregate CreateMethod;
        /// <summary>
        /// Marks aggregates that take a second argument, such as a rank, percentile, paired series
        /// or weight.
        /// </summary>
        public bool HasSecondArgument;

        public ScriptAggregateInfo()
        {
        }

        public static readonly ScriptAggregateInfo Sum = new ScriptAggregateInfo()
        {
            Name = "Sum",
            CreateMethod = scriptContext => new SumAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Min = new ScriptAggregateInfo()
        {
            Name = "Min",
            CreateMethod = scriptContext => new MinAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Max = new ScriptAggregateInfo()
        {
            Name = "Max",
            CreateMethod = scriptContext => new MaxAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Avg = new ScriptAggregateInfo()
        {
            Name = "Avg",
            CreateMethod = scriptContext => new AvgAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Count = new ScriptAggregateInfo()
        {
            Name = "Count",
            CreateMethod = scriptContext => new CountAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo CountDistinct = new ScriptAggregateInfo()
        {
            Name = "CountDistinct",
            CreateMethod = scriptContext => new CountDistinctAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Range = new ScriptAggregateInfo()
        {
            Name = "Range",
            CreateMethod = scriptContext => new RangeAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Var = new ScriptAggregateInfo()
        {
            Name = "Var",
            CreateMethod = scriptContext => new VarAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo VarP = new ScriptAggregateInfo()
        {
            Name = "VarP",
            CreateMethod = scriptContext => new VarPAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo StDev = new ScriptAggregateInfo()
        {
            Name = "StDev",
            CreateMethod = scriptContext => new StDevAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo StDevP = new ScriptAggregateInfo()
        {
            Name = "StDevP",
            CreateMethod = scriptContext => new StDevPAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Median = new ScriptAggregateInfo()
        {
            Name = "Median",
            CreateMethod = scriptContext => new MedianAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Mode = new ScriptAggregateInfo()
        {
            Name = "Mode",
            CreateMethod = scriptContext => new ModeAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo NthLargest = new ScriptAggregateInfo()
        {
            Name = "NthLargest",
            HasSecondArgument = true,
            CreateMethod = scriptContext => new NthLargestAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo NthSmallest = new ScriptAggregateInfo()
        {
            Name = "NthSmallest",
            HasSecondArgument = true,
            CreateMethod = scriptContext => new NthSmallestAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo NthMostFrequent = new ScriptAggregateInfo()
        {
            Name = "NthMostFrequent",
            HasSecondArgument = true,
            CreateMethod = scriptContext => new NthMostFrequentAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Percentile = new ScriptAggregateInfo()
        {
            Name = "Percentile",
            HasSecondArgument = true,
            CreateMethod = scriptContext => new PercentileAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Covariance = new ScriptAggregateInfo()
        {
            Name = "Covariance",
            HasSecondArgument = true,
            CreateMethod = scriptContext => new CovarianceAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo Correlation = new ScriptAggregateInfo()
        {
            Name = "Correlation",
            HasSecondArgument = true,
            CreateMethod = scriptContext => new CorrelationAggregate() { ScriptContext = scriptContext }
        };
        public static readonly ScriptAggregateInfo WeightedAvg = new ScriptAggregateInfo()
        {
            Name = "WeightedAvg",
            HasSecondArgument = true,
            CreateMethod = scriptContext => new WeightedAvgAggregate() { ScriptContext = scriptContext }
        };

        /// <summary>
        /// Name resolution scans this array in order and takes the first match, so an aggregate
        /// that is not listed here cannot be reached from scripts.
        /// </summary>
        public static readonly ScriptAggregateInfo[] Aggregates = new ScriptAggregateInfo[]
        {
            Sum,
            Min,
            Max,
            Avg,
            Count,
            CountDistinct,
            Range,
            Var,
            VarP,
            StDev,
            StDevP,
            Median,
            Mode,
            NthLargest,
            NthSmallest,
            NthMostFrequent,
            Percentile,
            Covariance,
            Correlation,
            WeightedAvg
        };
    }
}

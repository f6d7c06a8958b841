namespace C1.Win.DorviRo {
    /// <summary>
    /// Plots a curve whose x and y both come from a parameter t. The x side has its own storage:
    /// CompiledFunctionX, CustomFunctionObjectX and CalcXInternal. The y side reuses the base
    /// class's CompiledFunction and UserFunction slots, plus CalcYInternal.
    /// </summary>
    public class ParametricFunction : FunctionBase, System.ICloneable {
        /// <summary>
        /// Passed with pointCount to ResolvePointCount in both point builders; whatever that
        /// returns is the number of t samples.
        /// </summary>
        private static int maxCodeID = 2;

        private static int pointCount = 50;

        /// <summary>
        /// Holds what CreateFunction returned for CodeTextX. CodeValid treats null here as invalid
        /// code, and GetX hands it to CalcFunction.
        /// </summary>
        internal object CompiledFunctionX;

        /// <summary>
        /// Backing store for CustomFunctionX; the y counterpart is the inherited UserFunction.
        /// </summary>
        internal ISimpleFunction CustomFunctionObjectX;

        /// <summary>
        /// Handler list behind the CalculateX event. GetX passes it to CalcFunction, and GetPoints
        /// accepts it as a source for x when there is no valid code. It is null while no handler is
        /// attached.
        /// </summary>
        private CalculateFunctionEventHandler CalcXInternal;

        private CalculateFunctionEventHandler CalcYInternal;

        /// <summary>
        /// Starts empty rather than null because GetPoints reads CodeTextX.Length without a null
        /// check.
        /// </summary>
        private string _FunctionTextX = "";

        private string _FunctionTextY = "";

        /// <summary>
        /// Setting this always calls NotifyChanges, even when the same object is assigned again.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [C1.Util.Localization.Localized("Gets or sets a custom function object for the x value calculation.")]
        public ISimpleFunction CustomFunctionX
        {
            get
            {
                return CustomFunctionObjectX;
            }
            set
            {
                CustomFunctionObjectX = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Alias for Min, the start of the t range. It is hidden from designer serialization, so
        /// only Min is persisted.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Plot")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [C1.Util.Localization.Localized("Gets or sets the minimum parameter value when plotting the function.")]
        public double MinT
        {
            get
            {
                return Min;
            }
            set
            {
                Min = value;
            }
        }

        /// <summary>
        /// Alias for Max, the end of the t range; like MinT, it is not serialized.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Plot")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [C1.Util.Localization.Localized("Gets or sets the maximum parameter value when plotting the function.")]
        public double MaxT
        {
            get
            {
                return Max;
            }
            set
            {
                Max = value;
            }
        }

        /// <summary>
        /// Maps onto the inherited UserFunction, so the y half reuses the base class's
        /// single-function slot.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [C1.Util.Localization.Localized("Gets or sets the custom function object for the y value calculation.")]
        public ISimpleFunction CustomFunctionY
        {
            get
            {
                return UserFunction;
            }
            set
            {
                UserFunction = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Compiles the code with parameter name t and label "X: ". Clone and Recompile pass the
        /// same pair, so the x code is compiled the same way in all three places.
        /// </summary>
        [C1.Util.Localization.Localized("Gets or sets the function code for the x value calculation.")]
        [System.ComponentModel.BrowsableAttribute(false)]
        public string CodeTextX
        {
            get
            {
                return this._FunctionTextX;
            }
            set
            {
                // An assignment of identical text skips both recompiling and change notification.
                if ((value != this._FunctionTextX))
                {
                    this._FunctionTextX = value;
                    this.CompiledFunctionX = base.CreateFunction(this._FunctionTextX, "t", "X: ");
                    NotifyChanges();
                }
            }
        }

        [C1.Util.Localization.Localized("Gets or sets the function code for the y value calculation.")]
        [System.ComponentModel.BrowsableAttribute(false)]
        public string CodeTextY
        {
            get
            {
                return this._FunctionTextY;
            }
            set
            {
                if ((value != this._FunctionTextY))
                {
                    this._FunctionTextY = value;
                    // Y code compiles into the inherited CompiledFunction, which GetY and
                    // CodeValid read.
                    this.CompiledFunction = base.CreateFunction(this._FunctionTextY, "t", "Y: ");
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Designer view of CodeTextX as lines. The setter joins the lines and goes through
        /// CodeTextX, so compiling and notification happen there. RefreshProperties.All makes the
        /// property grid reread every property after an edit.
        /// </summary>
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.TypeConverter))]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.All)]
        [C1.Util.Localization.Localized("Gets or sets the multi-line presentation of the function code for the x value calculation.")]
        [C1.Util.Localization.LocalizedCategory("Code")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string[] CodeLinesX
        {
            get
            {
                return TextToLines(this.CodeTextX);
            }
            set
            {
                this.CodeTextX = LinesToText(value);
            }
        }

        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.TypeConverter))]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.All)]
        [C1.Util.Localization.Localized("Gets or sets the multi-line presentation of the function code for the y value calculation.")]
        [C1.Util.Localization.LocalizedCategory("Code")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string[] CodeLinesY
        {
            get
            {
                return TextToLines(this.CodeTextY);
            }
            set
            {
                this.CodeTextY = LinesToText(value);
            }
        }

        /// <summary>
        /// Both compiled objects must exist; valid code on only one axis does not count as valid.
        /// </summary>
        public override bool CodeValid
        {
            get
            {
                return ((this.CompiledFunctionX != null) 
                            && (CompiledFunction != null));
            }
        }

        /// <summary>
        /// Only adds a designer default of 0, the same value the constructor writes into MinValue.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(0d)]
        public override double Min
        {
            get
            {
                return base.Min;
            }
            set
            {
                base.Min = value;
            }
        }

        /// <summary>
        /// Only adds a designer default of 1, matching the constructor's MaxValue.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(1d)]
        public override double Max
        {
            get
            {
                return base.Max;
            }
            set
            {
                base.Max = value;
            }
        }

        /// <summary>
        /// The accessors are Synchronized, so they lock on the instance and concurrent add/remove
        /// calls cannot lose handlers. When Delegate.Remove takes out the last handler,
        /// CalcXInternal becomes null again, and GetPoints then no longer counts the event as an x
        /// source.
        /// </summary>
        public event CalculateFunctionEventHandler CalculateX
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                CalcXInternal = ((CalculateFunctionEventHandler)(System.Delegate.Combine(CalcXInternal, value)));
            }

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                CalcXInternal = ((CalculateFunctionEventHandler)(System.Delegate.Remove(CalcXInternal, value)));
            }
        }

        public event CalculateFunctionEventHandler CalculateY
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                CalcYInternal = ((CalculateFunctionEventHandler)(System.Delegate.Combine(CalcYInternal, value)));
            }

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                CalcYInternal = ((CalculateFunctionEventHandler)(System.Delegate.Remove(CalcYInternal, value)));
            }
        }

        /// <summary>
        /// The t range defaults to 0..1.
        /// </summary>
        public ParametricFunction()
        {
            base.MinValue = 0;
            base.MaxValue = 1;
        }

        /// <summary>
        /// Copies settings into a new instance. The private text fields are written directly, and
        /// the code is compiled afresh, so the clone never shares compiled objects with this
        /// instance. CustomFunctionX/Y and the CalculateX/Y handlers are not carried over.
        /// </summary>
        object System.ICloneable.Clone()
        {
            ParametricFunction yf = new ParametricFunction();
            yf.AutoMaxEnabled = AutoMaxEnabled;
            yf.AutoMinEnabled = AutoMinEnabled;
            yf.MaxValue = MaxValue;
            yf.MinValue = MinValue;
            // Writing the field bypasses the CodeTextX setter and its comparison and
            // NotifyChanges; the compile is done explicitly on the next line.
            yf._FunctionTextX = _FunctionTextX;
            // CreateFunction runs on this instance, so it uses this object's language and code
            // type. Those are copied to the clone only afterwards.
            yf.CompiledFunctionX = CreateFunction(_FunctionTextX, "t", "X: ");
            yf._FunctionTextY = _FunctionTextY;
            yf.CompiledFunction = CreateFunction(_FunctionTextY, "t", "Y: ");
            yf.m_codeLang = m_codeLang;
            yf.m_codeType = m_codeType;
            yf.m_legendEntry = m_legendEntry;
            if ((m_lstyle != null))
            {
                // The line style is cloned rather than shared. Its listener is pointed at the
                // clone, so style edits notify the copy and not the original.
                yf.m_lstyle = ((ChartLineStyle)(((System.ICloneable)m_lstyle).Clone()));
                yf.m_lstyle.SetChangeListener(yf);
            }
            yf.m_method = m_method;
            yf.m_npoints = m_npoints;
            yf.m_overData = m_overData;
            yf.m_text = m_text;
            yf.m_visible = m_visible;
            return yf;
        }

        /// <summary>
        /// Evaluates x at t from the three x sources. Which source wins is decided inside
        /// CalcFunction.
        /// </summary>
        public double GetX(double t)
        {
            return CalcFunction(t
                        , CustomFunctionX
                        , CompiledFunctionX
                        , CalcXInternal);
        }

        /// <summary>
        /// Same as GetX, but with the y sources, including the inherited CompiledFunction.
        /// </summary>
        public double GetY(double t)
        {
            return CalcFunction(t
                       , CustomFunctionY
                       , CompiledFunction
                       , CalcYInternal);
        }

        /// <summary>
        /// Samples t evenly from MinValue to MaxValue, evaluates x and y at each step, and writes
        /// NaN points where the curve breaks so the line is split there. For example, with range
        /// 0..1 and 50 samples, inc = 1/49 ≈ 0.0204. Any change here must be mirrored in
        /// GetPointsD.
        /// </summary>
        protected override System.Drawing.PointF[] GetPoints(bool screen)
        {
            int intervals;
            double inc;
            System.Drawing.PointF[] pts;
            double i;
            double px;
            double py;
            double prevY;
            double px2;
            double py2;
            int test;
            // Code text was entered but at least one side failed to compile. Nothing is plotted in
            // that case, even if custom functions or handlers exist.
            if ((!CodeValid))
            {
                if (((CodeTextX.Length > 0) 
                            || (CodeTextY.Length > 0)))
                {
                    return null;
                }
            }
            // Without valid code, each axis needs either a custom function or a handler, or there
            // is nothing to plot.
            if ((!CodeValid))
            {
                if (((CustomFunctionY == null) 
                            && (CalcYInternal == null)))
                {
                    return null;
                }
                if (((CustomFunctionX == null) 
                            && (CalcXInternal == null)))
                {
                    return null;
                }
            }
            intervals = ResolvePointCount(maxCodeID
                            ,pointCount);
            // One step of t per gap between samples, so n samples span n-1 intervals.
            inc = ((MaxValue - MinValue) 
                        / (intervals - 1));
            // A range with MaxValue not above MinValue yields null, so a reversed or empty range
            // draws nothing.
            if ((inc <= 0))
            {
                return null;
            }
            pts = new System.Drawing.PointF[intervals];
            i = MinValue;
            px = 0;
            py = 0;
            prevY = 0;
            // t is advanced by repeated addition, so rounding can leave the last t slightly off
            // MaxValue.
            for(int n = 0; (n < intervals); n++)
            {
                if ((n != 0))
                {
                    i += inc;
                }
                px2 = GetX(i);
                py2 = GetY(i);
                // The result of TestExtrem means: 0 for no break, -1 to blank the previous point,
                // 1 to blank the current one. The x jump is tested first, and y is tested only
                // when x shows no break.
                test = 0;
                if ((n != 0))
                {
                    // Arguments are the previous t, the previous x value, the current t and the
                    // current x value.
                    test = TestExtrem(px, py, i
                                , px2, true);
                    if ((test == 0))
                    {
                        test = TestExtrem(px, prevY, i
                                    , py2, false);
                    }
                }
                // Overwrites the point already stored for the previous step, which cuts the line
                // before this sample.
                if ((test == -1))
                {
                    pts[(n - 1)].X = float.NaN;
                    pts[(n - 1)].Y = float.NaN;
                }
                // The current point is blanked when either coordinate is reported by IsInHole or
                // when the jump test chose this side.
                if (((
                            (IsInHole(px2) 
                            || IsInHole(py2)) || (test == 1)) == true))
                {
                    pts[n].X = float.NaN;
                    pts[n].Y = float.NaN;
                }
                else
                {
                    // Screen mode converts through ConvertPoint. Otherwise the raw values are
                    // narrowed to float, losing precision.
                    if (screen)
                    {
                        pts[n] = ConvertPoint(px2, py2);
                    }
                    else
                    {
                        pts[n].X = ((float)(px2));
                        pts[n].Y = ((float)(py2));
                    }
                }
                // Despite its name, px keeps the previous t, py the previous x value and prevY the
                // previous y value; these feed the next TestExtrem calls.
                px = i;
                py = px2;
                prevY = py2;
            }
            return pts;
        }

        /// <summary>
        /// Same sampling and break logic as GetPoints, but in double precision and storing px2/py2
        /// as computed values. Keep the two methods in step when either changes.
        /// </summary>
        internal override PointD[] GetPointsD(bool screen)
        {
            int intervals;
            double inc;
            PointD[] pts;
            double i;
            double px;
            double py;
            double prevY;
            double px2;
            double py2;
            int test;
            if ((!CodeValid))
            {
                if (((CodeTextX.Length > 0) 
                            || (CodeTextY.Length > 0)))
                {
                    return null;
                }
            }
            if ((!CodeValid))
            {
                if (((CustomFunctionY == null) 
                            && (CalcYInternal == null)))
                {
                    return null;
                }
                if (((CustomFunctionX == null) 
                            && (CalcXInternal == null)))
                {
                    return null;
                }
            }
            intervals = ResolvePointCount(maxCodeID
                            ,pointCount);
            inc = ((MaxValue - MinValue) 
                        / (intervals - 1));
            if ((inc <= 0))
            {
                return null;
            }
            pts = new PointD[intervals];
            i = MinValue;
            px = 0;
            py = 0;
            prevY = 0;
            for(int n = 0; (n < intervals); n++)
            {
                if ((n != 0))
                {
                    i += inc;
                }
                px2 = GetX(i);
                py2 = GetY(i);
                test = 0;
                if ((n != 0))
                {
                    test = TestExtrem(px, py, i
                                , px2, true);
                    if ((test == 0))
                    {
                        test = TestExtrem(px, prevY, i
                                    , py2, false);
                    }
                }
                if ((test == -1))
                {
                    pts[(n - 1)].X = double.NaN;
                    pts[(n - 1)].Y = double.NaN;
                }
                if (((
                            (IsInHole(px2) 
                            || IsInHole(py2)) || (test == 1)) == true))
                {
                    pts[n].X = double.NaN;
                    pts[n].Y = double.NaN;
                }
                else
                {
                    pts[n].X = px2;
                    pts[n].Y = py2;
                }
                px = i;
                py = px2;
                prevY = py2;
            }
            return pts;
        }

        /// <summary>
        /// Decides whether a sign change of one coordinate between two samples is a smooth crossing
        /// or a jump. A1/A2 are t values and Ay1/Ay2 are the coordinate values there. The method
        /// bisects [A1, A2], re-evaluating the same coordinate with GetX or GetY.
        /// </summary>
        private int TestExtrem(double A1, double Ay1
                        , double A2, double Ay2, bool isx)
        {
            double c;
            double a;
            double b;
            double t;
            double yK;
            double yd;
            // No test when the previous t or the previous value is reported by IsInHole.
            if (((IsInHole(A1) 
                        || IsInHole(Ay1)) == true))
            {
                return 0;
            }
            // Only a strict sign flip starts the search; a value of exactly zero at either end
            // does not.
            if ((((Ay1 > 0)
                        && (Ay2 < 0)) 
                        || ((Ay1 < 0) 
                        && (Ay2 > 0))))
            {
                // c is the full jump across the interval; the endpoint values Ay1 and Ay2 are
                // never updated, only a and b.
                c = System.Math.Abs((Ay2 - Ay1));
                a = A1;
                b = A2;
                // No loop condition: the n > 5 check forces a return, so at most seven midpoints
                // are evaluated per call.
                for(int n = 0; ; n++)
                {
                    t = (0.5 * (a + b));
                    if (isx)
                    {
                        yK = GetX(t);
                    }
                    else
                    {
                        yK = GetY(t);
                    }
                    if (((IsInHole(yK) == true) 
                                || (n > 5)))
                    {
                        // The comparison is signed. Example: Ay1 = 10, Ay2 = -10, and the midpoint
                        // keeps growing to yK = 1000. Then 990 < -1010 is false, so 1 is returned
                        // and the current point is blanked.
                        if (((yK - Ay1) 
                                    < (Ay2 - yK)))
                        {
                            return -1;
                        }
                        return 1;
                    }
                    yd = 0;
                    // A midpoint with Ay1's sign moves the lower end up, because the flip lies in
                    // [t, b].
                    if ((System.Math.Sign(yK) == System.Math.Sign(Ay1)))
                    {
                        yd = System.Math.Abs((Ay2 - yK));
                        a = t;
                    }
                    // A midpoint with Ay2's sign moves the upper end down, because the flip lies
                    // in [a, t].
                    if ((System.Math.Sign(yK) == System.Math.Sign(Ay2)))
                    {
                        yd = System.Math.Abs((yK - Ay1));
                        b = t;
                    }
                    // A midpoint of exactly 0 matches neither sign, leaves yd at 0 and counts as
                    // continuous. Example: Ay1 = 1, Ay2 = -1 (c = 2) and yK = 0.1 give yd = 1.1 <
                    // 2, so the crossing is smooth and 0 is returned. With Ay1 = 10, Ay2 = -10 and
                    // yK = 100, yd = 110 is not below 20, so bisection goes on.
                    if ((yd < c))
                    {
                        return 0;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Rebuilds both compiled objects from the current text, for example when
        /// FunctionsCollection.RecompileAll runs after ChartData is attached.
        /// </summary>
        protected internal override void Recompile()
        {
            CompiledFunctionX = CreateFunction(CodeTextX, "t", "X: ");
            CompiledFunction = CreateFunction(CodeTextY, "t", "Y: ");
        }
    }

    /// <summary>
    /// Ordered list of FunctionBase items tied to an owning ChartData. Each insert, remove, clear
    /// or set is reported to the owner. StringToType and TypeToString let the element type be
    /// written as a name and read back.
    /// </summary>
    [System.ComponentModel.EditorAttribute(typeof(FunctionsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class FunctionsCollection : System.Collections.CollectionBase, C1.Win.DorviRoBase.IMemberTypeEncoder {
        /// <summary>
        /// Owning chart data. While it is null, change notifications are dropped.
        /// </summary>
        private ChartData xf;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Type StringToType(string memberType)
        {
            // Only the two known names map to types; any other name yields null.
            if ((memberType == "YFunction"))
            {
                return typeof(YFunction);
            }
            if ((memberType == "ParametricFunction"))
            {
                return typeof(ParametricFunction);
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public string TypeToString(object member)
        {
            // Objects of any other type are encoded as an empty string.
            if ((member is YFunction))
            {
                return "YFunction";
            }
            if ((member is ParametricFunction))
            {
                return "ParametricFunction";
            }
            return string.Empty;
        }

        internal ChartData ChartData
        {
            get
            {
                return this.xf;
            }
            // Attaching a non-null owner recompiles every function; detaching with null does not.
            set
            {
                this.xf = value;
                if ((this.xf != null))
                {
                    this.RecompileAll();
                }
            }
        }

        internal FunctionsCollection()
        {
        }

        /// <summary>
        /// Returns the first "Function N" label not yet used. For example, if "Function 0" and
        /// "Function 2" exist, it returns "Function 1". found is true when the label is free.
        /// </summary>
        private string GetLabel()
        {
            string label;
            int cnt = 0;
            int i;
            bool found;
            while (true)
            {
                label = ("Function " 
                            + cnt.ToString());
                found = true;
                for(i = 0; (i < this.Count); i++)
                {
                    if (((this[i] != null) 
                                && (this[i].Label == label)))
                    {
                        found = false;
                        break;
                    }
                }
                // The cap returns "Function 32767" even if that label is taken, so the loop always
                // ends.
                if ((((found == true) 
                            || (cnt >= 32767)) 
                            == true))
                {
                    return label;
                }
                cnt++;
            }
        }

        public FunctionBase this[int i]
        {
            get
            {
                return ((FunctionBase)(this.List[i]));
            }
        }

        /// <summary>
        /// f must not be null, since its Label is read first. Only an empty label is replaced with
        /// a generated one.
        /// </summary>
        public int Add(FunctionBase f)
        {
            if ((f.Label.Length == 0))
            {
                f.Label = this.GetLabel();
            }
            return this.List.Add(f);
        }

        /// <summary>
        /// Unlike Add, leaves an empty label as it is.
        /// </summary>
        public void Insert(int index, FunctionBase f)
        {
            this.List.Insert(index, f);
        }

        public void Remove(FunctionBase f)
        {
            this.List.Remove(f);
        }

        public bool Contains(FunctionBase f)
        {
            return this.List.Contains(f);
        }

        public void CopyTo(FunctionBase[] array, int index)
        {
            ((System.Collections.ICollection)(this.List)).CopyTo(array, index);
        }

        public int IndexOf(FunctionBase f)
        {
            return this.List.IndexOf(f);
        }

        /// <summary>
        /// Draws every item regardless of Visible. The enumerator is disposed only if it implements
        /// IDisposable, the same pattern foreach uses.
        /// </summary>
        internal void Draw(System.Drawing.Graphics g)
        {
            System.Collections.IEnumerator enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    FunctionBase function = ((FunctionBase)(enumerator.Current));
                    function.Draw(g);
                }
            }
            finally
            {
                System.IDisposable disposer = (enumerator as System.IDisposable);
                if ((disposer != null))
                {
                    disposer.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws only visible items whose PlotOverData equals rOverDat, so items can be split into
        /// two drawing passes by that flag.
        /// </summary>
        internal void DrawFiltered(System.Drawing.Graphics g, bool rOverDat)
        {
            System.Collections.IEnumerator enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    FunctionBase function = ((FunctionBase)(enumerator.Current));
                    if (((function.PlotOverData == rOverDat) 
                                && function.Visible))
                    {
                        function.Draw(g);
                    }
                }
            }
            finally
            {
                System.IDisposable disposer = (enumerator as System.IDisposable);
                if ((disposer != null))
                {
                    disposer.Dispose();
                }
            }
        }

        internal void RecompileAll()
        {
            System.Collections.IEnumerator enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    FunctionBase function = ((FunctionBase)(enumerator.Current));
                    function.Recompile();
                }
            }
            finally
            {
                System.IDisposable disposer = (enumerator as System.IDisposable);
                if ((disposer != null))
                {
                    disposer.Dispose();
                }
            }
        }

        /// <summary>
        /// Gives the item its back-reference before it enters the list. CollectionBase raises this
        /// for both Add and Insert.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            FunctionBase fb = (value as FunctionBase);
            if ((fb != null))
            {
                fb.Functions = this;
            }
            base.OnInsert(index, value);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Notification comes after the base step, so the owner sees the list already changed.
            this.NotifyOwnerChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this.NotifyOwnerChanged();
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.NotifyOwnerChanged();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            this.NotifyOwnerChanged();
        }

        internal void NotifyOwnerChanged()
        {
            if ((this.xf != null))
            {
                this.xf.NotifyChanges();
            }
        }

        /// <summary>
        /// Used by the collection editor. The new item is already in the list and carries a
        /// generated label.
        /// </summary>
        internal YFunction AddYFunction()
        {
            YFunction f = new YFunction();
            this.Add(f);
            return f;
        }

        internal ParametricFunction AddParametricFunction()
        {
            ParametricFunction f = new ParametricFunction();
            this.Add(f);
            return f;
        }

        /// <summary>
        /// Widens the bounds passed in with each function's GetPositiveDataBounds, then repairs
        /// unusable results.
        /// </summary>
        internal void GetDataRange(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
        {
            System.Collections.IEnumerator enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    FunctionBase function = ((FunctionBase)(enumerator.Current));
                    function.GetPositiveDataBounds(ref xmin, ref ymin, ref xmax, ref ymax);
                }
            }
            finally
            {
                System.IDisposable disposer = (enumerator as System.IDisposable);
                if ((disposer != null))
                {
                    disposer.Dispose();
                }
            }
            // If neither x bound is known, the x range becomes 0..1.
            if (double.IsNaN(xmin) 
                        && double.IsNaN(xmax))
            {
                xmin = 0;
                xmax = 1;
            }
            // One missing bound is set one unit from the other; for example, xmax = 5 with xmin
            // NaN gives xmin = 4.
            if (double.IsNaN(xmin))
            {
                xmin = (xmax - 1);
            }
            if (double.IsNaN(xmax))
            {
                xmax = (xmin + 1);
            }
            // Bounds still equal to double.MaxValue and double.MinValue were never widened. They
            // fall back to 0.1..1, not 0..1.
            if ((xmin == double.MaxValue) 
                        && (xmax == double.MinValue))
            {
                xmin = 0.1;
                xmax = 1;
            }
            if ((ymin == double.MaxValue) 
                        && (ymax == double.MinValue))
            {
                ymin = 0.1;
                ymax = 1;
            }
        }

        /// <summary>
        /// Same as GetDataRange but uses GetDataBounds. It has no x sentinel fallback, and an
        /// untouched y range becomes 0..1.
        /// </summary>
        internal void GetDataRangeWithDefaults(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
        {
            System.Collections.IEnumerator enumerator = this.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    FunctionBase function = ((FunctionBase)(enumerator.Current));
                    function.GetDataBounds(ref xmin, ref ymin, ref xmax, ref ymax);
                }
            }
            finally
            {
                System.IDisposable disposer = (enumerator as System.IDisposable);
                if ((disposer != null))
                {
                    disposer.Dispose();
                }
            }
            if (double.IsNaN(xmin) 
                        && double.IsNaN(xmax))
            {
                xmin = 0;
                xmax = 1;
            }
            if (double.IsNaN(xmin))
            {
                xmin = (xmax - 1);
            }
            if (double.IsNaN(xmax))
            {
                xmax = (xmin + 1);
            }
            if ((ymin == double.MaxValue) 
                        && (ymax == double.MinValue))
            {
                ymin = 0;
                ymax = 1;
            }
        }
    }

    /// <summary>
    /// Designer collection editor for FunctionsCollection. It offers both function types and
    /// creates items by adding them straight to the edited collection.
    /// </summary>
    internal class FunctionsCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor {
    	public FunctionsCollectionEditor(System.Type type) : base(type)
    	{
    	}

        /// <summary>
        /// Offered types in this order: YFunction, then ParametricFunction.
        /// </summary>
        protected override System.Type[] CreateNewItemTypes()
        {
            System.Type[] arr = new System.Type[2];
            arr[0] = typeof(YFunction);
            arr[1] = typeof(ParametricFunction);
            return arr;
        }

        /// <summary>
        /// Creates the new item through the edited object so it is already owned and labeled. A
        /// FunctionsCollection is called directly. Any other object is searched by reflection for a
        /// non-public instance method with the matching name. If no method is found,
        /// base.CreateInstance is used.
        /// </summary>
        protected override object CreateInstance(System.Type itemType)
        {
            string m = "";
            System.Reflection.MethodInfo minfo;
            object ret;
            if ((base.m_value != null))
            {
                if ((base.m_value is FunctionsCollection))
                {
                    FunctionsCollection fc = ((FunctionsCollection)(base.m_value));
                    if (itemType.Equals(typeof(YFunction)))
                    {
                        return fc.AddYFunction();
                    }
                    else
                    {
                        if (itemType.Equals(typeof(ParametricFunction)))
                        {
                            return fc.AddParametricFunction();
                        }
                    }
                }
                else
                {
                    if (itemType.Equals(typeof(YFunction)))
                    {
                        m = "AddNewYFunction";
                    }
                    else
                    {
                        // Any item type other than YFunction selects the parametric method name.
                        m = "AddNewParametricFunction";
                    }
                    minfo = base.m_value.GetType().GetMethod(m, (System.Reflection.BindingFlags.NonPublic 
                                    | System.Reflection.BindingFlags.Instance));
                    if ((minfo != null))
                    {
                        ret = minfo.Invoke(base.m_value, null);
                        return ret;
                    }
                }
            }
            return base.CreateInstance(itemType);
        }

        /// <summary>
        /// SaveItems runs before the dialog opens; Cancel later calls RestoreItems on the same
        /// edited value.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            this.SaveItems(value);
            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Any edit inside the dialog is forwarded to the collection's owner as a change.
        /// </summary>
        protected override void OnEditObjectChanged(object obj)
        {
            FunctionsCollection fc;
            if (((obj != null) 
                        && (obj is FunctionsCollection)))
            {
                fc = ((FunctionsCollection)(obj));
                fc.NotifyOwnerChanged();
            }
        }

        /// <summary>
        /// On runtimes with major version below 2, the item is removed here directly. On later
        /// runtimes this method only permits the removal. It returns true in both cases.
        /// </summary>
        protected override bool CanRemoveInstance(object value)
        {
            FunctionsCollection fc;
            if ((((System.Environment.Version.Major < 2) 
                        && ((base.m_value is FunctionsCollection) 
                        && (value is FunctionBase))) == true))
            {
                fc = ((FunctionsCollection)(base.m_value));
                fc.Remove(((FunctionBase)(value)));
            }
            return true;
        }

        protected override void OnCancelButtonClick(object sender, System.EventArgs e)
        {
            this.RestoreItems(base.m_value);
        }

        /// <summary>
        /// Clearing the label after destruction means that if the object is added again, Add gives
        /// it a fresh "Function N" label.
        /// </summary>
        protected override void DestroyInstance(object inst)
        {
            FunctionBase fb;
            base.DestroyInstance(inst);
            if ((inst is FunctionBase))
            {
                fb = ((FunctionBase)(inst));
                fb.Label = "";
            }
        }
    }

    /// <summary>
    /// Compiles user code into an in-memory assembly. It builds a namespace UserFunction with a
    /// public class Calculator and a public double Calculate method, compiles with the C# or VB
    /// provider, and instantiates UserFunction.Calculator. One code tree is kept and rewritten on
    /// every call, so calls must not overlap.
    /// </summary>
    internal class FunctionCompiler
    {
        private System.CodeDom.CodeCompileUnit compileUnit = new System.CodeDom.CodeCompileUnit();
        private System.CodeDom.CodeNamespace ns = new System.CodeDom.CodeNamespace("UserFunction");
        private System.CodeDom.CodeMemberMethod method = new System.CodeDom.CodeMemberMethod();
        private System.CodeDom.CodeTypeDeclaration classFun = new System.CodeDom.CodeTypeDeclaration("Calculator");
        /// <summary>
        /// Results of the most recent compile. GetCompileErrors reads them, so it must follow a
        /// call to CreateFunctionInstance.
        /// </summary>
        private System.CodeDom.Compiler.CompilerResults results;
        private System.CodeDom.Compiler.ICodeCompiler csCompiler;
        private System.CodeDom.Compiler.ICodeCompiler vbCompiler;

        public FunctionCompiler()
        {
            init();
        }

        /// <summary>
        /// Created on first use and cached for later calls.
        /// </summary>
        private System.CodeDom.Compiler.ICodeCompiler Compiler1
        {
            get
            {
                if ((this.csCompiler == null))
                {
                    Microsoft.CSharp.CSharpCodeProvider cp1 = new Microsoft.CSharp.CSharpCodeProvider();
                    this.csCompiler = cp1.CreateCompiler();
                }
                return this.csCompiler;
            }
        }

        private System.CodeDom.Compiler.ICodeCompiler Compiler2
        {
            get
            {
                if ((this.vbCompiler == null))
                {
                    Microsoft.VisualBasic.VBCodeProvider cp2 = new Microsoft.VisualBasic.VBCodeProvider();
                    this.vbCompiler = cp2.CreateCompiler();
                }
                return this.vbCompiler;
            }
        }

        /// <summary>
        /// Wires the fixed parts of the tree once: the System import, the public class, and the
        /// method's name, return type and visibility. Parameters, body and base types are filled in
        /// per call.
        /// </summary>
        private void init()
        {
            this.compileUnit.Namespaces.Add(this.ns);
            this.ns.Imports.Add(new System.CodeDom.CodeNamespaceImport("System"));
            this.ns.Types.Add(this.classFun);
            method.ReturnType = new System.CodeDom.CodeTypeReference(typeof(double));
            classFun.TypeAttributes = System.Reflection.TypeAttributes.Public;
            this.classFun.Members.Add(this.method);
            method.Attributes = System.CodeDom.MemberAttributes.Public;
            method.Name = "Calculate";
        }

        /// <summary>
        /// codeLang picks the compiler; any value other than CSharp uses VB. For codeType, Formula
        /// wraps txt as a return expression, Method uses txt as the whole body, and Unit compiles
        /// txt as complete source. inp names the parameter. Error texts are added to errs, prefixed
        /// with name. When fenop is true, nothing from this assembly is referenced.
        /// </summary>
        public object CreateFunctionInstance(FunctionCodeLanguageEnum codeLang, FunctionCodeTypeEnum codeType, string txt, string inp, System.Collections.ArrayList errs, string name, bool fenop)
        {
            System.CodeDom.Compiler.ICodeCompiler comp;
            string[] reffs1;
            System.CodeDom.Compiler.CompilerParameters reffs;
            System.CodeDom.CodeCompileUnit unit;
            string codes;
            if ((codeLang == FunctionCodeLanguageEnum.CSharp))
            {
                comp = this.Compiler1;
            }
            else
            {
                comp = this.Compiler2;
            }
            // Cleared on every call so base types from an earlier call do not pile up.
            this.classFun.BaseTypes.Clear();
            if ((fenop == false))
            {
                if ((codeLang == FunctionCodeLanguageEnum.CSharp))
                {
                    this.classFun.BaseTypes.Add(typeof(ISimpleFunction));
                }
                else
                {
                    // object goes first so ISimpleFunction lands in the second slot; the VB
                    // generator writes the first base type of a class as the one it inherits.
                    this.classFun.BaseTypes.Add(typeof(object));
                    this.classFun.BaseTypes.Add(typeof(ISimpleFunction));
                }
            }
            unit = compileUnit;
            switch (codeType)
            {
                // Empty case that falls through, so Formula and Method share the body-building
                // code below.
                case FunctionCodeTypeEnum.Formula:
                    
                case FunctionCodeTypeEnum.Method:
                    this.method.Statements.Clear();
                    this.method.Parameters.Clear();
                    // The single double parameter takes the name in inp, for example "t" for
                    // parametric functions.
                    this.method.Parameters.Add(new System.CodeDom.CodeParameterDeclarationExpression(typeof(double), inp));
                    this.method.ImplementationTypes.Clear();
                    if ((codeLang == FunctionCodeLanguageEnum.CSharp))
                    {
                        if ((codeType == FunctionCodeTypeEnum.Formula))
                        {
                            // For example, txt "Math.Sin(t)" becomes "return Math.Sin(t);". Math
                            // resolves through the System import.
                            codes = ("return " 
                                        + (txt + ";"));
                        }
                        else
                        {
                            codes = txt;
                        }
                    }
                    else
                    {
                        if ((fenop == false))
                        {
                            // VB needs an explicit Implements clause on the method;
                            // ImplementationTypes produces it.
                            this.method.ImplementationTypes.Add(typeof(ISimpleFunction));
                        }
                        if ((codeType == FunctionCodeTypeEnum.Formula))
                        {
                            // VB statements take no semicolon, so the expression is only prefixed
                            // with return.
                            codes = ("return " 
                                        + txt);
                        }
                        else
                        {
                            codes = txt;
                        }
                    }
                    // The body is one verbatim snippet. For Method, txt must already hold complete
                    // statements, including the return.
                    this.method.Statements.Add(new System.CodeDom.CodeExpressionStatement(new System.CodeDom.CodeSnippetExpression(codes)));
                    break;
                // Compiles txt as a full source file and ignores the prepared tree. The code must
                // still declare UserFunction.Calculator, or CreateInstance at the end finds
                // nothing.
                case FunctionCodeTypeEnum.Unit:
                    if ((codeLang == FunctionCodeLanguageEnum.CSharp))
                    {
                        if ((fenop == true))
                        {
                            // With fenop true, the source declares its own ISimpleFunction
                            // interface in the UserFunction namespace instead of importing this
                            // assembly's.
                            unit = new System.CodeDom.CodeSnippetCompileUnit(("namespace UserFunction{ public interface ISimpleFunction{double Calculate( double x);}}" 
                                            + txt));
                        }
                        else
                        {
                            unit = new System.CodeDom.CodeSnippetCompileUnit(("using C1.Win.DorviRo;\n" 
                                            + txt));
                        }
                    }
                    else
                    {
                        if ((fenop == true))
                        {
                            unit = new System.CodeDom.CodeSnippetCompileUnit(("Namespace UserFunction\nInterface ISimpleFunction\nFunction Calculate(x as double) as double\nEnd Interface\nEnd Namespace\n" 
                                            + txt));
                        }
                        else
                        {
                            unit = new System.CodeDom.CodeSnippetCompileUnit(("imports C1.Win.DorviRo\n" 
                                            + txt));
                        }
                    }
                    break;
            }
            // With fenop true only mscorlib is referenced. Otherwise this assembly's file is
            // referenced too, so the generated class can implement ISimpleFunction.
            if ((fenop == true))
            {
                reffs1 = new string[1];
                reffs1[0] = "mscorlib.dll";
                reffs = new System.CodeDom.Compiler.CompilerParameters(reffs1);
            }
            else
            {
                reffs1 = new string[2];
                reffs1[0] = "mscorlib.dll";
                reffs1[1] = System.Reflection.Assembly.GetExecutingAssembly().Location;
                reffs = new System.CodeDom.Compiler.CompilerParameters(reffs1);
            }
            reffs.GenerateInMemory = true;
            // Any exception from the compiler yields null and adds nothing to errs.
            try
            {
                if ((comp != null))
                {
                    this.results = comp.CompileAssemblyFromDom(reffs, unit);
                }
            }
            catch
            {
                return null;
            }
            if ((this.results == null))
            {
                return null;
            }
            // Each message is formatted as "{name} {text}"; with name "X: " that gives "X:  "
            // followed by the error text.
            if ((this.results.Errors.Count > 0))
            {
                int i;
                int cnts = this.results.Errors.Count;
                if ((errs != null))
                {
                    for(i = 0; (i < cnts); i++)
                    {
                        errs.Add(string.Format("{0} {1}", name, this.results.Errors[i].ErrorText));
                    }
                }
                return null;
            }
            // Assembly.CreateInstance returns null when no type named UserFunction.Calculator
            // exists in the compiled assembly.
            object ret = this.results.CompiledAssembly.CreateInstance("UserFunction.Calculator");
            return ret;
        }

        /// <summary>
        /// Copies the texts of the last compile's errors. If nothing has been compiled yet, results
        /// is null and reading Errors throws.
        /// </summary>
        public string[] GetCompileErrors()
        {
            int cnt = this.results.Errors.Count;
            string[] errs = new string[cnt];
            for(int i = 0; (i < cnt); i++)
            {
                errs[i] = this.results.Errors[i].ErrorText;
            }
            return errs;
        }
    }
}

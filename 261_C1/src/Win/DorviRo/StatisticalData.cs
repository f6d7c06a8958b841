using System;
using System.Text;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Provides statistical information about the series data to a <see cref="StatisticalData"/> object.
    /// </summary>
    /// <remarks>
    /// <para>The <see cref="StatisticalData.ReturnsDoubleArray"/> method pointer
    /// is bound to a method that returns a double-precision floating-point data array for
    /// the associated series.
    /// </para>
    /// <para>For series with XY data, the <see cref="StatisticalData.ReturnsDoubleArrayXY"/> 
    /// method pointer is bound to a method that returns a jagged double-precision floating-point data array of
    /// the XY data for the associated series.
    /// </para>
    /// <para>The <see cref="StatisticalData.TestForDataHole"/> method pointer is bound
    /// to a method that interrogates the data elements of the array to determine if
    /// they represent <b>null</b> or holes values. In that case, <b>TestForDataHole</b> should
    /// return a <b>true</b> value.
    ///</para>
    /// </remarks>
    /// <example>
    /// The following code shows how to delegate for methods needed to get statistical information:
    /// <code lang="VB">
    ///    ' assume that _data_1 is a double array containing the 'mydata' data
    ///    _data_1 = New Double() {2.343, 2.435, 1.890, 1.123, 1.690}
    ///    Series(0).Statistics.ReturnsDoubleArray = New StatisticalData.GetDoubleArray(AddressOf GetDataFor_data_1)
    ///    Function GetDataFor_data_1() As Double()
    ///        Return _data_1
    ///    End Function
    /// </code>
    /// </example>
    [TypeConverter(typeof(HiddenPropsTypeConverter))]
    public class StatisticalData
    {
        #region delegate types

        /// <summary>
        /// Represents a method pointer for a method that returns a double-precision floating-point array.
        /// </summary>
        /// <returns>System.Double[]</returns>
        /// <remarks>
        /// The <see cref="StatisticalData.ReturnsDoubleArray"/> method pointer
        /// is bound to a method that returns a double-precision floating-point data array for
        /// the associated series.
        /// </remarks>
        public delegate double[] GetDoubleArray();
        /// <summary>
        /// Represents a method pointer for a method that returns a double-precision floating-point jagged array.
        /// </summary>
        /// <returns>System.Double[][]</returns>
        /// <remarks>
        /// For series with XY data, the <see cref="StatisticalData.ReturnsDoubleArrayXY"/> 
        /// method pointer is bound to a method that returns a jagged double-precision floating-point data array of
        /// the XY data for the associated series.
        /// </remarks>
        public delegate double[][] GetDoubleArrayXY();
        /// <summary>
        /// Represents a method pointer for a method that returns a true value when the specified 
        /// double-precision floating-point data point represents a data "hole".
        /// </summary>
        /// <param name="x">System.Double.</param>
        /// <returns>System.Boolen</returns>
        /// <remarks>
        /// <para>The <see cref="StatisticalData.TestForDataHole"/> method pointer is bound
        /// to a method that interrogates the data elements of the array to determine if
        /// they represent values in the array that should not be used in the statistical 
        /// calculations and represent holes or <b>NaN</b> values. In that case, the internal
        /// method should return a <b>true</b> value.
        ///</para>
        /// </remarks>
        public delegate bool IsHole(double x);

        #endregion delegate types

        #region fields
        
        internal double DataMax { get {return _maxData.GetValue();}}
        internal double DataMin { get {return _minData.GetValue();}}
        /// <summary>
        /// Indexed by (int)Level; the entries run from the P99 value down to the P10 value and must
        /// keep that order and count.
        /// </summary>
        internal double[] zScores = new double[]{ 2.57583, 2.32635, 1.95996, 1.644854, 1.281552, 0.842, 0.674490, 0.524, 0.253347, 0.126};
        #endregion fields

        #region constructor (instance ok)
        internal StatisticalData()
        {
            Reset();
            _confidenceInterval = new ConfidenceInterval(this);
        }
        #endregion constructor (instance ok)

        #region methods
        /// <summary>
        /// Clears every cached figure; the owner must call this whenever the series data or the
        /// delegates change, because nothing else refreshes the caches.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void Reset()
        {
            // A negative count means not yet computed, which makes SampleCount fetch the data
            // again.
            _numOfDataPoints = -1;
            _mean.Invalidate();
            _median.Invalidate();
            _stdDev.Invalidate();
            _variance.Invalidate();
            _maxData.Invalidate();
            _minData.Invalidate();
            _rsq.Invalidate();
        }

        private bool isNaN(double d)
        {
            return Double.IsInfinity(d) || Double.IsNaN(d);
        }
        private IsHole _f;
        private void GetF()
        {
            // Without a user hole test, NaN and both infinities are treated as holes. The test is
            // re-read on every computation so a delegate assigned later takes effect.
            _f = TestForDataHole == null ? new IsHole(isNaN) : TestForDataHole;
        }
        private double[] GetDataForStatistics()
        {
			// Zero here, not -1, marks the count as computed, so SampleCount will not call the
			// delegates again until Reset.
			_numOfDataPoints = 0;
            // ReturnsDoubleArray takes precedence; the XY delegate is consulted only when no plain
            // array delegate is bound.
            if ( ReturnsDoubleArray != null )
            {
                double[] res = ReturnsDoubleArray();
                if (res != null)
                {
                    _numOfDataPoints = res.Length;
                    GetF();
                    for (int i = 0; i < res.Length; i++)
                    {
                        if (_f(res[i]))
                            _numOfDataPoints--;
                    }
                }
                return res;
            }
            else if ( ReturnsDoubleArrayXY != null ) 
            {
                double[][] res = ReturnsDoubleArrayXY();
				// This dereferences res[0] and res[1], so the jagged array is expected to hold at
				// least two rows when it is not null.
				if (res!=null && res[0]!=null && res[1]!=null)
				{
					// Only the overlapping length of X and Y is counted; a pair is dropped when
					// either coordinate is a hole.
					_numOfDataPoints = Math.Min(res[0].Length, res[1].Length);
                    int count = _numOfDataPoints;
                    GetF();
                    for (int i = 0; i < count; i++)
					{
						double x = res[0][i];
						double y = res[1][i];
						if (_f(x) || _f(y))
							_numOfDataPoints--;
					}
				}
                // For XY data the single-value statistics (mean, median, variance) work on the Y
                // values only.
                return res != null ? res[1] : null;
            }
            return null;
        }

        #endregion methods

	    #region properties

        /// <summary>
        /// Gets an object reporting the confidence interval for the associated data.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets an object reporting the confidence interval for the associated data.")]
        public ConfidenceInterval Confidence
        {
            get{return _confidenceInterval;}
        }
        /// <summary>
        /// Gets a string indicating whether data is available for statistical calculations.
        /// </summary>
        [C1Description("Gets a string indicating whether data is available for statistical calculations.")]
        public string DataStatus
        {
            get{
                if (ReturnsDoubleArray!=null && SampleCount>0) return LocalizationManager.GetString("Available");
                if (ReturnsDoubleArrayXY!=null && SampleCount>0) return LocalizationManager.GetString("XY available");
                return LocalizationManager.GetString("Not available");
            }
        }
        /// <summary>
        /// Gets the number of data elements used to compute the statistics.
        /// </summary>
        [C1Description("Gets the number of data elements used to compute the statistics.")]
        public int SampleCount
        {
            get{
                // The count is computed lazily and shares the cache reset with the other
                // statistics.
                if (_numOfDataPoints<0)
                    GetDataForStatistics();
                return _numOfDataPoints;
            }
        }
        /// <summary>
        /// Gets or sets whether statistic calculations are reported in property grids and by reflection.
        /// </summary>
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description("Gets or sets whether statistic calculations are reported in property grids and by reflection.")]
        public bool PropertyGridEnabled
        {
            get{ return _statsEnabled; }
            set{ _statsEnabled = value; }
        }
        /// <summary>
        /// Gets the mean value of the associated data.
        /// </summary>
        [C1Description("Gets the mean value of the associated data.")]
        public double Mean
        {
            get{
                if (_mean.HasValue)
                    return _mean.GetValue();
                double[] res = GetDataForStatistics();
                    
                if (res==null || res.Length==0)
                    _maxData = _minData = _mean = new CachedValue(double.NaN);
                else
                {
                    int N = 0;
                    double sum = 0;
                    // These extremes stay unchanged unless at least one value passes the hole
                    // test; the N > 0 check below keeps them out of the results.
                    double mx = double.MinValue;
                    double mn = double.MaxValue;
                    GetF();
                    for (int i=0; i<res.Length; i++)
                    {
                        double d = res[i];
                        if (!_f(d))
                        {
                            sum+=d;                                        
                            if (mx < d) mx = d;
                            if (mn > d) mn = d;
                            N++;
                        }
                    }
                    if (N>0)
                    {
                        _mean = new CachedValue(sum/N); 
                        _maxData = new CachedValue(mx); 
                        _minData = new CachedValue(mn); 
                    }
                    else 
                        _maxData = _minData = _mean = new CachedValue( double.NaN );
                }
                return _mean.GetValue();
            }
        }
        /// <summary>
        /// Gets the median value of the associated data.
        /// </summary>
        [C1Description("Gets the median value of the associated data.")]
        public double Median
        {
            get{
                if (_median.HasValue)
                    return _median.GetValue();
                double[] res = GetDataForStatistics();
                    
                if (res==null || res.Length == 0)
                {
                    _median = new CachedValue( double.NaN );
                    return _median.GetValue();
                }

                GetF();
                int n = 0;
                // number of NaN's
                for (int i=0; i<res.Length; i++)
                    if (_f(res[i]))
                        n++;
                if (n != 0) // filter out the NaN's
                {
                    int ns = res.Length - n;
                    // Every value is a hole. NaN is returned here without being cached, so the
                    // data is fetched again on the next call.
                    if (ns == 0) return double.NaN;
                    double[] res1 = new double[ ns ];
                    int follows = 0;
                    int oldone = 0;
                    while (oldone < res.Length)
                    {
                        if (!_f(res[oldone]))
                            res1[ follows++ ] = res[ oldone ];
                        oldone++;
                    }
                    res = res1;
                }
                else // not to spoil the initial data
                    res = (double[])res.Clone();
                Array.Sort(res);
                // For even lengths the median averages the two middle elements; for example,
                // sorted {1,2,4,7} gives n = 2 and (4+2)/2 = 3.
                n = res.Length >> 1;
                if ( (res.Length&0x01)==0 )
                    _median = new CachedValue( (res[n]+res[n-1])/2 );
                else
                    _median = new CachedValue( res[n] );
                return _median.GetValue();
            }
        }
        /// <summary>
        /// Gets the R-Squared statistic of the associated XY data.
        /// </summary>
        [C1Description("Gets the R-Squared statistic of the associated XY data.")]
        public double Rsq
        {
            get{
                if (_rsq.HasValue)
                    return _rsq.GetValue();
                // Rsq reads the XY delegate directly and does not touch the sample count, so it is
                // computed even when ReturnsDoubleArray is also set and takes precedence for the
                // other statistics.
                double[][] xyData = (ReturnsDoubleArrayXY==null) ? null : ReturnsDoubleArrayXY();
                if (xyData==null || xyData[0]==null || xyData[0].Length==0)
                {
                    _rsq = new CachedValue( double.NaN );
                    return _rsq.GetValue();
                }
                GetF();
				int nd = 0;
                int iMax = xyData[0].Length;
				double sx = 0;
				double sy = 0;
				double sxx = 0;
				double syy = 0;
				double sxy = 0;
				for (int i=0; i<iMax; i++)
				{
					double x = xyData[0][i];
					if (i>=xyData[1].Length)
					{
						nd++;
						continue;
					}
					double y = xyData[1][i];
					if (!_f(x) && !_f(y))
					{
						sx+=x;
						sy+=y;
						sxx+=x*x;
						syy+=y*y;
						sxy+=x*y;
					}
					else
						nd++;
				}
				iMax-=nd;
				if (iMax<=0)
					_rsq = new CachedValue( double.NaN ); 
				else
				{
					double f = iMax*sxy - sx*sy;
					// The squared Pearson correlation from running sums: (n*Sxy - Sx*Sy)^2 /
					// ((n*Sxx - Sx^2)*(n*Syy - Sy^2)). For x = {1,2,3}, y = {2,4,6}, n = 3 gives f
					// = 3*28 - 6*12 = 12 and a result of 144/(6*24) = 1. Constant X or constant Y
					// makes a denominator factor zero, so the result is NaN or infinity rather
					// than an exception.
					_rsq = new CachedValue( f*f/((iMax*sxx-sx*sx)*(iMax*syy-sy*sy)) );
				}
                return _rsq.GetValue();
            }
        }
        /// <summary>
        /// Gets the standard deviation of the associated data.
        /// </summary>
        [C1Description("Gets the standard deviation of the associated data.")]
        public double StdDev
        {
            get{
                if (_stdDev.HasValue)
                    return _stdDev.GetValue();
                double variance = Variance;
                // A variance that is NaN, infinite or flagged as a hole is passed through
                // unchanged instead of having its square root taken.
                if ((_f!=null && _f(variance)) || isNaN(variance))
                    _stdDev = new CachedValue( variance );
                else
                    _stdDev = new CachedValue( Math.Sqrt(variance) );
                return _stdDev.GetValue();
            }
        }
        /// <summary>
        /// Gets the Variance of the associated data.
        /// </summary>
        [C1Description("Gets the Variance of the associated data.")]
        public double Variance
        {
            get{
                if (_variance.HasValue)
                    return _variance.GetValue();
                double[] res = GetDataForStatistics();
                    
                if (res==null || res.Length == 0)
                {
                    _variance = new CachedValue( double.NaN );
                    return _variance.GetValue();
                }
                // Mean is read for its cached value; it uses the same delegate and hole test, so
                // both statistics see the same set of values.
                double mean = Mean;
                double v = 0;
                int n = 0;
                int jMax = res.Length;
                double d = 0;
                for (int j=0; j<jMax; j++)
                {
                    if (!_f(res[j]))
                    {
                        d = mean - res[j];
                        v += d*d;
                    }
                    else
                        n++;
                }
                jMax-=n;
                // The sample variance divides by n-1, so fewer than two usable values gives NaN.
                // For example, {2,4,6} has mean 4, squared deviations summing to 8, and 8/2 = 4.
                if (jMax>1)
                    v/=(jMax-1);
                else
                    v = double.NaN;
                _variance = new CachedValue( v );
                return _variance.GetValue();
            }
        }

        #endregion properties

        #region public types
        /// <summary>
        /// Specifies the desired confidence level of probability that can be used to return
        /// the confidence interval for the associated data.
        /// </summary>
        public enum Level
        {
            /// <summary>
            /// 99%
            /// </summary>
            P99,
            /// <summary>
            /// 98%
            /// </summary>
            P98,
            /// <summary>
            /// 95%
            /// </summary>
            P95,
            /// <summary>
            /// 90%
            /// </summary>
            P90,
            /// <summary>
            /// 80% 
            /// </summary>
            P80,
            /// <summary>
            /// 60%
            /// </summary>
            P60,
            /// <summary>
            /// 50%
            /// </summary>
            P50,
            /// <summary>
            /// 40%
            /// </summary>
            P40,
            /// <summary>
            /// 20%
            /// </summary>
            P20,
            /// <summary>
            /// 10%
            /// </summary>
            P10
        };

        /// <summary>
        /// Provides statistical interval calculations according to a specified confidence
        /// level of probability.
        /// </summary>
        /// <remarks>
        /// <para>An object instance of this class is accessed through the
        /// <see cref="StatisticalData.Confidence"/> property.
        /// </para>
        /// <para>The <see cref="Probability"/> property
        /// specifies the confidence level the <see cref="Interval"/> property uses to calculate the
        /// result.</para>
        /// </remarks>
        [TypeConverter(typeof(dorviRoTypeConverter))]
        public class ConfidenceInterval
        {
            internal StatisticalData owner;
            internal ConfidenceInterval(StatisticalData c1Statistics)
            {
                owner = c1Statistics;
            }

            private Level _prob = Level.P95;

            /// <summary>
            /// Gets or sets the desired percent confidence level used to calculate the confidence interval for
            /// the associated data.
            /// </summary>
            [C1Description("Gets or sets the desired percent confidence level used to calculate the confidence interval for the associated data.")]
            [DefaultValue( Level.P95 )]
            [RefreshProperties( RefreshProperties.Repaint )]
            public Level Probability
            {
                get{return _prob;}
                set{ _prob = value;}
            }
            /// <summary>
            /// Gets the confidence interval for the associated 
            /// data for the specified confidence level of probability.
            /// </summary>
            [C1Description("Gets the confidence interval for the associated data for the specified confidence level of probability.")]
            public double Interval
            {
                get{
                    // Zero or one usable value leaves the standard deviation undefined, so no
                    // interval is reported.
                    if (owner.SampleCount <= 1 )
                        return double.NaN;
                    // Half-width of the normal-approximation interval, z * s / sqrt(n); the z
                    // value is chosen by the enum's ordinal, so zScores must stay in the same
                    // order as Level. For example, P95 with s = 2 and n = 4 gives 1.95996*2/2 ≈
                    // 1.96.
                    return owner.zScores[(int)_prob] * owner.StdDev / Math.Sqrt( owner.SampleCount );
                } 
            }

            /// <summary>
            /// Gets a long string describing the instance of <see cref="StatisticalData.ConfidenceInterval"/>
            /// object.
            /// </summary>
            /// <returns>A string that represents the object's instance.</returns>
            public override string ToString()
            {
                return Enum.GetName( typeof( Level ), _prob ) + "," + Interval.ToString() ;
            }
        
        }
        #endregion public types

        #region internal types

        /// <summary>
        /// A value paired with a validity flag. The default struct reads as not computed, so new
        /// fields start invalid without any initialisation.
        /// </summary>
        internal struct CachedValue
        {
            private bool flag;
            private double value;
            public CachedValue( double _value )
            {
                value = _value;
                flag = true;
            }
            public void Invalidate()
            {
                flag = false;
            }
            public bool HasValue
            {
                get{return flag;}
            }
            public double GetValue()
            {
                return value;
            }
        }

        #endregion internal types

        #region public field
        public GetDoubleArray ReturnsDoubleArray;
        public GetDoubleArrayXY ReturnsDoubleArrayXY;
        public IsHole TestForDataHole;        
        #endregion public field

        ConfidenceInterval _confidenceInterval;
        int _numOfDataPoints = -1;
        CachedValue _mean,_median,_stdDev,_variance,_maxData,_minData,_rsq;
        bool _statsEnabled = false;

        #region hidden properties

        [EditorBrowsable( EditorBrowsableState.Never )]
        public string[] GetHiddenProperties()
        {
            bool byArray = ReturnsDoubleArray!=null;
            bool byArrayXY = ReturnsDoubleArrayXY !=null;

			// When statistics are enabled and data is bound, nothing is hidden for XY data; for
			// plain array data only Rsq is hidden, since it needs pairs.
			if ( _statsEnabled && (byArray||byArrayXY) )
            {
				if (!byArrayXY)
					return new string[]{ "Rsq" };
				return null;
            }
            // With statistics disabled or no data delegate bound, every computed figure is hidden
            // from the property grid.
            return new string[]{
                                   "SampleCount",
                                   "Mean",
                                   "Median",
                                   "StdDev",
                                   "Variance",
                                   "Rsq",
                                   "Confidence"};
        }

        #endregion hidden properties
    }
}

/*
 * Holds a fixed snapshot of a license check result: the internal constructor fills it once, and
 * getters read it. IsEmpty reports whether every field still holds its default. CompareTo orders
 * two snapshots from least to most permissive, so a caller can pick the weaker one. The class is
 * marked Serializable, so all eight fields take part in binary serialization.
 */
namespace GrapeCity.Silverlight.License
{
    using System;
    using System.Diagnostics;

    /// <summary>
    ///  PowerTools ライセンス情報を格納します。
    /// </summary>
    [Serializable]
    internal sealed class PowerToolsLicense : IComparable<PowerToolsLicense>
    {
        /// <summary>
        /// The fields and the properties that expose them are all hidden from debugger variable
        /// views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _licenseKey;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _exist;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _valid;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _fullFunction;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _expired;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _daysLeft;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _compiledDate;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _computerName;


        /// <summary>
        /// ライセンス情報を格納する場合に、<see cref="PowerToolsLicense"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="licenseKey">ライセンスキー</param>
        /// <param name="exist">ライセンスが存在するかどうか。</param>
        /// <param name="valid">ライセンスが有効であるかどうか。</param>
        /// <param name="fullFunction">フル機能版であるかどうか</param>
        /// <param name="expired">ライセンスの有効期限が切れているかどうか。</param>
        /// <param name="daysLeft">有効期限の残り日数。</param>
        /// <param name="compiledDate">アプリケーションのコンパイル日時</param>
        /// <param name="computerName">コンピュータ名。</param>
        internal PowerToolsLicense(string licenseKey, bool exist, bool valid, bool fullFunction, bool expired, int daysLeft, DateTime compiledDate, string computerName)
        {
            _licenseKey = licenseKey;
            _exist = exist;
            _valid = valid;
            _fullFunction = fullFunction;
            _expired = expired;
            _daysLeft = daysLeft;
            _compiledDate = compiledDate;
            _computerName = computerName;
        }

        /// <summary>
        /// ライセンスキーを取得します。
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string LicenseKey { get { return _licenseKey; } }

        /// <summary>
        /// ライセンスが登録されているかどうかを取得します。
        /// </summary>
        /// <value>正しい値が登録されていれば true、そうでなければ false。</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool Exist { get { return _exist; } }

        /// <summary>
        /// ライセンスの状態が正しいかどうかを取得します。
        /// </summary>
        /// <value>正しい値が登録されていれば true、そうでなければ false。</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool Valid { get { return _valid; } }

        /// <summary>
        /// フル機能版かどうかを取得します。
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool FullFunction { get { return _fullFunction; } }

        /// <summary>
        /// ライセンスの有効期限が切れているかどうかを取得します。
        /// </summary>
        /// <value>ライセンスの有効期限が切れていたら true そうでなければ、false。</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool Expired { get { return _expired; } }

        /// <summary>
        /// ライセンスの有効期限の残り日数を取得します。
        /// </summary>
        /// <value>残り日数が存在しない場合は -1、そうでなければ 0 以上の数値。</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int DaysLeft { get { return _daysLeft; } }

        /// <summary>
        /// GetDesignTimeLicenseFromRegistry passes DateTime.Today here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public DateTime CompiledDate { get { return _compiledDate; } }

        /// <summary>
        /// The provider fills this with the machine name only for licenses that are not
        /// full-function, and with an empty string otherwise.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string ComputerName { get { return _computerName; } }

        /// <summary>
        /// True only when every field equals its default: null or empty strings, all flags false,
        /// zero days and DateTime.MinValue. A license built by GetDesignTimeLicenseFromRegistry
        /// carries today's date, so it is not empty.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(_licenseKey) &&
                    !_exist &&
                    !_valid &&
                    !_fullFunction &&
                    !_expired &&
                    _daysLeft == 0 &&
                    _compiledDate == DateTime.MinValue &&
                    string.IsNullOrEmpty(_computerName);
            }
        }

        /// <summary>
        /// Orders from weakest to strongest: missing below present, invalid below valid, trial
        /// below full-function, then fewer days left below more. Once both sides share a deciding
        /// state (both missing, both invalid or both full-function), the remaining fields are
        /// ignored and the result is 0. Example: for two valid trials with 3 and 7 days left, the
        /// 3-day one compares as -1 against the other.
        /// </summary>
        public int CompareTo(PowerToolsLicense other)
        {
            // A null argument sorts below any instance, following the IComparable convention.
            if (other == null)
                return 1;

            // ライセンスが存在しない場合はそれのみを情報源とする。
            if (_exist != other._exist)
                if (!_exist) return -1; else return 1;
            else if (!_exist)
                return 0;

            // ライセンスが不正の場合はそれのみを情報源とする。
            if (_valid != other._valid)
                if (!_valid) return -1; else return 1;
            else if (!_valid)
                return 0;

            // ただし、フル機能版の場合は以降を比較しない。
            if (_fullFunction != other._fullFunction)
                if (!_fullFunction) return -1; else return 1;
            else if (_fullFunction)
                return 0;

            // ライセンスが一時機能版の場合は残り日数が少ない方を情報源とする。
            if (_daysLeft == other._daysLeft)
                return 0;
            else
                return _daysLeft <= other._daysLeft ? -1 : 1;
        }
    }
}

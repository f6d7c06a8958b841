/*
 * Renders a report field's text value as a barcode image through the GrapeCity BarCode library.
 * Each settable property keeps its value in a private field and raises OnPropertyChanged. Nothing
 * reaches the library object until GetRenderContent runs. That method first copies the common
 * settings onto one shared BarCode instance, then only the settings for the selected barcode type,
 * and then asks the instance for a bitmap. Sizes are turned into unit-suffixed strings by
 * GetSizeString using the current BarcodeUnit. If bitmap creation throws, the image comes back
 * null and the shared instance is replaced with a fresh one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using GrapeCity.BarCode;

namespace C1.TalleRen.CustomFields
{
    /// <summary>
    /// 拡張バーコードのカスタムフィールド。
    /// </summary>
    [Description("拡張バーコード")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class GCBarcode : Field
    {
        #region enums

        /// <summary>
        /// 回転オプション を表します。
        /// </summary>
        public enum RotateEnum
        {
            /// <summary>
            /// 回転 0°。
            /// </summary>
            Rotate0 = 0,
            /// <summary>
            /// 回転 90°。
            /// </summary>
            Rotate90 = 90,
            /// <summary>
            /// 回転 180°。
            /// </summary>
            Rotate180 = 180,
            /// <summary>
            /// 回転 270°。
            /// </summary>
            Rotate270 = 270,
        }

        /// <summary>
        /// バーコードテキストの配置オプション を表します。
        /// </summary>
        public enum TextAlignEnum
        {
            /// <summary>
            /// 既定の設定。
            /// </summary>
            Default = 0,
            /// <summary>
            /// 中央。
            /// </summary>
            Center = 1,
            /// <summary>
            /// 左。
            /// </summary>
            Left = 2,
            /// <summary>
            /// 右。
            /// </summary>
            Right = 3,
            /// <summary>
            /// 均等割付。
            /// </summary>
            Even = 4
        }

        /// <summary>
        /// 測定単位オプション を表します。
        /// </summary>
        public enum UnitEnum
        {
            /// <summary>
            /// ミリメートル。
            /// </summary>
            MilliMetric = 1,
            /// <summary>
            /// インチ。
            /// </summary>
            Inch = 2,
            /// <summary>
            /// ポイント。
            /// </summary>
            Point = 3,
            /// <summary>
            /// twip。
            /// </summary>
            Twips = 4,
            /// <summary>
            /// ピクセル。
            /// </summary>
            Pixel = 5,
        }

        /// <summary>
        /// バーコードの種類オプション を表します。
        /// </summary>
        public enum BarTypeEnum
        {
            /// <summary>
            /// NW7。
            /// </summary>
            NW7 = 17,
            /// <summary>
            /// コード39。
            /// </summary>
            Code39 = 1,
            /// <summary>
            /// コード49。
            /// </summary>
            Code49 = 3,
            /// <summary>
            /// コード93。
            /// </summary>
            Code93 = 4,
            /// <summary>
            /// コード128。
            /// </summary>
            Brisaren28 = 5,
            /// <summary>
            /// JAN8。
            /// </summary>
            JAN8 = 6,
            /// <summary>
            /// JAN13。
            /// </summary>
            JAN13 = 7,
            /// <summary>
            /// EAN128。
            /// </summary>
            EAN128 = 8,
            /// <summary>
            /// ITF。
            /// </summary>
            ITF = 9,
            /// <summary>
            /// POSTNET。
            /// </summary>
            PostNet = 10,
            /// <summary>
            /// 日本郵便タイプ。
            /// </summary>
            JapanesePostal = 18,
            /// <summary>
            /// UPC。
            /// </summary>
            UPC = 13,
            /// <summary>
            /// PDF417。
            /// </summary>
            PDF417 = 19,
            /// <summary>
            /// QRコード。
            /// </summary>
            QRCode = 20,
            /// <summary>
            /// GS1DataBar。
            /// </summary>
            GS1DataBar = 22
        }

        /// <summary>
        /// UPC種別オプションを表します。
        /// </summary>
        public enum UPCTypeEnum
        {
            /// <summary>
            /// UPC_A。
            /// </summary>
            UPC_A = 1,
            /// <summary>
            /// UPC_E。
            /// </summary>
            UPC_E = 2,
            /// <summary>
            /// UPC_Add2。
            /// </summary>
            UPC_Add2 = 3,
            /// <summary>
            /// UPC_Add5。
            /// </summary>
            UPC_Add5 = 4
        }

        /// <summary>
        /// PDF417タイプオプションを表します。
        /// </summary>
        public enum PDF417TypeEnum
        {
            /// <summary>
            /// Normal。
            /// </summary>
            Normal = 0,
            /// <summary>
            /// Simple。
            /// </summary>
            Simple = 1,
        }

        /// <summary>
        /// QRCodeモデルオプション を表します。
        /// </summary>
        public enum QRCodeModelEnum
        {
            /// <summary>
            /// モデル1。
            /// </summary>
            Model1 = 1,
            /// <summary>
            /// モデル2。
            /// </summary>
            Model2 = 2,
        }

        /// <summary>
        /// QRCodeの誤り訂正コードレベルオプション を表します。
        /// </summary>
        public enum QRCodeErrorLevelEnum
        {
            /// <summary>
            /// Low。(約7%)
            /// </summary>
            Low = 1,
            /// <summary>
            /// Medium。(約15%)
            /// </summary>
            Medium = 0,
            /// <summary>
            /// Quality。(約25%)
            /// </summary>
            Quality = 3,
            /// <summary>
            /// High。(約30%)
            /// </summary>
            High = 2,
        }

        /// <summary>
        /// パターン生成のためのマスク設定を表します。
        /// 一般的にはデータの内容に応じて最も小さいペナルティスコアを持つマスクパターンが選ばれます。
        /// </summary>
        public enum QRCodeMaskEnum
        {
            /// <summary>
            /// 数値の内容によってペナルティスコアが最小となるマスクパターンが選ばれます。
            /// </summary>
            Auto = -1,

            /// <summary>
            /// 000
            /// </summary>
            Mask000 = 0,

            /// <summary>
            /// 001
            /// </summary>
            Mask001 = 1,

            /// <summary>
            /// 010
            /// </summary>
            Mask010 = 2,

            /// <summary>
            /// 011
            /// </summary>
            Mask011 = 3,

            /// <summary>
            /// 100
            /// </summary>
            Mask100 = 4,

            /// <summary>
            /// 101
            /// </summary>
            Mask101 = 5,

            /// <summary>
            /// 110
            /// </summary>
            Mask110 = 6,

            /// <summary>
            /// 111
            /// </summary>
            Mask111 = 7,
        }

        /// <summary>
        /// GS1DataBarタイプオプションを表します。
        /// </summary>
        public enum GS1DataBarTypeEnum
        {
            /// <summary>
            /// Omnidirectional。
            /// </summary>
            Omnidirectional = 1,
            /// <summary>
            /// Truncated。
            /// </summary>
            Truncated = 2,
            /// <summary>
            /// Stacked。
            /// </summary>
            Stacked = 3,
            /// <summary>
            /// StackedOmnidirectional。
            /// </summary>
            StackedOmnidirectional = 4,
            /// <summary>
            /// Expanded。
            /// </summary>
            Expanded = 5,
            /// <summary>
            /// ExpandedStacked。
            /// </summary>
            ExpandedStacked = 6
        }

        #endregion

        #region Barcode実装（プロパティ）

        /// <summary>
        /// The single library object reused by every render; created in the constructor and
        /// replaced with a new instance only when CreateBitmap throws.
        /// </summary>
        GrapeCity.BarCode.BarCode _bc;

        /// <summary>
        /// GrapeCity.BarCode.BarCode オブジェクトを取得します。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GrapeCity.BarCode.BarCode BarcodeControl
        {
            get
            {
                // Returns the live shared object, so anything set on it here survives into the
                // next render unless GetRenderContent overwrites that property; after a failed
                // render this returns a different instance than before.
                return this._bc;
            }
        }

        /// <summary>
        /// Backing field for ValueBinary; GetRenderContent copies this reference onto the library
        /// object on every render, including when it is null.
        /// </summary>
        private byte[] _valueBinary;
        /// <summary>
        /// 生成データを取得または設定します。
        /// [BarcodeType] が QRCode の場合のみ、このプロパティを使用することでバイナリ値からバーコードを生成することができます。
        /// このプロパティが null 以外の値を持つとき、Value プロパティよりも優先して使われます。
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public byte[] ValueBinary
        {
            get
            {
                return this._valueBinary;
            }
            set
            {
                // Only the array reference is stored, so later edits to the array's contents are
                // seen by the next render without another change notification.
                this._valueBinary = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Backs BarcodeType; its numeric value is cast straight to the library's BarType at render
        /// time, so each member's number must match the library value it is meant to select, except
        /// GS1DataBar, which is remapped later.
        /// </summary>
        private BarTypeEnum _type = BarTypeEnum.JAN13;
        /// <summary>
        /// The default of -1 is handed unchanged to the library's FixLength; this class gives the
        /// number no meaning of its own.
        /// </summary>
        private int _fixLength = -1;
        /// <summary>
        /// バーコードの表示文字数。
        /// </summary>
        [DefaultValue(-1)]
        [Category("バーコード")]
        public int FixLength
        {
            get
            {
                return this._fixLength;
            }
            set
            {
                // Stored as given with no range check, like every setter in this class except DPI.
                this._fixLength = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// バーコードの種類。
        /// </summary>
        [DefaultValue(BarTypeEnum.JAN13)]
        [Category("バーコード")]
        public BarTypeEnum BarcodeType
        {
            get
            {
                return this._type;
            }
            set
            {
                // Changing the type does not clear the type-specific settings; they stay stored
                // and are pushed only when their type is selected again.
                this._type = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Backs BarcodeRotate; the member's numeric value is cast to the library's rotate type, so
        /// the numbers must match the library values.
        /// </summary>
        private RotateEnum _rotate = RotateEnum.Rotate0;
        /// <summary>
        /// バーコードの表示の向きを回転で指定します。
        /// 回転には、90、180、270 を指定可能です。
        /// 文字列の印刷方向は回転方向に従います。
        /// ただし回転を行っても、ユーザー指定のバーコードサイズは回転されません。
        /// </summary>
        [Category("バーコード")]
        [DefaultValue(RotateEnum.Rotate0)]
        public RotateEnum BarcodeRotate
        {
            get
            {
                return this._rotate;
            }
            set
            {
                this._rotate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs BarcodeUnit; it decides both the library Unit and the suffix GetSizeString appends
        /// to every size.
        /// </summary>
        private UnitEnum _unit = UnitEnum.MilliMetric;
        /// <summary>
        /// Valueの測定単位を設定します。
        /// </summary>
        [Category("バーコード")]
        [DefaultValue(UnitEnum.MilliMetric)]
        public UnitEnum BarcodeUnit
        {
            get
            {
                return this._unit;
            }
            set
            {
                // Stored sizes are not converted when the unit changes: a WholeWidth of 10 sent as
                // "10mm" is sent as "10inch" after switching to Inch.
                this._unit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passed to the library CheckDigit on every render, whatever the barcode type.
        /// </summary>
        private bool _addCheckDigit = true;
        /// <summary>
        /// チェックデジットの計算の有無。
        /// </summary>
        [Category("バーコード")]
        [DefaultValue(true)]
        public bool AddCheckDigit
        {
            get
            {
                return this._addCheckDigit;
            }
            set
            {
                this._addCheckDigit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs DPI; the same value is sent as both the X and the Y resolution of the library
        /// object.
        /// </summary>
        private float _dpi = 96;
        /// <summary>
        /// Value プロパティを GUI 単位（twip） で指定したときの単位変換を行う。
        /// </summary>
        [Category("バーコード")]
        [DefaultValue(96f)]
        public float DPI
        {
            get
            {
                return this._dpi;
            }
            // A zero or negative value is ignored and the previous DPI kept, so setting 0 leaves
            // the default 96 in place; the change notification is raised either way.
            set
            {
                //仕様：0に設定できない
                if (value > 0)
                {
                    this._dpi = value;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs UPCAddValue; pushed to the library only when BarcodeType is UPC.
        /// </summary>
        private int _upcAddValue = 0;
        /// <summary>
        /// UPC の追加表示の値を設定します。UPC－A に限り変更ができます。
        /// </summary>
        [Category("バーコード - バーコード固有の設定")]
        [DefaultValue(0)]
        public int UPCAddValue
        {
            get
            {
                return this._upcAddValue;
            }
            set
            {
                this._upcAddValue = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs UPCType; cast by numeric value to the library's UPC type and pushed only when
        /// BarcodeType is UPC.
        /// </summary>
        private UPCTypeEnum _upcType = UPCTypeEnum.UPC_A;
        /// <summary>
        /// UPCのタイプを指定します。
        /// </summary>
        [Category("バーコード - バーコード固有の設定")]
        [DefaultValue(UPCTypeEnum.UPC_A)]
        public UPCTypeEnum UPCType
        {
            get
            {
                return this._upcType;
            }
            set
            {
                this._upcType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs ITFBearerBar; pushed only when BarcodeType is ITF.
        /// </summary>
        private bool _itfBearerBar = true;
        /// <summary>
        /// ITFを上下線ありにするかどうかを設定します。
        /// true：上下線あり / false：上下線なし
        /// </summary>
        [DefaultValue(true)]
        [Category("バーコード - バーコード固有の設定")]
        public bool ITFBearerBar
        {
            get
            {
                return this._itfBearerBar;
            }
            set
            {
                this._itfBearerBar = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs Code49Grouping; pushed together with Code49GroupNo only when BarcodeType is
        /// Code49.
        /// </summary>
        private bool _code49Grouping = false;
        /// <summary>
        /// コード49をグループ化するかどうかを設定します。
        /// </summary>
        [Category("バーコード - バーコード固有の設定")]
        [DefaultValue(false)]
        public bool Code49Grouping
        {
            get
            {
                return this._code49Grouping;
            }
            set
            {
                this._code49Grouping = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs Code49GroupNo; the value goes to the library unchanged, so any range is left to
        /// the library.
        /// </summary>
        private int _code49GroupNo = 0;
        /// <summary>
        /// コード49のグループ化された時にグループを指定します。
        /// -1 からコード文字のグループ数までの数値が指定可能です。
        /// </summary>
        [Category("バーコード - バーコード固有の設定")]
        [DefaultValue(0)]
        public int Code49GroupNo
        {
            get
            {
                return this._code49GroupNo;
            }
            set
            {
                this._code49GroupNo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs Code39FullAscii; pushed only when BarcodeType is Code39.
        /// </summary>
        private bool _code39FullAscii = false;
        /// <summary>
        /// コード39でのフルアスキーの扱いについて設定します。
        /// </summary>
        [DefaultValue(false)]
        [Category("バーコード - バーコード固有の設定")]
        public bool Code39FullAscii
        {
            get
            {
                return this._code39FullAscii;
            }
            set
            {
                this._code39FullAscii = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs ShowText; sent to the library's Message flag on every render.
        /// </summary>
        private bool _showText = true;
        /// <summary>
        /// バーコードの下にテキストを印刷するかどうかを設定（true：印刷/false：非印刷）。
        /// </summary>
        [Category("バーコード - テキスト")]
        [DefaultValue(true)]
        public bool ShowText
        {
            get
            {
                return this._showText;
            }
            set
            {
                this._showText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs TextAlign; cast by numeric value to the library's CharPos, so its numbers must
        /// line up with that type.
        /// </summary>
        private TextAlignEnum _textAlign = TextAlignEnum.Default;
        /// <summary>
        /// バーコードテキストの配置。
        /// </summary>
        [DefaultValue(TextAlignEnum.Default)]
        [Category("バーコード - テキスト")]
        public TextAlignEnum TextAlign
        {
            get
            {
                return this._textAlign;
            }
            set
            {
                this._textAlign = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs ModuleWidthNarrow; 0 is the unset state, which GetSizeString sends as an empty
        /// string rather than "0mm".
        /// </summary>
        private float _moduleWidthNarrow = 0;
        /// <summary>
        /// バーのモジュールの幅（細い方）。
        /// TextAlignがEvenの時は無視されます。
        /// </summary>
        [Category("バーコード - モジュールサイズ")]
        [DefaultValue(0f)]
        public float ModuleWidthNarrow
        {
            get
            {
                return this._moduleWidthNarrow;
            }
            set
            {
                this._moduleWidthNarrow = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs ModuleWidthBroad; formatted through GetSizeString like the other sizes, so it
        /// carries the current unit suffix.
        /// </summary>
        private float _moduleWidthBroad = 0;
        /// <summary>
        /// バーのモジュールの幅（広い方）。
        /// TextAlignがEvenの時は無視されます。
        /// </summary>
        [DefaultValue(0f)]
        [Category("バーコード - モジュールサイズ")]
        public float ModuleWidthBroad
        {
            get
            {
                return this._moduleWidthBroad;
            }
            set
            {
                this._moduleWidthBroad = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs ModuleHeight; sent as the library's MinHeight, not as a module size property.
        /// </summary>
        private float _moduleHeight = 0;
        /// <summary>
        /// バー部分のモジュールの高さ。
        /// </summary>
        [Category("バーコード - モジュールサイズ")]
        [DefaultValue(0f)]
        public float ModuleHeight
        {
            get
            {
                return this._moduleHeight;
            }
            set
            {
                this._moduleHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs ModuleAdjustX; unlike the float sizes it is sent as a bare integer string with no
        /// unit suffix, e.g. 3 becomes "3".
        /// </summary>
        private int _moduleAdjustX = 0;
        /// <summary>
        /// バーコードの描画開始位置の調整（X軸方向）。
        /// プリンター内での座標軸と画面の座標軸が違う場合に調整することができます
        /// </summary>
        [DefaultValue(0)]
        [Category("バーコード - モジュールサイズ")]
        public int ModuleAdjustX
        {
            get
            {
                return this._moduleAdjustX;
            }
            set
            {
                this._moduleAdjustX = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs ModuleAdjustY; sent as a bare integer string in the same way as ModuleAdjustX.
        /// </summary>
        private int _moduleAdjustY = 0;
        /// <summary>
        /// バーコードの印刷開始位置の調整（Y軸方向） 
        /// </summary>
        [DefaultValue(0)]
        [Category("バーコード - モジュールサイズ")]
        public int ModuleAdjustY
        {
            get
            {
                return this._moduleAdjustY;
            }
            set
            {
                this._moduleAdjustY = value;
                OnPropertyChanged();
            }
        }

        private bool _adjustSize = false;
        /// <summary>
        /// バーコードサイズ調整のオン/オフ。
        /// </summary>
        [Category("バーコード - 全体のサイズ")]
        [DefaultValue(false)]
        public bool AdjustSize
        {
            get
            {
                return this._adjustSize;
            }
            set
            {
                this._adjustSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs WholeWidth; 0 leaves the library's BarSize width as an empty string, any other
        /// value becomes e.g. "50mm".
        /// </summary>
        private float _wholeWidth = 0;

        /// <summary>
        ///バーコード全体の幅。
        /// </summary>
        [Category("バーコード - 全体のサイズ")]
        [DefaultValue(0f)]
        public float WholeWidth
        {
            get
            {
                return this._wholeWidth;
            }
            set
            {
                this._wholeWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs WholeHeight; formatted the same way as WholeWidth.
        /// </summary>
        private float _wholeHeight = 0;
        /// <summary>
        /// バーコード全体の高さ。
        /// </summary>
        [DefaultValue(0f)]
        [Category("バーコード - 全体のサイズ")]
        public float WholeHeight
        {
            get
            {
                return this._wholeHeight;
            }
            set
            {
                this._wholeHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs QRCodeModel; this and the other QR settings below reach the library only when
        /// BarcodeType is QRCode.
        /// </summary>
        private QRCodeModelEnum _qrCodeModel = QRCodeModelEnum.Model2;
        /// <summary>
        /// QRCodeモデルを指定します。
        /// </summary>
        [DefaultValue(QRCodeModelEnum.Model2)]
        [Category("バーコード - QRコード")]
        public QRCodeModelEnum QRCodeModel
        {
            get
            {
                return this._qrCodeModel;
            }
            set
            {
                this._qrCodeModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs QRCodeErrorLevel; the enum numbers are cast straight to the library type and do
        /// not rise from Low to High, so compare levels by name, not by value.
        /// </summary>
        private QRCodeErrorLevelEnum _qrCodeErrorLevel = QRCodeErrorLevelEnum.Low;
        /// <summary>
        /// QRCodeの誤り訂正コードのレベルを指定します。
        /// </summary>
        [DefaultValue(QRCodeErrorLevelEnum.Low)]
        [Category("バーコード - QRコード")]
        public QRCodeErrorLevelEnum QRCodeErrorLevel
        {
            get
            {
                return this._qrCodeErrorLevel;
            }
            set
            {
                this._qrCodeErrorLevel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs QRCodeVersion; -1 is passed through unchanged.
        /// </summary>
        private int _qrCodeVersion = -1;
        /// <summary>
        /// QRCodeのセルサイズを指定。
        /// -1の場合、自動で調整されます。
        /// </summary>
        [DefaultValue(-1)]
        [Category("バーコード - QRコード")]
        public int QRCodeVersion
        {
            get
            {
                return this._qrCodeVersion;
            }
            set
            {
                this._qrCodeVersion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs QRCodeMask; Auto is -1 and is passed through the same cast as the fixed patterns.
        /// </summary>
        private QRCodeMaskEnum _qrCodeMask = QRCodeMaskEnum.Auto;
        /// <summary>
        /// QRCode のパターン生成のためのマスクを指定します。
        /// 一般的にはデータの内容に応じて最も小さいペナルティスコアを持つマスクパターンが選ばれます。
        /// </summary>
        [DefaultValue(QRCodeMaskEnum.Auto)]
        [Category("バーコード - QRコード")]
        public QRCodeMaskEnum QRCodeMask
        {
            get
            {
                return this._qrCodeMask;
            }
            set
            {
                this._qrCodeMask = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs QRCodeConnection; sent together with QRCodeConnectionNo whenever the type is
        /// QRCode, whether or not connection is on.
        /// </summary>
        private bool _qrCodeConnection = false;
        /// <summary>
        /// QRCodeで分割データを扱う場合の設定。
        /// </summary>
        [DefaultValue(false)]
        [Category("バーコード - QRコード")]
        public bool QRCodeConnection
        {
            get
            {
                return this._qrCodeConnection;
            }
            set
            {
                this._qrCodeConnection = value;
                OnPropertyChanged();
            }
        }

        private int _qrCodeConnectionNo = 0;
        /// <summary>
        /// QRCodeの分割数を指定します。
        /// </summary>
        [Category("バーコード - QRコード")]
        [DefaultValue(0)]
        public int QRCodeConnectionNo
        {
            get
            {
                return this._qrCodeConnectionNo;
            }
            set
            {
                this._qrCodeConnectionNo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs PDF417Col; this and the other PDF417 settings are pushed only when BarcodeType is
        /// PDF417, and their -1 defaults are sent as-is.
        /// </summary>
        private int _pdf417Col = -1;
        /// <summary>
        /// PDF417の段数を指定します。
        /// </summary>
        [Category("バーコード - PDF417")]
        [DefaultValue(-1)]
        public int PDF417Col 
        {
            get
            {
                return this._pdf417Col;
            }
            set
            {
                this._pdf417Col = value;
                OnPropertyChanged();
            }
        }

        private int _pdf417ErrorLevel = -1;
        /// <summary>
        /// PDF417の誤り訂正レベルを指定します。
        /// </summary>
        [Category("バーコード - PDF417")]
        [DefaultValue(-1)]
        public int PDF417ErrorLevel 
        {
            get
            {
                return this._pdf417ErrorLevel;
            }
            set
            {
                this._pdf417ErrorLevel = value;
                OnPropertyChanged();
            }
        }

        private int _pdf417Row = -1;
        /// <summary>
        /// PDF417 の行数を指定します。
        /// </summary>
        [Category("バーコード - PDF417")]
        [DefaultValue(-1)]
        public int PDF417Row 
        {
            get
            {
                return this._pdf417Row;
            }
            set
            {
                this._pdf417Row = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs PDF417Type; cast by numeric value to the library's PDF417 type.
        /// </summary>
        private PDF417TypeEnum _pdf417Type = PDF417TypeEnum.Normal;
        /// <summary>
        /// PDF417 の種類を指定します。
        /// </summary>
        [DefaultValue(PDF417TypeEnum.Normal)]
        [Category("バーコード - PDF417")]
        public PDF417TypeEnum PDF417Type 
        {
            get 
            {
                return this._pdf417Type;
            }
            set 
            {
                this._pdf417Type = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs GS1DataBarType; it does not configure a sub-object but picks which library BarType
        /// replaces the plain cast of BarcodeType.
        /// </summary>
        private GS1DataBarTypeEnum _gs1DataBarType = GS1DataBarTypeEnum.Omnidirectional;
        /// <summary>
        /// GS1DataBarの種類を指定します。
        /// </summary>
        [DefaultValue(GS1DataBarTypeEnum.Omnidirectional)]
        [Category("バーコード - GS1DataBar")]
        public GS1DataBarTypeEnum GS1DataBarType
        {
            get 
            {
                return this._gs1DataBarType;
            }
            set 
            {
                this._gs1DataBarType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backs GS1DataBarESRowCount; used only for the ExpandedStacked variant.
        /// </summary>
        private int _gs1DataBarESRowCount = 2;
        /// <summary>
        /// ExpandedStacked の場合の行数を指定します。
        /// 2から22までの偶数であることが前提条件です。
        /// この値が 2 未満の場合は 2 、 22 を超える場合は 22 に修正されます。
        /// </summary>
        [Category("バーコード - GS1DataBar")]
        [DefaultValue(2)]
        public int GS1DataBarESRowCount
        {
            get 
            {
                return this._gs1DataBarESRowCount;
            }
            set 
            {
                // No clamping happens in this setter or at render; the number reaches the library
                // exactly as stored.
                this._gs1DataBarESRowCount = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region constructor

        /// <summary>
        /// <see cref="C1.TalleRen.CustomFields.GCBarcode"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public GCBarcode()
        {
            // The library object is created once here and reused by every render of this field.
            this._bc = new BarCode();
        }

        #endregion

        #region private method

        /// <summary>
        /// Turns a size into the string form the library expects: the number followed by the suffix
        /// for the current BarcodeUnit, e.g. 2.5 in millimetres gives "2.5mm" and 12 in points
        /// gives "12point".
        /// </summary>
        private string GetSizeString(float size)
        {
            // Only an exact 0 yields the empty string; negative values are formatted and suffixed
            // like any other number.
            if (size == 0) return string.Empty;

            // Uses the float's default ToString formatting, so the number's text form follows the
            // current culture.
            string result = size.ToString();

            // A unit value outside the five listed members falls through with no suffix, leaving
            // just the number.
            switch (this._unit)
            {
                case UnitEnum.MilliMetric:
                    result += "mm";
                    break;
                case UnitEnum.Inch:
                    result += "inch";
                    break;
                case UnitEnum.Point:
                    result += "point";
                    break;
                case UnitEnum.Twips:
                    result += "twips";
                    break;
                case UnitEnum.Pixel:
                    result += "px";
                    break;
            }

            return result;
        }

        #endregion

        #region override methods

        /// <summary>
        /// 指定したレンダリング結果を取得
        /// Valueプロパティから自分のImageをバーコードで作成し、描画
        /// </summary>
        protected override void GetRenderContent(ref string value, ref Image img, bool designTime)
        {
            // With null or empty text nothing is built and img is left as the caller passed it; a
            // ValueBinary alone does not produce a barcode.
            if (value == null || value.Length == 0) return;

            //バーコード情報を利用してバーコードを作成
            this._bc.Type = (GrapeCity.BarCode.ValueType.BarType)this._type;
            // The Type assigned just above is a plain numeric cast of BarcodeType; the GS1DataBar
            // branch below overwrites it.
            this._bc.Value = value;
            this._bc.Rotate = (GrapeCity.BarCode.ValueRotate)this._rotate;
            this._bc.Message = this._showText;
            // The common settings from here on are copied on every render, so changes made to
            // these library properties through BarcodeControl are lost.
            this._bc.MessagePos = (CharPos)this._textAlign;
            this._bc.Unit = (GrapeCity.BarCode.Unit)this._unit;
            this._bc.CheckDigit = this._addCheckDigit;
            this._bc.FixLength = this._fixLength;
            // The message font is taken from the field's own Font setting on each render.
            this._bc.MessageFont = this.Font.Font;
            // Each of these five sizes goes through GetSizeString, so a 0 clears the library
            // setting and any other value carries the unit suffix.
            this._bc.ModuleSize.Narrow = GetSizeString(this._moduleWidthNarrow);
            this._bc.ModuleSize.Broad = GetSizeString(this._moduleWidthBroad);
            this._bc.MinHeight = GetSizeString(this._moduleHeight);
            this._bc.BarSize.Width = GetSizeString(this._wholeWidth);
            this._bc.BarSize.Height = GetSizeString(this._wholeHeight);
            this._bc.BarAdjust.X = this._moduleAdjustX.ToString();
            this._bc.BarAdjust.Y = this._moduleAdjustY.ToString();
            // One string feeds both axes, e.g. the default 96 becomes "96" for DpiX and DpiY.
            this._bc.Dpi.DpiX = this._bc.Dpi.DpiY = this._dpi.ToString();
            // Binary data is pushed when present; a null ValueBinary clears any binary value set
            // on the barcode object by an earlier render so the text value is used.
            this._bc.ValueBinary = this._valueBinary;

            // Only the sub-settings of the selected type are pushed. NW7, Code93, Brisaren28,
            // JAN8, JAN13, EAN128, PostNet and JapanesePostal get just the common settings.
            // Sub-objects of other types keep whatever earlier renders left on the shared
            // instance.
            switch (this._type)
            {
                case BarTypeEnum.Code39:
                    this._bc.Code39.FullAscii = this._code39FullAscii;
                    break;
                case BarTypeEnum.Code49:
                    this._bc.Code49.Grouping = this._code49Grouping;
                    this._bc.Code49.GroupNo = this._code49GroupNo;
                    break;
                case BarTypeEnum.ITF:
                    this._bc.ITF.BearerBar = this._itfBearerBar;
                    break;
                case BarTypeEnum.PDF417:
                    this._bc.PDF417.Col = this._pdf417Col;
                    this._bc.PDF417.ErrorLevel = this._pdf417ErrorLevel;
                    this._bc.PDF417.Row = this._pdf417Row;
                    // The PDF417 type is cast by its numeric value, Normal 0 and Simple 1.
                    this._bc.PDF417.Type = (GrapeCity.BarCode.PDF417.PDF417Type)this._pdf417Type;
                    break;
                case BarTypeEnum.QRCode:
                    this._bc.QRCode.Connection = this._qrCodeConnection;
                    this._bc.QRCode.ConnectionNo = this._qrCodeConnectionNo;
                    // QR enums are cast by number into the library types, so the numeric values,
                    // not the member order, decide what the library receives.
                    this._bc.QRCode.ErrorLevel = (GrapeCity.BarCode.QRCode.QRCodeErrorLevel)this._qrCodeErrorLevel;
                    this._bc.QRCode.Mask = (GrapeCity.BarCode.QRCode.QRCodeMaskPattern)this._qrCodeMask;
                    this._bc.QRCode.Model = (GrapeCity.BarCode.QRCode.QRCodeModel)this._qrCodeModel;
                    // A version of -1 is passed through unchanged, like the other -1 defaults.
                    this._bc.QRCode.Version = this._qrCodeVersion;
                    break;
                case BarTypeEnum.UPC:
                    this._bc.UPC.Type = (GrapeCity.BarCode.UPC.UpcType)this._upcType;
                    this._bc.UPC.AddValue = this._upcAddValue;
                    break;
                case BarTypeEnum.GS1DataBar:
                    // Replaces the Type set from BarcodeType. A GS1DataBarType outside the six
                    // members leaves the plain cast in place.
                    switch (this._gs1DataBarType) 
                    {
                        case GS1DataBarTypeEnum.Omnidirectional:
                            // Omnidirectional maps to the library's OverALLBarType; the other
                            // variants map to the RSS-named types.
                            this._bc.Type = GrapeCity.BarCode.ValueType.BarType.OverALLBarType;
                            break;
                        case GS1DataBarTypeEnum.Truncated:
                            this._bc.Type = GrapeCity.BarCode.ValueType.BarType.RSSTruncated;
                            break;
                        case GS1DataBarTypeEnum.Stacked:
                            this._bc.Type = GrapeCity.BarCode.ValueType.BarType.RSSStacked;
                            break;
                        case GS1DataBarTypeEnum.StackedOmnidirectional:
                            this._bc.Type = GrapeCity.BarCode.ValueType.BarType.RSSStackedOmnidirectional;
                            break;
                        case GS1DataBarTypeEnum.Expanded:
                            this._bc.Type = GrapeCity.BarCode.ValueType.BarType.RSSExpanded;
                            break;
                        case GS1DataBarTypeEnum.ExpandedStacked:
                            this._bc.Type = GrapeCity.BarCode.ValueType.BarType.RSSExpandedStacked;
                            // The row count is set only for ExpandedStacked, after the type has
                            // been switched.
                            this._bc.RSSExpandedStacked.RowCount = this._gs1DataBarESRowCount;
                            break;
                    
                    }break;
            }

            // Library failures are caught here, so a bad value or setting never propagates to the
            // caller.
            try
            {
                // The bitmap is made from everything set above, so all assignments must come
                // before this call.
                img = this._bc.CreateBitmap();
            }
            catch (Exception)
            {
                // On failure the caller receives a null image instead of an exception.
                img = null;
                // A fresh default instance drops every setting left on the failed one. The next
                // render starts from library defaults for any type-specific sub-object not pushed
                // then. BarcodeControl now returns this new object.
                this._bc = new BarCode();
            }
        }

        #endregion
    }
}

using System;
using System.Windows.Forms;
using C1.Win.GaldaZo.GrapeCity.Framework.Input;

namespace C1.Win.GaldaZo.Enums
{
    /// <summary>
    /// Members take the implicit values 0, 1 and 2 in declaration order, so Unknown is the default
    /// of any unassigned field of this type. Inserting a member above TextUpdated would shift the
    /// numbers of the later members, which matters wherever the values are stored or compared as
    /// integers.
    /// </summary>
    internal enum DateTimeTextChangeMode
    {
        // Token: 0x040001D0 RID: 464
        Unknown,
        // Token: 0x040001D1 RID: 465
        ValueUpdated,
        // Token: 0x040001D2 RID: 466
        TextUpdated
    }


    // Token: 0x02000041 RID: 65
    [Flags]
    internal enum ExcludedProperties
    {
        // Token: 0x0400014B RID: 331
        None = 0,
        // Token: 0x0400014C RID: 332
        Height = 1,
        // Token: 0x0400014D RID: 333
        Width = 2,
        // Token: 0x0400014E RID: 334
        Padding = 4,
        // Token: 0x0400014F RID: 335
        Break = 8,
        // Token: 0x04000150 RID: 336
        TabStop = 16,
        // Token: 0x04000151 RID: 337
        Text = 32,
        // Token: 0x04000152 RID: 338
        Font = 64,
        // Token: 0x04000153 RID: 339
        Data = 128
    }
}

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
    // Token: 0x02000072 RID: 114
    internal enum AllowSpace
    {
        // Token: 0x040002D9 RID: 729
        None,
        // Token: 0x040002DA RID: 730
        Narrow,
        // Token: 0x040002DB RID: 731
        Wide,
        // Token: 0x040002DC RID: 732
        Both
    }

    // Token: 0x0200006C RID: 108
    internal enum AmPmPattern
    {
        // Token: 0x0400027A RID: 634
        AmPmDesignator,
        // Token: 0x0400027B RID: 635
        AbbreviatedAmPmDesignator
    }

    // Token: 0x02000086 RID: 134
    internal enum AutoHideTouchKeyboard
    {
        // Token: 0x04000384 RID: 900
        None,
        // Token: 0x04000385 RID: 901
        AutoHide,
        // Token: 0x04000386 RID: 902
        HideAndReshow
    }

    // Token: 0x02000057 RID: 87
    internal enum CompareStringOperator
    {
        // Token: 0x040001B6 RID: 438
        Equals,
        // Token: 0x040001B7 RID: 439
        NotEquals,
        // Token: 0x040001B8 RID: 440
        Contains,
        // Token: 0x040001B9 RID: 441
        StartsWith,
        // Token: 0x040001BA RID: 442
        EndsWith
    }

    // Token: 0x02000055 RID: 85
    internal enum ComparedOperator
    {
        // Token: 0x040001A8 RID: 424
        Equals,
        // Token: 0x040001A9 RID: 425
        NotEquals,
        // Token: 0x040001AA RID: 426
        GreaterThan,
        // Token: 0x040001AB RID: 427
        GreaterThanOrEquals,
        // Token: 0x040001AC RID: 428
        SmallerThan,
        // Token: 0x040001AD RID: 429
        SmallerThanOrEquals
    }

    // Token: 0x0200008C RID: 140
    internal enum CrLfMode
    {
        // Token: 0x040003B7 RID: 951
        NoControl,
        // Token: 0x040003B8 RID: 952
        Filter,
        // Token: 0x040003B9 RID: 953
        Cut
    }

    // Token: 0x0200003E RID: 62
    internal enum DataDisplayType
    {
        // Token: 0x0400013D RID: 317
        Text,
        // Token: 0x0400013E RID: 318
        Image
    }

    // Token: 0x0200007C RID: 124
    internal enum DateSpinMode
    {
        // Token: 0x0400034F RID: 847
        Field,
        // Token: 0x04000350 RID: 848
        Value
    }

    // Token: 0x02000097 RID: 151
    internal enum DecimalMode
    {
        // Token: 0x040003F6 RID: 1014
        Filter,
        // Token: 0x040003F7 RID: 1015
        Cut
    }

    // Token: 0x0200009D RID: 157
    internal enum DisplayAlignment
    {
        // Token: 0x04000445 RID: 1093
        None,
        // Token: 0x04000446 RID: 1094
        Distributed,
        // Token: 0x04000447 RID: 1095
        DistributedWithWhiteSpace
    }

    // Token: 0x02000066 RID: 102
    internal enum DropDownAnimation
    {
        // Token: 0x04000263 RID: 611
        None,
        // Token: 0x04000264 RID: 612
        Scroll,
        // Token: 0x04000265 RID: 613
        Slide,
        // Token: 0x04000266 RID: 614
        Fade,
        // Token: 0x04000267 RID: 615
        Center,
        // Token: 0x04000268 RID: 616
        Extend,
        // Token: 0x04000269 RID: 617
        Drag
    }

    // Token: 0x0200006B RID: 107
    internal enum DropDownDirection
    {
        // Token: 0x04000273 RID: 627
        AboveLeft,
        // Token: 0x04000274 RID: 628
        AboveRight,
        // Token: 0x04000275 RID: 629
        BelowLeft,
        // Token: 0x04000276 RID: 630
        BelowRight,
        // Token: 0x04000277 RID: 631
        Left,
        // Token: 0x04000278 RID: 632
        Right,
        // Token: 0x04000279 RID: 633
        Default = 7
    }

    // Token: 0x02000041 RID: 65
    internal enum EllipsisMode
    {
        // Token: 0x0400014F RID: 335
        None,
        // Token: 0x04000150 RID: 336
        EllipsisEnd,
        // Token: 0x04000151 RID: 337
        EllipsisPath
    }

    // Token: 0x02000069 RID: 105
    internal enum EraPattern
    {
        // Token: 0x04000270 RID: 624
        EraName,
        // Token: 0x04000271 RID: 625
        AbbreviatedEraName,
        // Token: 0x04000272 RID: 626
        Symbol
    }

    // Token: 0x02000087 RID: 135
    internal enum ExitOnLeftRightKey
    {
        // Token: 0x04000388 RID: 904
        None,
        // Token: 0x04000389 RID: 905
        Left,
        // Token: 0x0400038A RID: 906
        Right,
        // Token: 0x0400038B RID: 907
        Both
    }

    // Token: 0x0200007B RID: 123
    internal enum FieldsEditMode
    {
        // Token: 0x04000334 RID: 820
        LeftSide,
        // Token: 0x04000335 RID: 821
        RightSide,
        // Token: 0x04000336 RID: 822
        Unfixed
    }

    // Token: 0x02000071 RID: 113
    internal enum FlatStyleEx
    {
        // Token: 0x040002D7 RID: 727
        Flat,
        // Token: 0x040002D8 RID: 728
        Popup,
        // Token: 0x040002D9 RID: 729
        Standard,
        // Token: 0x040002DA RID: 730
        System,
        // Token: 0x040002DB RID: 731
        ActiveFlat,
        // Token: 0x040002DC RID: 732
        Professional,
        // Token: 0x040002DD RID: 733
        Office2007Blue,
        // Token: 0x040002DE RID: 734
        Office2007Black,
        // Token: 0x040002DF RID: 735
        Office2007Silver
    }

    // Token: 0x02000045 RID: 69
    internal enum Hour12Mode
    {
        // Token: 0x0400015F RID: 351
        Hour12As0,
        // Token: 0x04000160 RID: 352
        Hour0As12
    }

    // Token: 0x02000083 RID: 131
    internal enum IPMode
    {
        // Token: 0x04000379 RID: 889
        IPv4,
        // Token: 0x0400037A RID: 890
        IPv6,
        // Token: 0x0400037B RID: 891
        MixedIPv6
    }

    /// <summary>
    /// Members are numbered implicitly from 0, so Char is the value an unassigned field of this
    /// type holds. Adding or reordering members changes the numeric value of the ones after them.
    /// </summary>
    internal enum LengthUnit
    {
        // Token: 0x04000455 RID: 1109
        Char,
        // Token: 0x04000456 RID: 1110
        Byte,
        // Token: 0x04000457 RID: 1111
        TextElement
    }

    // Token: 0x0200009E RID: 158
    internal enum LineDashStyle
    {
        // Token: 0x04000449 RID: 1097
        None,
        // Token: 0x0400044A RID: 1098
        Solid,
        // Token: 0x0400044B RID: 1099
        Dashed,
        // Token: 0x0400044C RID: 1100
        Dotted,
        // Token: 0x0400044D RID: 1101
        DashDot,
        // Token: 0x0400044E RID: 1102
        DashDotDot
    }

    // Token: 0x0200007D RID: 125
    internal enum MaxMinBehavior
    {
        // Token: 0x04000352 RID: 850
        AdjustToMaxMin,
        // Token: 0x04000353 RID: 851
        Clear,
        // Token: 0x04000354 RID: 852
        Restore,
        // Token: 0x04000355 RID: 853
        CancelInput,
        // Token: 0x04000356 RID: 854
        Keep
    }

    // Token: 0x0200006F RID: 111
    internal enum MonthPattern
    {
        // Token: 0x040002A4 RID: 676
        MonthName,
        // Token: 0x040002A5 RID: 677
        AbbreviatedMonthName,
        // Token: 0x040002A6 RID: 678
        Number
    }

    // Token: 0x0200007E RID: 126
    internal enum NumberSpinMode
    {
        // Token: 0x04000358 RID: 856
        Field,
        // Token: 0x04000359 RID: 857
        Value,
        // Token: 0x0400035A RID: 858
        Digits
    }

    // Token: 0x02000084 RID: 132
    internal enum PasswordRevelationMode
    {
        // Token: 0x0400037D RID: 893
        None,
        // Token: 0x0400037E RID: 894
        ShowEyeButton,
        // Token: 0x0400037F RID: 895
        ShowLastTypedChar
    }

    // Token: 0x0200008D RID: 141
    internal enum RoundPattern
    {
        // Token: 0x040003BB RID: 955
        Ceiling,
        // Token: 0x040003BC RID: 956
        Floor,
        // Token: 0x040003BD RID: 957
        MidpointRoundAwayFromZero,
        // Token: 0x040003BE RID: 958
        MidpointRoundToEven
    }

    // Token: 0x02000088 RID: 136
    internal enum SideButtonBehavior
    {
        // Token: 0x0400038D RID: 909
        None,
        // Token: 0x0400038E RID: 910
        SpinUp,
        // Token: 0x0400038F RID: 911
        SpinDown
    }

    // Token: 0x0200004A RID: 74
    internal enum SignState
    {
        // Token: 0x04000182 RID: 386
        None,
        // Token: 0x04000183 RID: 387
        Positive,
        // Token: 0x04000184 RID: 388
        Negative
    }

    // Token: 0x02000096 RID: 150
    internal enum SymbolDirection
    {
        // Token: 0x04000403 RID: 1027
        Left,
        // Token: 0x04000404 RID: 1028
        Up,
        // Token: 0x04000405 RID: 1029
        Right,
        // Token: 0x04000406 RID: 1030
        Down
    }

    // Token: 0x02000047 RID: 71
    internal enum Symbols
    {
        // Token: 0x04000169 RID: 361
        None = -1,
        // Token: 0x0400016A RID: 362
        Arrow,
        // Token: 0x0400016B RID: 363
        ArrowUnderline,
        // Token: 0x0400016C RID: 364
        ArrowDoubleUnderline,
        // Token: 0x0400016D RID: 365
        ArrowThickUnderline,
        // Token: 0x0400016E RID: 366
        ArrowOverline,
        // Token: 0x0400016F RID: 367
        ArrowDoubleOverline,
        // Token: 0x04000170 RID: 368
        ArrowThickOverline,
        // Token: 0x04000171 RID: 369
        DoubleArrow,
        // Token: 0x04000172 RID: 370
        Dot,
        // Token: 0x04000173 RID: 371
        ZoomIn,
        // Token: 0x04000174 RID: 372
        ZoomOut
    }

    // Token: 0x02000044 RID: 68
    internal enum SystemSoundType
    {
        // Token: 0x0400015B RID: 347
        Asterisk,
        // Token: 0x0400015C RID: 348
        Beep,
        // Token: 0x0400015D RID: 349
        Exclamation,
        // Token: 0x0400015E RID: 350
        Hand,
        // Token: 0x0400015F RID: 351
        Question
    }

    // Token: 0x0200008A RID: 138
    internal enum TabCharMode
    {
        // Token: 0x04000394 RID: 916
        NoControl,
        // Token: 0x04000395 RID: 917
        Filter,
        // Token: 0x04000396 RID: 918
        Cut
    }

    // Token: 0x0200006A RID: 106
    internal enum ToolBarDockPositionStyle
    {
        // Token: 0x0400026E RID: 622
        Left,
        // Token: 0x0400026F RID: 623
        Right,
        // Token: 0x04000270 RID: 624
        Top,
        // Token: 0x04000271 RID: 625
        Bottom
    }

    // Token: 0x02000054 RID: 84
    internal enum ToolStripButtonAction
    {
        // Token: 0x0400019D RID: 413
        Copy,
        // Token: 0x0400019E RID: 414
        Paste,
        // Token: 0x0400019F RID: 415
        Cut,
        // Token: 0x040001A0 RID: 416
        Delete,
        // Token: 0x040001A1 RID: 417
        Undo,
        // Token: 0x040001A2 RID: 418
        Redo,
        // Token: 0x040001A3 RID: 419
        InsertImage,
        // Token: 0x040001A4 RID: 420
        AlignmentLeft,
        // Token: 0x040001A5 RID: 421
        AlignmentCenter,
        // Token: 0x040001A6 RID: 422
        AlignmentRight,
        // Token: 0x040001A7 RID: 423
        Bullet,
        // Token: 0x040001A8 RID: 424
        IndentIncrease,
        // Token: 0x040001A9 RID: 425
        IndentDecrease,
        // Token: 0x040001AA RID: 426
        Bold,
        // Token: 0x040001AB RID: 427
        Italic,
        // Token: 0x040001AC RID: 428
        Underline,
        // Token: 0x040001AD RID: 429
        Strikeout,
        // Token: 0x040001AE RID: 430
        LoadFile,
        // Token: 0x040001AF RID: 431
        SaveFile,
        // Token: 0x040001B0 RID: 432
        None
    }

    // Token: 0x0200009F RID: 159
    [Flags]
    internal enum TouchToolBarDisplayOptions
    {
        // Token: 0x04000450 RID: 1104
        None = 0,
        // Token: 0x04000451 RID: 1105
        PressAndHold = 1,
        // Token: 0x04000452 RID: 1106
        TapSelection = 2,
        // Token: 0x04000453 RID: 1107
        TapGripper = 4
    }

    // Token: 0x0200005B RID: 91
    internal enum ValidateMode
    {
        // Token: 0x040001F7 RID: 503
        ValidateNone,
        // Token: 0x040001F8 RID: 504
        Validate
    }

    // Token: 0x0200005C RID: 92
    internal enum ValidateModeEx
    {
        // Token: 0x040001FA RID: 506
        ValidateNone,
        // Token: 0x040001FB RID: 507
        Validate,
        // Token: 0x040001FC RID: 508
        ValidateEx
    }

    // Token: 0x02000075 RID: 117
    internal enum ValueProcessOption
    {
        // Token: 0x040002FE RID: 766
        Keep,
        // Token: 0x040002FF RID: 767
        Clear,
        // Token: 0x04000300 RID: 768
        Restore
    }

    // Token: 0x0200007F RID: 127
    internal enum ValueSignControl
    {
        // Token: 0x0400035C RID: 860
        NoControl,
        // Token: 0x0400035D RID: 861
        Positive,
        // Token: 0x0400035E RID: 862
        Negative
    }

    // Token: 0x02000070 RID: 112
    [Flags]
    internal enum WeekFlags
    {
        // Token: 0x04000299 RID: 665
        None = 0,
        // Token: 0x0400029A RID: 666
        FirstWeek = 1,
        // Token: 0x0400029B RID: 667
        SecondWeek = 2,
        // Token: 0x0400029C RID: 668
        ThirdWeek = 4,
        // Token: 0x0400029D RID: 669
        FourthWeek = 8,
        // Token: 0x0400029E RID: 670
        FifthWeek = 16,
        // Token: 0x0400029F RID: 671
        LastWeek = 32,
        // Token: 0x040002A0 RID: 672
        All = 63
    }

    // Token: 0x0200006E RID: 110
    internal enum WeekdayPattern
    {
        // Token: 0x04000297 RID: 663
        WeekdayName,
        // Token: 0x04000298 RID: 664
        AbbreviatedWeekdayName
    }

    // Token: 0x0200004F RID: 79
    internal enum WrapMode
    {
        // Token: 0x040001CF RID: 463
        NoWrap,
        // Token: 0x040001D0 RID: 464
        WordWrap,
        // Token: 0x040001D1 RID: 465
        CharWrap
    }

    // Token: 0x02000064 RID: 100
    internal enum YearDigitType
    {
        // Token: 0x0400025C RID: 604
        FourDigitYear = 0,
        // Token: 0x0400025D RID: 605
        TwoDigitYear
    }
}

namespace C1.Win.GaldaZo.GrapeCity.Text
{
    // Token: 0x02000208 RID: 520
    internal interface IConvertedCharSetEnumerator
    {
        // Token: 0x17000537 RID: 1335
        // (get) Token: 0x06001360 RID: 4960
        char[] Current { get; }

        // Token: 0x06001361 RID: 4961
        void Reset();

        // Token: 0x06001362 RID: 4962
        bool MoveNext();
    }
}

namespace C1.Win.GaldaZo.GrapeCity.Views
{
    /// <summary>
    /// Implementations must also honour IDisposable, so the owner of a source is expected to
    /// dispose it. Both StartEditing and UpdateImeDevice receive an Ime instance, so the device in
    /// use can be replaced during a session without calling StartEditing again.
    /// </summary>
    internal interface IFuriganaSource : IDisposable
    {
        // Token: 0x17000177 RID: 375
        // (get) Token: 0x0600099D RID: 2461
        string TextSource { get; }

        // Token: 0x0600099E RID: 2462
        event EventHandler<TextSourceChangedEventArgs> TextSourceChanged;

        // Token: 0x17000178 RID: 376
        Control Target { get; }

        // Token: 0x17000179 RID: 377
        // (get) Token: 0x060009A0 RID: 2464
        FuriganaSegments PreferredFuriganaSegments { get; }

        // Token: 0x060009A1 RID: 2465
        void StartEditing(Ime imeDevice);

        // Token: 0x060009A2 RID: 2466
        void EndEditing();

        // Token: 0x060009A3 RID: 2467
        void UpdateImeDevice(Ime imeDevice);

        // Token: 0x060009A4 RID: 2468
        void Initiate();
    }
}

namespace GrapeCity.Common
{
    // Token: 0x0200003E RID: 62
    internal enum ActivationState
    {
        // Token: 0x04000116 RID: 278
        NoLicense,
        // Token: 0x04000117 RID: 279
        InvalidLicense,
        // Token: 0x04000118 RID: 280
        ProductActivated,
        // Token: 0x04000119 RID: 281
        ProductExpired,
        // Token: 0x0400011A RID: 282
        TrialActivated,
        // Token: 0x0400011B RID: 283
        TrialExpired
    }

    // Token: 0x020000B8 RID: 184
    internal interface ILicenseData<out T> where T : Product, new()
    {
        // Token: 0x17000106 RID: 262
        // (get) Token: 0x060005C8 RID: 1480
        T Product { get; }

        // Token: 0x17000107 RID: 263
        // (get) Token: 0x060005C9 RID: 1481
        ActivationState State { get; }

        // Token: 0x17000108 RID: 264
        // (get) Token: 0x060005CA RID: 1482
        string LicenseText { get; }

        // Token: 0x17000109 RID: 265
        // (get) Token: 0x060005CB RID: 1483
        bool Trial { get; }

        // Token: 0x1700010A RID: 266
        // (get) Token: 0x060005CC RID: 1484
        string Edition { get; }

        // Token: 0x1700010B RID: 267
        // (get) Token: 0x060005CD RID: 1485
        string Features { get; }

        // Token: 0x1700010C RID: 268
        // (get) Token: 0x060005CE RID: 1486
        string Domains { get; }

        // Token: 0x1700010D RID: 269
        // (get) Token: 0x060005CF RID: 1487
        string SerialKey { get; }

        // Token: 0x1700010E RID: 270
        // (get) Token: 0x060005D0 RID: 1488
        string MachineName { get; }

        // Token: 0x1700010F RID: 271
        // (get) Token: 0x060005D1 RID: 1489
        bool IsRuntime { get; }

        // Token: 0x17000110 RID: 272
        // (get) Token: 0x060005D2 RID: 1490
        // (set) Token: 0x060005D3 RID: 1491
        bool ShouldNag { get; set; }

        // Token: 0x17000111 RID: 273
        // (get) Token: 0x060005D4 RID: 1492
        bool IsValid { get; }

        // Token: 0x17000112 RID: 274
        // (get) Token: 0x060005D5 RID: 1493
        DateTime BaseDate { get; }

        // Token: 0x060005D6 RID: 1494
        int GetLeftDays();

        // Token: 0x060005D7 RID: 1495
        void VerifyLicense(out ActivationState state, out string licenseText);
    }
}

namespace GrapeCity.Common.Resources
{
    // Token: 0x02000028 RID: 40
    internal enum LicenseDialogKind
    {
        // Token: 0x04000048 RID: 72
        Info,
        // Token: 0x04000049 RID: 73
        Warning,
        // Token: 0x0400004A RID: 74
        Error
    }

    // Token: 0x0200002A RID: 42
    internal enum LicenseDialogWebLinkTarget
    {
        // Token: 0x04000051 RID: 81
        None,
        // Token: 0x04000052 RID: 82
        GotoWebFAQ,
        // Token: 0x04000053 RID: 83
        GotoWebActivation,
        // Token: 0x04000054 RID: 84
        GotoWebShop,
        // Token: 0x04000055 RID: 85
        GotoHowToActivate,
        // Token: 0x04000056 RID: 86
        GotoLicenseRenewal
    }
}

namespace GrapeCity.Common.Resources
{
    #region LicenseDialogKind

    /// <summary>
    /// 라이센스 관리 창의 정보 창 종류를 정의합니다.
    /// </summary>
    internal enum LicenseDialogKind
    {
        /// <summary>
        /// 정보 메시지입니다.
        /// </summary>
        Info,
        /// <summary>
        /// 사용기간의 경고입니다.
        /// </summary>
        Warning,
        /// <summary>
        /// 오류 메시지입니다.
        /// </summary>
        Error,
    }

    #endregion

    /// <summary>
    /// Web page a licence dialog can open; None means the dialog shows no link.
    /// </summary>
    internal enum LicenseDialogWebLinkTarget
    {
        None,
        GotoWebFAQ,
        GotoWebActivation,
        GotoWebShop,
        GotoHowToActivate,
        GotoLicenseRenewal,
    }
}

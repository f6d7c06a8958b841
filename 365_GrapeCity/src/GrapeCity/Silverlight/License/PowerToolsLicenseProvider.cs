/*
 * Works out a design-time license from registry data and per-user trial records, and shows the
 * license dialog at most once per product GUID. GetLicense is the entry point.
 * GetDesignTimeLicenseFromRegistry checks the uninstall key, then the license key and their MD5
 * checksums, decrypts the stored key parts and asks the native sac library to validate them. For
 * valid trial keys, CheckDaysLeft counts down the remaining days, kept in an HKCU value and in a
 * file under local application data. The registry step stops with a nonzero code at its first
 * failing step. After a zero code, GetLicense considers the dialog and then maps missing, invalid
 * or expired licenses to further codes.
 */
namespace GrapeCity.Silverlight.License
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using Microsoft.Win32;

    /// <summary>
    /// PowerTools ライセンス情報を取得するためのクラスです。
    /// </summary>
    /// <remarks>
    ///  Licensing Kitのデータを編集する場合は、常識の範囲でお願いします。
    ///  悪意のある改変はぜひともお控えください。
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class PowerToolsLicenseProvider
    {
        // ライセンスダイアログの表示を記録します。
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static List<string> _licenseDialogShown = new List<string>();

        // 開発中の最大日数
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const int MAXDAYSDESIGNTIME = 10;

        // デザイン時のライセンス期限切れチェックのための最大の期間
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private const int MAXINTERVAL = 14;

        /// <summary>
        /// ライセンス情報を取得する。
        /// </summary>
        /// <param name="componentType">
        /// コンポーネントの種類。ライセンスダイアログを表示した場合に
        /// 表示する解説文に使用します。
        /// </param>
        /// <param name="license">
        /// 現在のライセンス情報が格納される結果（取得に失敗した場合でもこの引数の情報は保証されます。）。
        /// </param>
        /// <param name="showAboutBox">
        /// 製品版バージョン情報ボタン押下時の動作を定義する <see cref="Action{T, U}"/>デリゲート。
        /// 省略した場合はボタンを表示しません。
        /// </param>
        /// <returns>
        ///　ライセンスが正しく取得できない場合は 0 以外の値を返し、
        ///　<paramref name="license"/>は例外的な値となることがある。
        /// 0 を返した場合は<paramref name="license"/>には正しく値が入っている。
        /// </returns>
        public static int GetLicense(Type componentType, ProductInfo product, out PowerToolsLicense license, Action<ProductInfo, Type> showAboutBox = null, bool allowShowDialog = true)
        {
            // A nonzero code from the registry step is returned unchanged, and license is then
            // null, because that step assigns it only just before returning 0.
            int retval = GetDesignTimeLicenseFromRegistry(product, out license);

            // The dialog is shown before the license state is mapped to a code, so the user sees
            // it for a missing or expired license before the caller receives the code.
            if (allowShowDialog && retval == 0)
                ShowLicenseDialog(componentType, product, license, showAboutBox);

            if (retval == 0)
            {
                // Gives 9 for no license, 11 for an invalid one and MAXDAYSDESIGNTIME (10) for an
                // expired trial. A valid license that is full-function or has days left keeps 0.
                // Registry-step codes run from 1 to 5, so the two sets of codes do not overlap.
                if (!license.Exist) retval = 9;
                else if (!license.Valid) retval = 11;
                else if (license.Expired) retval = MAXDAYSDESIGNTIME;
            }

            return retval;
        }

        /// <summary>
        /// The GUID is recorded only when a dialog was actually shown, so a full-function check
        /// does not block a later dialog for a weaker license of the same product.
        /// </summary>
        public static void ShowLicenseDialog(Type componentType, ProductInfo product, PowerToolsLicense license, Action<ProductInfo, Type> showAboutBox = null)
        {
            if (_licenseDialogShown.Contains(product.Guid))
                return;

            if (ShouldShowDialog(license))
            {
                var dialog = new LicenseDialog(componentType, product, license, showAboutBox);
                // ShowDialog blocks until the user closes the window; the GUID is added after
                // that.
                dialog.ShowDialog();
                _licenseDialogShown.Add(product.Guid);
            }
        }

        /// <summary>
        /// Returns false only for an existing, valid, full-function license. Trial, expired,
        /// invalid and missing licenses all lead to the dialog.
        /// </summary>
        internal static bool ShouldShowDialog(PowerToolsLicense license)
        {
            //NOTE: デザイン時のダイアログ表示条件は、ライセンス情報が
            //「フル機能」ではないときに表示
            if (license.Exist && license.Valid && license.FullFunction)
                return false;
            return true;
        }

        internal static int GetDesignTimeLicenseFromRegistry(ProductInfo product, out PowerToolsLicense license)
        {
            // Demands full trust from every caller on the stack. A partially trusted caller gets a
            // SecurityException before any registry access.
            new PermissionSet(PermissionState.Unrestricted).Demand();

            // Assuming we don't have a key, we default all these values
            // to false. If we do get a key, we call the native functions to
            // check the key's validity, and see what the private methods
            // retrieve. With that info, we can determine if we have an
            // extended license, error state, etc.
            license = null;
            bool blnLicenseExists = false;
            bool blnLicenseValid = false;
            bool blnFullFunction = false;
            bool blnLicenseExpired = false;
            int intDaysLeft = 0;


            string strLicense = string.Empty;
            string strDate = string.Empty;
            string s = string.Empty;
            // License data is read from HKCR\Licenses\<guid>, and uninstall data from the HKLM
            // Uninstall key named by the GUID in braces.
            string strSubkey = "Licenses\\" + product.Guid;
            object objLicense = null;
            object objDate = null;
            object objCheckSum = null;

            string uninstallSubKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + product.Guid + "}";
            object uninstallDate = null;
            object uninstallCheckSum = null;

            ///////////////////////////////////////////////////////////////////////////
            // Get uninstall information
            ///////////////////////////////////////////////////////////////////////////
            using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(uninstallSubKey))
            {
                // A missing uninstall key gives 1, and a failed check of its date and checksum
                // gives 2. Both stop before the license key is read.
                if (uninstallKey == null)
                    return 1;

                uninstallDate = uninstallKey.GetValue("date");
                uninstallCheckSum = uninstallKey.GetValue("checksum");

                if (!CheckUninstallationInfoIntegrity(uninstallDate, uninstallCheckSum))
                    return 2;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Get Installed License
            ///////////////////////////////////////////////////////////////////////////
            using (RegistryKey licenseKey = Registry.ClassesRoot.OpenSubKey(strSubkey))
            {
                // A missing license key is not an error: objLicense stays null and the license is
                // reported as not existing. Only when a license value exists are its date and
                // checksum verified, giving 3 on a mismatch.
                if (licenseKey != null)
                {
                    objLicense = licenseKey.GetValue("license");
                    objDate = licenseKey.GetValue("date");
                    objCheckSum = licenseKey.GetValue("checksum");
                }

                blnLicenseExists = objLicense != null;

                if (blnLicenseExists && !CheckInstallationInfoIntegrity(objLicense, objDate, objCheckSum))
                    return 3;
            }

            DateTime authenticationDate;
            // Both dates are stored as MM/dd/yy. ParseExact throws FormatException for other text,
            // and nothing in this method catches it.
            if (uninstallDate == null)
                authenticationDate = default(DateTime);
            else
                authenticationDate = DateTime.ParseExact(uninstallDate.ToString(),
                                                          "MM/dd/yy",
                                                          CultureInfo.InvariantCulture,
                                                          DateTimeStyles.None);

            // lastGetDate stays DateTime.MinValue when no date is stored. That skips the ordering
            // check below, which needs both dates and returns 4 when the uninstall date is later.
            // The same value is the base date that CheckDaysLeft receives.
            DateTime lastGetDate;
            if (objDate == null)
                lastGetDate = default(DateTime);
            else
                lastGetDate = DateTime.ParseExact(objDate.ToString(),
                                                               "MM/dd/yy",
                                                               CultureInfo.InvariantCulture,
                                                               DateTimeStyles.None);

            // インストール日時がライセンスキーの日時より新しい場合は不整合とする。
            if ((objDate != null) && (uninstallDate != null) && (authenticationDate > lastGetDate))
                return 4;

            // Decrypts the three parts packed in the license value and passes them to the native
            // CheckLicense. The returned flags decide validity and full function; LICENSE_EXPIRED
            // is not read here.
            if (blnLicenseExists)
            {   // Decrypt the License and Retreive values
                DecryptRegistryLicense(((byte[])(objLicense)),
                                        out strLicense,
                                        out s,
                                        out strDate);

                // The vendor and package codes come from ProductInfo, and no cookie array is
                // passed.
                sac.ReturnCode retCheckLicense = sac.CheckLicense(product.VendorCode, product.PackageCode, strLicense, s, strDate, null);

                // License exists in registry, is valid and is fullfunction
                blnLicenseValid = (retCheckLicense & sac.ReturnCode.LICENSE_INVALID) == 0;
                blnFullFunction = (retCheckLicense & sac.ReturnCode.LICENSE_FULLFUNCTION) != 0;
            }

            // If we have a full function license, there's no need to read
            // or process license time, since we get a full function key.
            // Otherwise, we keep track of how long they've been using it.
            if (blnLicenseExists && blnLicenseValid && !blnFullFunction)
            {
                // Only valid trial licenses reach the day count. A stored trial record that fails
                // to decrypt makes CheckDaysLeft return false, which gives 5. A daysLeft of 0 or
                // -1 marks the license as expired.
                if (!CheckDaysLeft(product.Guid, strLicense, lastGetDate, out intDaysLeft))
                {
                    // Error occurred in evaluation license
                    return 5;
                }
                blnLicenseExpired = (intDaysLeft <= 0);
            }

            // The license records today's date, and the machine name is looked up only for
            // licenses that are not full-function.
            license = new PowerToolsLicense(strLicense, blnLicenseExists, blnLicenseValid, blnFullFunction, blnLicenseExpired, intDaysLeft, DateTime.Today, blnFullFunction ? string.Empty : LicenseResource.GetMachineName());

            return 0;
        }

        /// <summary>
        /// ライセンスキーとライセンスキーの作成日時が改変されていないかをチェックします。
        /// </summary>
        /// <param name="objLicense">ライセンスキー</param>
        /// <param name="objDate">ライセンスキーの作成日時</param>
        /// <param name="objCheckSum">チェックサム</param>
        /// <returns>チェック結果を bool 値で返します。</returns>
        private static bool CheckInstallationInfoIntegrity(object objLicense, object objDate, object objCheckSum)
        {
            // All three values must exist, the date must be 8 characters and the checksum exactly
            // 16 bytes (upper bound 15). The hash input is the license bytes, then the date
            // characters, then the password characters. The MD5 of that input must match the
            // stored checksum byte for byte.
            if (objLicense == null || objDate == null || objCheckSum == null)
                return false;

            string s = objDate.ToString();
            if (s.Length != 8)
                return false;

            byte[] byteArrayCheckSum = (byte[])objCheckSum;
            if (byteArrayCheckSum.GetUpperBound(0) != 15)
                return false;

            byte[] byteArrayLicense = (byte[])objLicense;
            // dwLicense is the upper bound, one less than the length, hence the 1 + in dwSize and
            // the loop limit of dwLicense + 1. Example: a 40-byte license with an 8-character date
            // and a P-character password gives a buffer of 48 + P bytes.
            uint dwLicense = (uint)byteArrayLicense.GetUpperBound(0);
            uint dwDateLength = (uint)8;
            uint dwPasswordLength = (uint)"SAC_PASSWORD_PLACEHOLDER".Length;
            uint dwSize = (1 + dwLicense + dwDateLength + dwPasswordLength);

            byte[] byteArray = new byte[dwSize];

            int i = 0;
            for (i = 0; i < dwLicense + 1; i++)
            {
                byteArray[i] = byteArrayLicense[i];
            }
            // Each date character is cast to a byte, keeping only its low 8 bits.
            for (int n = 0; n < 8; n++)
                byteArray[i + n] = (byte)s[n];

            for (int n = 0; n < "SAC_PASSWORD_PLACEHOLDER".Length; n++)
                byteArray[i + 8 + n] = (byte)"SAC_PASSWORD_PLACEHOLDER"[n];

            byte[] bytHash = new byte[16];

            // The native MD5Hash fills bytHash; a false return counts as a mismatch.
            if (!sac.MD5Hash(byteArray, dwSize, bytHash))
                return false;

            for (i = 0; i < 16; i++)
            {
                if (bytHash[i] != byteArrayCheckSum[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same scheme without the license bytes: the MD5 of the 8 date characters
        /// followed by the password. A missing date fails, but a missing checksum passes without
        /// any hashing.
        /// </summary>
        private static bool CheckUninstallationInfoIntegrity(object objDate, object objCheckSum)
        {
            if (objDate == null)
                return false;

            if (objCheckSum == null)
                return true; //チェックサムが無い場合は古いバージョン

            string s = objDate.ToString();
            if (s.Length != 8)
                return false;

            byte[] byteArrayCheckSum = (byte[])objCheckSum;
            if (byteArrayCheckSum.GetUpperBound(0) != 15)
                return false;

            uint dwDateLength = (uint)8;
            uint dwPasswordLength = (uint)"SAC_PASSWORD_PLACEHOLDER".Length;
            uint dwSize = (dwDateLength + dwPasswordLength);

            byte[] byteArray = new byte[dwSize];

            int i = 0;

            for (i = 0; i < 8; i++)
                byteArray[i] = (byte)s[i];

            for (int n = 0; n < "SAC_PASSWORD_PLACEHOLDER".Length; n++)
                byteArray[i + n] = (byte)"SAC_PASSWORD_PLACEHOLDER"[n];

            byte[] bytHash = new byte[16];

            if (!sac.MD5Hash(byteArray, dwSize, bytHash))
                return false;

            for (i = 0; i < 16; i++)
            {
                if (bytHash[i] != byteArrayCheckSum[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The first three bytes give the encrypted lengths of the three parts, which follow back
        /// to back from offset 6. Example: lengths 20, 16 and 24 put the parts at offsets 6, 26 and
        /// 42. The caller passes the outputs to CheckLicense in this order, and the first part also
        /// becomes the license key that CheckDaysLeft and PowerToolsLicense use.
        /// </summary>
        private static void DecryptRegistryLicense(byte[] bytearrayLicense, out string productKey, out string authenticationNumber, out string licenseKey)
        {
            // This function is used when the key already exists in the registry
            // Retrieve the separate keys and decrypt each; assemble into a string

            uint dwDecrypt = (uint)bytearrayLicense[0]; // Length of product key
            uint dwEvaluationDate = (uint)bytearrayLicense[1]; // Length of evaluation date
            uint dwLicense = (uint)bytearrayLicense[2]; // Length of license
            uint dwStart = (uint)6;

            productKey = DecryptRegistryLicense(bytearrayLicense, dwDecrypt, dwStart);
            // dwStart += advances the offset inside the argument, so these three calls must stay
            // in this order.
            authenticationNumber = DecryptRegistryLicense(bytearrayLicense, dwEvaluationDate, dwStart += dwDecrypt);
            licenseKey = DecryptRegistryLicense(bytearrayLicense, dwLicense, dwStart += dwEvaluationDate);
        }

        /// <summary>
        /// Copies dwLength bytes into a 1024-byte buffer and decrypts them in place with the native
        /// Decrypt. The plain length is read back from dwLength, and each byte is mapped to a char.
        /// A nonzero return gives an empty string. Each length comes from a single byte, so it is
        /// at most 255 and fits the buffer.
        /// </summary>
        private static string DecryptRegistryLicense(byte[] lpbyte, uint dwLength, uint dwStart)
        {
            byte[] bytearray = new byte[1024];
            Array.Copy(lpbyte, dwStart, bytearray, 0, dwLength);

            if (sac.Decrypt(bytearray, "SAC_PASSWORD_PLACEHOLDER", ref dwLength) == 0)
            {
                char[] chararray = new char[dwLength];
                for (int i = 0; i < dwLength; i++)
                {
                    chararray[i] = (char)bytearray[i];
                }
                return new string(chararray);
            }

            return string.Empty;
        }

        /// <summary>
        /// Keeps the trial count in two copies: an encrypted HKCU value under
        /// SAIdentities\&lt;guid&gt;\&lt;product key&gt;, and a Data.dat file under the same path
        /// in local application data. Whichever copy has fewer days is used. The count starts at
        /// MAXDAYSDESIGNTIME (10), drops by one on each new calendar day of use, and both copies
        /// are then rewritten with today's date. Another run on the same day changes nothing.
        /// Example: ten later days of use take the count from 10 to 0. Returns false only when a
        /// stored copy fails DecryptDaysLeft.
        /// </summary>
        private static bool CheckDaysLeft(string guid, string productKey, DateTime authenticationDate, out int daysLeft)
        {
            string localMachineKey = string.Join("\\", new string[] { "SAIdentities", guid, productKey });
            string licenseLocalFolder = string.Join("\\", new string[] {
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                localMachineKey });
            string licenseDataFile = string.Join("\\", new string[] { licenseLocalFolder, "Data.dat" });

            // Opened writable and closed after reading. The write-back reopens it with
            // CreateSubKey.
            RegistryKey regKeyData = Registry.CurrentUser.OpenSubKey(localMachineKey, true);
            bool bDataFile = File.Exists(licenseDataFile);
            FileStream fs = null;

            // カレントユーザーレジストリ・ローカルのデータ領域ファイルのどちらも存在しない場合は初回として扱う
            bool noFileLength = (regKeyData == null) && !bDataFile;

            // The count starts at the maximum, and a stored copy replaces it only when its days
            // are not greater, so stored data can only lower it.
            DateTime nowDate = DateTime.Today;
            daysLeft = MAXDAYSDESIGNTIME;
            DateTime compareDate = nowDate;
            // On first use, the base date is authenticationDate, the date stored with the license
            // key. With no stored date it is DateTime.MinValue, which always falls outside the
            // window. Example: a key dated day 0 allows a first run on days 0 to 13. From day 14,
            // or before day 0, daysLeft is -1 and nothing is written.
            if (noFileLength)
            {
                // 基準日が今日より後、または基準日から MAXINTERVAL 日以上経過している場合は期限切れとして扱う
                if (nowDate < authenticationDate || nowDate >= authenticationDate + new TimeSpan(MAXINTERVAL, 0, 0, 0))
                {
                    daysLeft = -1;
                    return true;
                }
            }
            else
            {
                if (regKeyData != null)
                {
                    byte[] objLicense = regKeyData.GetValue("Data") as byte[];
                    try
                    {
                        // A missing Data value is skipped, which leaves the file as the only
                        // source. A value that fails to decrypt makes the method return false
                        // after the finally block closes the key.
                        if (objLicense != null)
                        {
                            int days;
                            DateTime cmpDate;
                            if (DecryptDaysLeft(objLicense, guid, out days, out cmpDate))
                            {
                                // 有効日数が少ないものを評価に使う
                                if (days <= daysLeft)
                                {
                                    daysLeft = days;
                                    compareDate = cmpDate;
                                }
                            }
                            else
                            {
                                // データの不正
                                return false;
                            }
                        }
                    }
                    finally
                    {
                        regKeyData.Flush();
                        regKeyData.Close();
                    }
                }
                if (bDataFile)
                {
                    // The whole file is read in one call. Its content must decrypt like the
                    // registry value, or the method returns false.
                    fs = File.OpenRead(licenseDataFile); // opening for read
                    byte[] byteArray = new byte[fs.Length];
                    fs.Read(byteArray, 0, byteArray.Length);
                    try
                    {
                        int days;
                        DateTime cmpDate;
                        if (DecryptDaysLeft(byteArray, guid, out days, out cmpDate))
                        {
                            // 有効日数が少ないものを評価に使う
                            if (days <= daysLeft)
                            {
                                daysLeft = days;
                                compareDate = cmpDate;
                            }
                        }
                        else
                        {
                            // データの不正
                            return false;
                        }
                    }
                    finally
                    {
                        fs.Flush();
                        fs.Close();
                    }

                }

                // 基準日が今日より後、または基準日から MAXINTERVAL 日以上経過している場合は期限切れとして扱う
                if (nowDate < compareDate || nowDate >= compareDate + new TimeSpan(MAXINTERVAL, 0, 0, 0))
                {
                    // Reached when the chosen copy's date lies after today, or 14 or more days
                    // before it. The trial then counts as expired, and neither copy is updated.
                    daysLeft = -1;
                    return true;
                }
                // 同日で複数回開いてもdaysLeft は減らない。今日初めて開いたらdaysLeftを更新して保存する。
                if (compareDate != nowDate)
                {
                    // Example: 7 days stored with yesterday's date become 6 today and are saved
                    // with today's date. A second run today reads 6 with today's date and leaves
                    // it unchanged.
                    --daysLeft;
                }

            }

            // A count of 0 is still saved. On a later day it drops to -1 and is not saved, so the
            // stored copies stay at 0. When both copies were missing, or the stored date is not
            // today, both are overwritten with the same encrypted bytes.
            if (daysLeft >= 0)
            {
                if (noFileLength || compareDate != nowDate)
                {
                    // 上書き保存実施
                    byte[] byteArray = EncryptDaysLeft(daysLeft, nowDate, guid);
                    // CreateSubKey opens the key or creates it when missing. The file goes into a
                    // folder that is created when needed.
                    using (regKeyData = Registry.CurrentUser.CreateSubKey(localMachineKey))
                    {
                        regKeyData.SetValue("Data", byteArray, RegistryValueKind.Binary);
                    }

                    if (!Directory.Exists(licenseLocalFolder))
                        Directory.CreateDirectory(licenseLocalFolder);

                    using (fs = File.Create(licenseDataFile))
                    {
                        fs.Write(byteArray, 0, byteArray.Length);
                        fs.Flush();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 残り日数の情報を暗号化します。
        /// </summary>
        /// <param name="daysLeft">残り日数。</param>
        /// <param name="lastUsed">最後に使った日時。</param>
        /// <param name="password">パスワード。</param>
        /// <returns>暗号化済みライセンス情報。</returns>
        private static byte[] EncryptDaysLeft(int daysLeft, DateTime lastUsed, string password)
        {
            // Writes a 4-byte count and an 8-byte tick count of the date, 12 bytes in all. They
            // are encrypted in a buffer twice that size, with 24 passed as the capacity. length
            // comes back as the encrypted size, and only that many bytes are returned. The product
            // GUID serves as the password. ToArray still works after Close on a MemoryStream.
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(daysLeft);
            writer.Write(lastUsed.Date.Ticks);
            writer.Flush();
            writer.Close();

            byte[] data;
            data = stream.ToArray();
            uint length = (uint)data.Length;

            byte[] buffer = new byte[data.Length * 2];
            Array.Copy(data, buffer, data.Length);

            sac.Encrypt(buffer, password, ref length, length * 2);

            byte[] result = new byte[length];
            Array.Copy(buffer, result, length);
            return result;
        }

        /// <summary>
        /// 暗号化された残り日数の情報を復号化します。
        /// </summary>
        /// <param name="encryptedData">暗号化された残り日数情報。</param>
        /// <param name="password">パスワード。</param>
        /// <param name="daysLeft">残り日数。</param>
        /// <param name="lastUsed">最後に使った日時。</param>
        /// <returns>残り日数の情報を取得できた場合は true、そうでなければ false。</returns>
        private static bool DecryptDaysLeft(byte[] encryptedData, string password, out int daysLeft, out DateTime lastUsed)
        {
            // The outputs default to -1 and DateTime.MinValue, so every failing path leaves them
            // set.
            daysLeft = -1;
            lastUsed = default(DateTime);

            try
            {
                uint length = (uint)encryptedData.Length;
                // The native return value is not checked here. If the decrypted data is too short,
                // ReadInt32 or ReadInt64 throws EndOfStreamException, which the catch turns into
                // false.
                sac.Decrypt(encryptedData, password, ref length);

                byte[] data = new byte[length];
                Array.Copy(encryptedData, data, length);

                int innerDaysLeft = -1;
                long innerLastUsedTicks = 0;

                MemoryStream stream = new MemoryStream(data);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    innerDaysLeft = reader.ReadInt32();
                    innerLastUsedTicks = reader.ReadInt64();
                }

                // Accepts counts from -1 upward and non-negative ticks, and keeps only the date
                // part of the timestamp.
                if (innerDaysLeft >= -1 && innerLastUsedTicks >= 0)
                {
                    daysLeft = innerDaysLeft;
                    lastUsed = new DateTime(innerLastUsedTicks).Date;
                    return true;
                }
                else
                {
                    // 値が不正。
                    return false;
                }
            }
            catch
            {
                // 復号化できない場合など。
                return false;
            }
        }

        /// <summary>
        /// 製品のアクティベーションツールを起動します。
        /// </summary>
        /// <param name="product">製品情報。</param>
        internal static void RunActivateTool(ProductInfo product)
        {
            // Does the same lookup as the panel's handler: it starts ToolPath from the product's
            // uninstall key when that value names an existing file, and swallows any registry or
            // start exception.
            string uninstallSubKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + product.Guid + "}";
            try
            {
                using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(uninstallSubKey))
                {
                    if (uninstallKey == null)
                        return;
                    var toolPath = uninstallKey.GetValue("ToolPath") as string;
                    if (!string.IsNullOrEmpty(toolPath) && File.Exists(toolPath))
                        Process.Start(toolPath);
                }
            }
            catch
            {
                /* nop */
            }
        }

        /// <summary>
        /// Wraps exports of the native sac.dll. The DLL must be loadable when a member is first
        /// called, or the call throws DllNotFoundException.
        /// </summary>
        private static class sac
        {
            /// <summary>
            /// Bit flags tested with &amp; against CheckLicense's result: the high bit marks an
            /// invalid license, and 0x8000 marks full function.
            /// </summary>
            internal enum ReturnCode : uint
            {
                LICENSE_INVALID = 0x80000000,
                LICENSE_FULLFUNCTION = 0x00008000,
                LICENSE_EXPIRED = 0x00004000
            }

            // Import unmanaged code
            [DllImport("sac.dll", EntryPoint = "CheckLicense", CharSet = CharSet.Ansi)]
            private static extern uint CheckLicense(
                short wVendorCode,
                short wPackageCode,
                [MarshalAs(UnmanagedType.LPStr)]
                string strProductKey,
                [MarshalAs(UnmanagedType.LPStr)]
                string strAuthenticationNumber,
                [MarshalAs(UnmanagedType.LPStr)]
                string strLicenseKey,
                ushort[] pwCookies);

            /// <summary>
            /// Takes the unsigned codes from ProductInfo and casts them to the signed 16-bit values
            /// the native import declares. Under default unchecked arithmetic the bits are
            /// unchanged; for example, 0xFFFF passes as -1.
            /// </summary>
            public static ReturnCode CheckLicense(
                ushort wVendorCode,
                ushort wPackageCode,
                string strProductKey,
                string strAuthenticationNumber,
                string strLicenseKey,
                ushort[] pwCookies)
            {
                return (ReturnCode)CheckLicense(
                    (short)wVendorCode,
                    (short)wPackageCode,
                    strProductKey,
                    strAuthenticationNumber,
                    strLicenseKey,
                    pwCookies);
            }

            /// <summary>
            /// Callers pass a 16-byte lpHash and compare all 16 bytes against a stored checksum.
            /// </summary>
            [DllImport("sac.dll", EntryPoint = "MD5Hash", CharSet = CharSet.Ansi)]
            public static extern bool MD5Hash(
                byte[] lpbyte,
                uint dwSize,
                byte[] lpHash);

            /// <summary>
            /// EncryptDaysLeft passes the plain length in pdwSize, reads the encrypted length back
            /// from it, and gives the buffer capacity in dwLen.
            /// </summary>
            [DllImport("sac.dll", EntryPoint = "Encrypt", CharSet = CharSet.Ansi)]
            public static extern uint Encrypt(
                byte[] lpbyte,
                string strKey,
                ref uint pdwSize,
                uint dwLen);

            /// <summary>
            /// Callers read pdwSize afterwards as the decrypted length. DecryptRegistryLicense
            /// treats a zero return as success.
            /// </summary>
            [DllImport("sac.dll", EntryPoint = "Decrypt", CharSet = CharSet.Ansi)]
            public static extern uint Decrypt(
                byte[] lpbyte,
                string strKey,
                ref uint pdwSize);
        }
    }
}

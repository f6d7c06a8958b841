/*
 * Keeps one UTC timestamp per key in two places: a Base64 value under a current-user registry key,
 * and a hidden per-user file where a reversed copy sits inside filler text. SaveUtcDateTime
 * encodes "volumeId[:payload];binaryTime", writes the registry value and then the file, and stamps
 * the file's creation time with the saved time. GetUtcDateTime accepts a time only if both copies
 * match, the volume id is this machine's, and the time is not earlier than the file's creation
 * time. GetCurrentUtcDateTime reads and then rewrites with now, and Marvin deletes a product's two
 * entries when passed a fixed date.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace C1.Util.Licensing
{
  internal static class DTStorage
  {
    /// <summary>
    /// Offset in the file text where the reversed value starts; the first three characters hold its
    /// length.
    /// </summary>
    private const int trigger = 201;

    [DllImport("Kernel32.dll", EntryPoint = "GetVolumeInformation", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool GetVolumeInformation(
        string RootPathName,
        StringBuilder VolumeNameBuffer,
        int VolumeNameSize,
        out uint VolumeSerialNumber,
        out uint MaximumComponentLength,
        out uint FileSystemFlags,
        StringBuilder FileSystemNameBuffer,
        int nFileSystemNameSize);

    /// <summary>
    /// Hex serial of the volume holding the system folder (serial 3054 gives "BEE"); falls back to
    /// the machine name if the call fails or throws.
    /// </summary>
    private static string getVolumeId()
    {
      uint volumeSerialNo, temp;
      string system = Environment.GetFolderPath(Environment.SpecialFolder.System);
      string root = Directory.GetDirectoryRoot(system);
      string volumeId = null;
      try
      {
        volumeId = GetVolumeInformation(root, null, 0, out volumeSerialNo, out temp, out temp, null, 0) ? volumeSerialNo.ToString("X") : Environment.MachineName;
      }
      catch
      {
        volumeId = Environment.MachineName;
      }
      return volumeId;
    }

    private const string KeyPath = @"Software\VelteNor\UsageData";
    private const string FilePath = @"\GrapeCity\Entropy";

    private static string userFilePath(string key)
    {
      return userFilePath(key, false);
    }

    /// <summary>
    /// The path is built under the local application data folder and returned even when the
    /// directory is missing; the directory is only created, hidden and excluded from indexing, when
    /// create is true, and any exception yields null.
    /// </summary>
    private static string userFilePath(string key, bool create)
    {
      string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      path += FilePath;
      try
      {
        DirectoryInfo info = new DirectoryInfo(path);
        if (!info.Exists)
        {
          if (create)
          {
            info.Create();
            info.Attributes = FileAttributes.Hidden | FileAttributes.Directory | FileAttributes.NotContentIndexed;
          }
        }
        path = path + @"\" + key;
      }
      catch
      {
        path = null;
      }
      return path;
    }

    /// <summary>
    /// Base64 of the UTF-8 bytes with '=' padding removed, so "ab" becomes "YWI=" and then "YWI".
    /// </summary>
    private static string keyString(string key)
    {
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(key)).TrimEnd(new char[] { '=' });
    }
    /// <summary>
    /// The key argument is not used; the value is encoded exactly as keyString encodes keys.
    /// </summary>
    private static string valueString(string key, string value)
    {
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(value)).TrimEnd(new char[] { '=' });
    }
    private static string valueStringParse(string key, string value)
    {
      // (length + 3) & ~3 rounds up to a multiple of four, so "YWI" gets padded back to "YWI="
      // before decoding to "ab"; malformed text throws FormatException.
      value = value.PadRight((value.Length + 3) & ~3, '=');
      var result = Encoding.UTF8.GetString(Convert.FromBase64String(value));
      return result;
    }

    /// <summary>
    /// Builds filler from the text of successive multiples of pi, each cut at an offset taken from
    /// the current second, until it is at least minlen long. The result is then Base64 encoded, so
    /// it only gets longer.
    /// </summary>
    private static string junk(int minlen)
    {
      double MATH = Math.PI;
      StringBuilder builder = new StringBuilder();
      int age = DateTime.UtcNow.Second;
      while (builder.Length < minlen)
      {
        string temp = MATH.ToString();
        int dof = age % 15;
        // Clamps the offset so Substring stays inside the number's text.
        if (dof > (temp.Length - 3))
          dof = temp.Length - 3;
        builder.Append(MATH.ToString().Substring(dof));
        MATH += Math.PI;
        age++;
      }
      return keyString(builder.ToString());
    }

    /// <summary>
    /// Reverses the string ("abc" becomes "cba"). Reversing twice restores the input, so reading
    /// uses this same call.
    /// </summary>
    private static string swab(string value)
    {
      char[] buffer = value.ToCharArray();
      for (int i = 0; i < value.Length / 2; i++)
      {
        char swapTemp = buffer[i];
        buffer[i] = buffer[buffer.Length - 1 - i];
        buffer[buffer.Length - 1 - i] = swapTemp;
      }
      return new string(buffer);
    }
    private static string makeFileContent(string content)
    {
      // For a 40-character value this gives "040" plus at least 741 filler characters, so cutting
      // at 201 is always in range.
      string junk5 = content.Length.ToString("000") + junk(content.Length + trigger + 500);
      content = junk5.Substring(0, trigger) + swab(content) + junk5.Substring(trigger);
      return content;
    }

    private static string parseFileContent(string content)
    {
      int len = 0;
      if (content.Length < 3)
        return null;
      // Extracts the value only when the prefix parses and the text reaches past it; otherwise the
      // content is returned unchanged.
      if (int.TryParse(content.Substring(0, 3), out len) && content.Length > len + trigger)
      {
        content = content.Substring(trigger, len);
        content = swab(content);
      }
      return content;
    }

    internal static void Marvin(DateTime marvin, object interest)
    {
      C1ProductInfoAttribute info = null;
      // A Type or null picks the primary product attribute; a string is split on ';' and its first
      // two parts are passed to the attribute constructor.
      if (interest is Type || interest == null)
        info = C1ProductInfoAttribute.GetPrimary(interest as Type);
      else if (interest is string)
      {
        string[] parts = (interest as string).Split(new char[] { ';' });
        info = new C1ProductInfoAttribute(parts[0], parts[1]);
      }
      // Acts only when the date part of marvin equals the date built from the fixed binary
      // constant.
      if (info != null && marvin.Date == DateTime.FromBinary(616881312000000000L))
      {
        // Same two key forms used for this product's stored entries, encoded as keyString encodes
        // them on save.
        string[] keys = new string[] { keyString(info.ProductGUID), keyString("today" + info.ProductGUID) };
        try
        {
          using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(KeyPath, true))
          {
            if (subKey != null)
              foreach (string key in keys)
              {
                // Each deletion is in its own try, so one missing value does not stop the rest.
                try
                {
                  subKey.DeleteValue(key);
                }
                catch { }
              }
          }
        }
        catch
        {
        }
        foreach (string key in keys)
        {
          try
          {
            string filename = userFilePath(key);
            if (File.Exists(filename))
              File.Delete(filename);
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// Opens with FileShare.None and retries up to five times, sleeping 100 ms, while the
    /// IOException message mentions another process. Any other IOException is rethrown at once.
    /// </summary>
    private static void WriteAllText(string filename, string text)
    {
      int i = 5;
      do
      {
        try
        {
          FileMode filemode = FileMode.OpenOrCreate;
          if (File.Exists(filename))
          {
            // OpenOrCreate (4) OR Truncate (5) gives 5, which is Truncate, so an existing file is
            // emptied when opened.
            filemode |= FileMode.Truncate;
          }
          FileStream file = File.Open(filename, filemode, FileAccess.ReadWrite, FileShare.None);
          if (file != null)
          {
            i = 0;
            byte[] data = Encoding.UTF8.GetBytes(text);
            file.Write(data, 0, data.Length);
            file.Close();
          }
        }
        catch (IOException e)
        {
          i = e.Message.Contains("another process") ? i - 1 : 0;
          if (i > 0) System.Threading.Thread.Sleep(100);
          else throw e;
        }
      } while (i > 0);
    }

    /// <summary>
    /// Uses the same lock-retry rule as WriteAllText.
    /// </summary>
    private static string ReadAllText(string filename)
    {
      string result = null;
      int i = 5;
      do
      {
        try
        {
          result = File.ReadAllText(filename);
          if (result != null && result.Length > 0)
          {
            i = 0;
          }
        }
        catch (IOException e)
        {
          i = e.Message.Contains("another process") ? i - 1 : 0;
          if (i > 0) System.Threading.Thread.Sleep(100);
          else throw e;
        }
      } while (i > 0);
      return result;
    }
    internal static bool SaveUtcDateTime(string key, DateTime timeData)
    {
      // Saves without a payload.
      return SaveUtcDateTime(key, timeData, null);
    }
    internal static bool SaveUtcDateTime(string key, DateTime timeData, string payload)
    {
      // Sets the file creation time only when the file is new.
      return SaveUtcDateTime(key, timeData, payload, false);
    }
    internal static bool SaveUtcDateTime(string key, DateTime timeData, string payload, bool forceCreationTime)
    {
      bool isOk = false;
      string ConvertedKey = keyString(key);

      // With no payload this is "id;time"; with payload "p" it is "id:p;time".
      string timeString = valueString(ConvertedKey, getVolumeId() + ((payload == null) ? ";" : (":" + payload + ";")) + timeData.ToBinary().ToString());
      try
      {
        using (RegistryKey subKey = Registry.CurrentUser.CreateSubKey(KeyPath))
        {
          if (subKey != null)
          {
            // The registry is written before the file, so a later failure can leave only the
            // registry copy updated.
            subKey.SetValue(ConvertedKey, timeString);
            string keyFilePath = userFilePath(ConvertedKey, true);
            bool needCreationTime = !File.Exists(keyFilePath) || forceCreationTime;
            WriteAllText(keyFilePath, makeFileContent(timeString));
            if (needCreationTime)
            {
              // The read path rejects a stored time earlier than this creation time.
              File.SetCreationTimeUtc(keyFilePath, timeData);
            }
            isOk = true;
          }
        }
      }
      catch
      {
        isOk = false;
      }
      return isOk;
    }

    internal static bool GetUtcDateTime(string key, out DateTime timeData)
    {
      string payload = null;
      return GetUtcDateTime(key, out timeData, out payload);
    }
    /// <summary>
    /// The result is true when either copy exists or an exception occurs, so it does not mean
    /// timeData is valid. timeData stays MinValue unless every check passes.
    /// </summary>
    internal static bool GetUtcDateTime(string key, out DateTime timeData, out string payload)
    {
      bool noMem = true;
      DateTime keySave = DateTime.MaxValue;
      timeData = DateTime.MinValue;
      payload = null;
      string ConvertedKey = keyString(key);
      string timeString = null;
      try
      {
        string keyRegistry = null;
        string keyFile = null;
        using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(KeyPath))
        {
          if (subKey != null)
          {
            keyRegistry = subKey.GetValue(ConvertedKey) as string;
          }
        }
        {
          string keyFilePath = userFilePath(ConvertedKey);
          {
            FileInfo info = new FileInfo(keyFilePath);
            // A file whose creation time is later than its last write is ignored.
            if (info.Exists && info.CreationTimeUtc <= info.LastWriteTimeUtc)
            {
              keyFile = parseFileContent(ReadAllText(keyFilePath));
              keySave = info.CreationTimeUtc;
            }
            noMem = keyRegistry != null || keyFile != null;
            // Both copies must match exactly; if both are null the value stays null and nothing is
            // parsed.
            if (keyRegistry == keyFile)
            {
              timeString = keyRegistry;
            }
            if (timeString != null && timeString.Length > 0)
            {
              timeString = valueStringParse(ConvertedKey, timeString);
              var currentId = getVolumeId();
              // The decoded text must be longer than the current id plus one separator.
              if (timeString != null && timeString.Length > (currentId.Length + 1))
              {
                var parts = timeString.Split(new char[] { ';' });
                timeString = null;
                // Needs exactly one ';'. A payload containing ';' gives three parts and the value
                // is rejected.
                if (parts.Length == 2)
                {
                  var id = parts[0].Split(new char[] { ':' });
                  if (id.Length == 2) { payload = id[1]; parts[0] = id[0]; }
                  // The value is kept only if the stored id equals this machine's id.
                  if (parts[0] == currentId) timeString = parts[1];
                }
              }
              if (timeString != null && timeString.Length > 0)
              {
                long timeLong = long.MinValue;
                if (long.TryParse(timeString, out timeLong))
                {
                  DateTime tempTime = DateTime.FromBinary(timeLong);
                  // keySave is the file's creation time here, because a match requires the file
                  // copy to have been read.
                  if (tempTime >= keySave)
                    timeData = tempTime;
                }
              }
            }
          }
        }
      }
      catch
      {
        timeData = DateTime.MinValue;
        noMem = true;
      }
      return noMem;
    }
    internal static DateTime GetCurrentUtcDateTime(string key, DateTime defaultTime)
    {
      DateTime oldTime;
      DateTime now = DateTime.UtcNow;

      // case 1: time found in registry and/or user configuration file
      if (GetUtcDateTime(key, out oldTime) && oldTime <= now && oldTime > DateTime.MinValue)
      {
        SaveUtcDateTime(key, now);
        return now;
      }

      // case 2: no registry setting
      oldTime = defaultTime;
      bool noRegistrySetting = true;
      bool noConfigSetting = true;
      string ConvertedKey = keyString(key);
      try
      {
        using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(KeyPath))
        {
          // Reached when the stored value is missing, invalid or in the future; defaultTime is
          // returned unless neither store holds the key.
          noRegistrySetting = true;
          if (subKey != null)
          {
            string timeString = subKey.GetValue(ConvertedKey) as string;
            noRegistrySetting = timeString == null || timeString.Length == 0;
          }
        }
        {
          string keyFile = userFilePath(ConvertedKey);
          noConfigSetting = !File.Exists(keyFile);
        }
      }
      catch
      {
        // On error both stores are treated as present, so nothing is written and defaultTime is
        // returned.
        noRegistrySetting = false;
        noConfigSetting = false;
      }

      // Write key to registry to prevent cheating by changing system date
      if (noRegistrySetting && noConfigSetting)
      {
        oldTime = now;
        SaveUtcDateTime(key, oldTime);
      }

      return oldTime;
    }
  }
}

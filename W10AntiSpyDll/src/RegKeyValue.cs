using System;
using Microsoft.Win32;

namespace W10AntiSpyDll
{
  /// <summary>
  /// One registry value (or, with no value name, one subkey) that a feature sets and undoes.
  /// </summary>
  public class RegKeyValue
  {
    public string regPath;
    public string regKey;
    public object desiredRegValue;
    public object originalRegValue;
    public bool winUpdateCompatible;

    /// <summary>
    /// Value deleted on undo instead of writing originalRegValue back.
    /// </summary>
    public string keysToDelete;
    /// <summary>
    /// Subkey under regPath that holds the value; for an entry with no value name, the subkey
    /// created on undo.
    /// </summary>
    public string folderToCreate;
    /// <summary>
    /// Subkey under regPath deleted by an entry with no value name.
    /// </summary>
    public string folderToDelete;
    public bool restartRequired;

    public RegKeyValue(string regPath, string regKey, object desiredRegValue = null, object originalRegValue = null, bool winUpdateCompatible = false)
    {
      this.regPath = regPath;
      this.regKey = regKey;
      this.desiredRegValue = desiredRegValue;
      this.originalRegValue = originalRegValue;
      this.winUpdateCompatible = winUpdateCompatible;
    }

    /// <summary>
    /// Opens regPath, its hive named long or short; null when the key does not exist.
    /// </summary>
    public RegistryKey openRegPath(bool writable)
    {
      string path = regPath.TrimEnd('\\');
      int split = path.IndexOf('\\');
      string hive = split < 0 ? path : path.Substring(0, split);
      RegistryKey root;
      switch (hive.ToUpperInvariant())
      {
        case "HKEY_LOCAL_MACHINE":
        case "HKLM":
          root = Registry.LocalMachine;
          break;
        case "HKEY_CURRENT_USER":
        case "HKCU":
          root = Registry.CurrentUser;
          break;
        case "HKEY_CLASSES_ROOT":
          root = Registry.ClassesRoot;
          break;
        case "HKEY_USERS":
          root = Registry.Users;
          break;
        default:
          throw new ArgumentException("Unknown registry hive: " + hive);
      }
      return split < 0 ? root : root.OpenSubKey(path.Substring(split + 1), writable);
    }
  }
}

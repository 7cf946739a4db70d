using System;
using System.Collections.Generic;
using System.Security;
using Microsoft.Win32;

namespace W10AntiSpyDll
{
  /// <summary>
  /// One switch of the list: a feature with the registry entries that apply it, or a store app
  /// (name) that applying removes.
  /// </summary>
  public class ActionObject
  {
    /// <summary>
    /// The list shows its headers in this order.
    /// </summary>
    public enum Category
    {
      DataProtection,
      Explorer,
      System,
      Tweak,
      Others
    }

    public W10AntiSpy.Feature feature;
    public List<RegKeyValue> regKeyValues;
    public Category category;
    public bool mandatory;
    /// <summary>
    /// The package name of a store app; null for registry features.
    /// </summary>
    public string name;
    public bool defaultVal;
    /// <summary>
    /// Build bounds, both inclusive; 0 is no bound.
    /// </summary>
    public int minwindowsVersion;
    public int maxwindowsVersion;

    public ActionObject(W10AntiSpy.Feature feature, List<RegKeyValue> regKeyValues, Category category, bool mandatory = false, int minVersion = 0, int maxVersion = 0)
    {
      this.feature = feature;
      this.regKeyValues = regKeyValues;
      this.category = category;
      this.mandatory = mandatory;
      this.minwindowsVersion = minVersion;
      this.maxwindowsVersion = maxVersion;
    }

    public ActionObject(W10AntiSpy.Feature feature, Category category, bool mandatory, string txt)
      : this(feature, new List<RegKeyValue>(), category, mandatory)
    {
      this.name = txt;
    }

    /// <summary>
    /// OK when every entry is applied, OFF when none is, CRIPPLIED when some are. A store app is
    /// OFF while it is installed and OK once it is removed.
    /// </summary>
    public W10PState isSet()
    {
      if (!versionMatches())
        return new W10PState(W10PState.Status.WINDOWS_VERSIONS_NOT_MATCHING);
      if (name != null)
        return new W10PState(Pshell.packages.ContainsKey(name) ? W10PState.Status.OFF : W10PState.Status.OK);
      try
      {
        int applied = 0;
        foreach (RegKeyValue rkv in regKeyValues)
        {
          using (RegistryKey key = rkv.openRegPath(false))
          {
            if (key == null)
              return new W10PState(W10PState.Status.NOT_FOUND);
            if (rkv.regKey == null)
            {
              using (RegistryKey folder = key.OpenSubKey(rkv.folderToDelete))
              {
                if (folder == null)
                  applied++;
              }
            }
            else
            {
              using (RegistryKey folder = rkv.folderToCreate == null ? null : key.OpenSubKey(rkv.folderToCreate))
              {
                object value = (rkv.folderToCreate == null ? key : folder)?.GetValue(rkv.regKey);
                if (value != null && value.ToString() == rkv.desiredRegValue.ToString())
                  applied++;
              }
            }
          }
        }
        if (applied == regKeyValues.Count)
          return new W10PState(W10PState.Status.OK);
        return new W10PState(applied == 0 ? W10PState.Status.OFF : W10PState.Status.CRIPPLIED);
      }
      catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
      {
        return new W10PState(W10PState.Status.USER_LEVEL_ERROR);
      }
    }

    /// <summary>
    /// Applies every entry, or removes the store app; returns the state read back.
    /// </summary>
    public W10PState setOn()
    {
      if (name != null && versionMatches())
        Pshell.removePackage(name);
      return write(true);
    }

    /// <summary>
    /// Undoes every entry; a removed store app cannot be brought back. Returns the state read
    /// back.
    /// </summary>
    public W10PState setOff()
    {
      return write(false);
    }

    private W10PState write(bool on)
    {
      if (!versionMatches())
        return new W10PState(W10PState.Status.WINDOWS_VERSIONS_NOT_MATCHING);
      try
      {
        foreach (RegKeyValue rkv in regKeyValues)
        {
          using (RegistryKey key = rkv.openRegPath(true))
          {
            if (key == null)
              return new W10PState(W10PState.Status.NOT_FOUND);
            if (rkv.regKey == null)
            {
              if (on)
                key.DeleteSubKeyTree(rkv.folderToDelete, false);
              else
                key.CreateSubKey(rkv.folderToCreate).Close();
              continue;
            }
            using (RegistryKey folder = rkv.folderToCreate == null ? null : key.CreateSubKey(rkv.folderToCreate))
            {
              RegistryKey target = folder ?? key;
              if (!on && rkv.keysToDelete != null)
                target.DeleteValue(rkv.keysToDelete, false);
              else
              {
                object value = on ? rkv.desiredRegValue : rkv.originalRegValue;
                target.SetValue(rkv.regKey, value, value is int ? RegistryValueKind.DWord : RegistryValueKind.String);
              }
            }
          }
        }
      }
      catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
      {
        return new W10PState(W10PState.Status.USER_LEVEL_ERROR);
      }
      return isSet();
    }

    /// <summary>
    /// The running build lies within the bounds, both inclusive; 0 is no bound.
    /// </summary>
    private bool versionMatches()
    {
      int build = JCS.OSVersionInfo.BuildVersion;
      return (minwindowsVersion == 0 || build >= minwindowsVersion) && (maxwindowsVersion == 0 || build <= maxwindowsVersion);
    }
  }
}

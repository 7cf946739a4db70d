// Stand-in for the JCS.OSVersionInfo library: only the Windows build number that W10AntiSpyDll
// and the program read, taken from the registry as Windows keeps it.
using Microsoft.Win32;

namespace JCS
{
  public static class OSVersionInfo
  {
    /// <summary>
    /// CurrentBuildNumber under HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion; 0 when it is
    /// missing.
    /// </summary>
    public static int BuildVersion
    {
      get
      {
        object build = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", null);
        return build == null ? 0 : int.Parse(build.ToString());
      }
    }
  }
}

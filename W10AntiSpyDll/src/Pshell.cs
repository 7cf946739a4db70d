using System.Collections.Generic;
using System.Diagnostics;

namespace W10AntiSpyDll
{
  /// <summary>
  /// Lists and removes the installed store apps through PowerShell's Appx commands.
  /// </summary>
  public static class Pshell
  {
    /// <summary>
    /// Package name to its full name, as Get-AppxPackage last listed them.
    /// </summary>
    public static Dictionary<string, string> packages;

    public static void initClass()
    {
      packages = new Dictionary<string, string>();
    }

    /// <summary>
    /// Fills packages from the Name and PackageFullName lines that Get-AppxPackage prints.
    /// </summary>
    public static void getInstalledPackages()
    {
      var installed = new Dictionary<string, string>();
      string packageName = null;
      foreach (string line in run("Get-AppxPackage | Format-List Name, PackageFullName").Split('\n'))
      {
        int colon = line.IndexOf(':');
        if (colon < 0)
          continue;
        string field = line.Substring(0, colon).Trim();
        string value = line.Substring(colon + 1).Trim();
        if (field == "Name")
          packageName = value;
        else if (field == "PackageFullName" && packageName != null)
          installed[packageName] = value;
      }
      packages = installed;
    }

    /// <summary>
    /// Removes the package with Remove-AppxPackage, then lists the installed ones again.
    /// </summary>
    public static void removePackage(string packageName)
    {
      string fullName;
      if (packages.TryGetValue(packageName, out fullName))
        run("Remove-AppxPackage " + fullName);
      getInstalledPackages();
    }

    private static string run(string command)
    {
      using (var process = new Process
      {
        StartInfo =
        {
          FileName = "powershell",
          Arguments = "-NoProfile -NonInteractive -Command \"" + command + "\"",
          CreateNoWindow = true,
          RedirectStandardOutput = true,
          UseShellExecute = false
        }
      })
      {
        process.Start();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
      }
    }
  }
}

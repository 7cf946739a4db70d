using System;
using System.Linq;
using System.Threading;
using W10AntiSpyDll;

namespace W10AntiSpyExample
{
  /// <summary>
  /// Lists the features and store apps that the running build shows, with their states; given a
  /// name and on or off, applies or undoes that feature, or removes that store app.
  ///   W10AntiSpyExample.exe [NAME on|off]
  /// </summary>
  public static class Program
  {
    public static int Main(string[] args)
    {
      if (args.Length != 0 && (args.Length != 2 || (args[1] != "on" && args[1] != "off")))
      {
        Console.Error.WriteLine("usage: W10AntiSpyExample.exe [NAME on|off]");
        return 2;
      }
      var listed = new ManualResetEventSlim();
      var antiSpy = new W10AntiSpy();
      antiSpy.initdone += (sender, e) => listed.Set();
      listed.Wait();

      // The window's rule: 0 is no bound, both bounds inclusive.
      int build = JCS.OSVersionInfo.BuildVersion;
      var entries = antiSpy.actionObjects.Where(ao =>
        (ao.minwindowsVersion == 0 || build >= ao.minwindowsVersion) &&
        (ao.maxwindowsVersion == 0 || build <= ao.maxwindowsVersion)).ToList();
      if (args.Length == 2)
      {
        entries = entries.Where(ao => (ao.name ?? ao.feature.ToString()) == args[0]).ToList();
        if (entries.Count == 0)
        {
          Console.Error.WriteLine(args[0] + " is not listed for build " + build);
          return 1;
        }
      }
      foreach (ActionObject ao in entries)
      {
        W10PState state = args.Length == 0 ? ao.isSet() : args[1] == "on" ? ao.setOn() : ao.setOff();
        Console.WriteLine("{0,-14} {1,-36} {2}", ao.category, ao.name ?? ao.feature.ToString(), state.status);
      }
      return 0;
    }
  }
}

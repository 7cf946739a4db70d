using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using W10AntiSpyDll;
using Xunit;

namespace Windows10Privacy.Tests
{
    /// <summary>
    /// The Windows machine the tests run on: Mono's registry in the output folder (see
    /// tests.runsettings), emptied once, and the powershell stand-in on PATH with its package list.
    /// </summary>
    public static class TestMachine
    {
        public static readonly string PackageList = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages.txt");

        static TestMachine()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string folder in new[] { Path.Combine(baseDirectory, "registry"), Path.Combine(baseDirectory, "home") })
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
            File.WriteAllText(PackageList, "");
            Environment.SetEnvironmentVariable("APPX_PACKAGE_LIST", PackageList);
            string stubs = Path.GetFullPath(Path.Combine(baseDirectory, "..", "..", "..", "..", "..", "stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>
        /// Sets the Windows build that the library reads.
        /// </summary>
        public static void Build(int build)
        {
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", build.ToString());
        }

        /// <summary>
        /// A new W10AntiSpy, as the program makes it, once its store apps are listed.
        /// </summary>
        public static W10AntiSpy AntiSpy()
        {
            var listed = new ManualResetEventSlim();
            var antiSpy = new W10AntiSpy();
            antiSpy.initdone += (sender, e) => listed.Set();
            Assert.True(listed.Wait(TimeSpan.FromSeconds(30)), "initdone was not raised");
            return antiSpy;
        }

        /// <summary>
        /// Creates a key, named with its long hive name, with nothing in it.
        /// </summary>
        public static void EmptyKey(string path)
        {
            DeleteKey(path);
            Hive(path).CreateSubKey(SubPath(path)).Close();
        }

        public static void DeleteKey(string path)
        {
            Hive(path).DeleteSubKeyTree(SubPath(path), false);
        }

        public static bool KeyExists(string path)
        {
            using (RegistryKey key = Hive(path).OpenSubKey(SubPath(path)))
            {
                return key != null;
            }
        }

        public static RegistryValueKind Kind(string path, string name)
        {
            using (RegistryKey key = Hive(path).OpenSubKey(SubPath(path)))
            {
                return key.GetValueKind(name);
            }
        }

        private static RegistryKey Hive(string path)
        {
            return path.StartsWith(@"HKEY_CURRENT_USER\") ? Registry.CurrentUser : Registry.LocalMachine;
        }

        private static string SubPath(string path)
        {
            return path.Substring(path.IndexOf('\\') + 1);
        }
    }
}

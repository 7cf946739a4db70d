using System.Diagnostics;

namespace Windows10Privacy.Helper
{
    /// <summary>
    /// The scheduled task that starts the program with /check.
    /// </summary>
    public static class TaskHelper
    {
        public const string TaskName = "Windows10PrivacyFix";

        public static void unregisterTask()
        {
            var startInfo = new ProcessStartInfo("schtasks", "/Delete /TN \"" + TaskName + "\" /F")
            {
                CreateNoWindow = true,
                UseShellExecute = false
            };
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
            }
        }
    }
}

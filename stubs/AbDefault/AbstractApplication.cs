// Stand-in for the maker's application framework (assembly AbDefault, namespaces AbDefault and
// AbCommons.*): only the members the program calls. It starts a WPF application with its app
// information, log, JSON settings and language, evaluates the command line and shows the main
// window.
using AbCommons.Helper;
using AbCommons.Interfaces;
using AbCommons.Models;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace AbDefault
{
    public abstract class AbstractApplication : Application
    {
        public static ISettings Settings { get; private set; }
        public static AppInformation AppInformation { get; private set; }
        public static Log Log { get; private set; }
        public static LanguageManager Language { get; private set; }

        protected AbstractApplication()
        {
            // Message windows that are only hidden do not keep the program open.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            Exit += OnExit;
        }

        /// <summary>
        /// App information, log, settings, the saved language (English when none), the app's own
        /// initialization, then the command line; the main window only when that gives true.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            AppInformation = CreateAppInformation();
            string settingsPath = ApplicationPathHelper.GetApplicationJsonSettingsPath(AppInformation);
            Log = new Log(Path.Combine(Path.GetDirectoryName(settingsPath), "log.txt"));
            Settings = InitializeSettings(AppInformation);
            Language = new LanguageManager(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages"));
            Language.SetLanguage(Settings.Language ?? "English");
            AppInitialization();
            if (EvaluateCommandLineParameters())
            {
                MainWindow = CreateMainWindow();
                MainWindow.Show();
            }
        }

        protected abstract AppInformation CreateAppInformation();

        protected abstract Window CreateMainWindow();

        protected abstract ISettings InitializeSettings(AppInformation appInformation);

        protected abstract void AppInitialization();

        protected abstract void OnUninstallMode();

        /// <summary>
        /// /uninstall runs OnUninstallMode and ends the program; false when no window is to be
        /// shown.
        /// </summary>
        protected virtual bool EvaluateCommandLineParameters()
        {
            if (Environment.GetCommandLineArgs().Contains("/uninstall"))
            {
                OnUninstallMode();
                Shutdown();
                return false;
            }
            return true;
        }

        protected virtual void OnExit(object sender, ExitEventArgs e)
        {
        }
    }
}

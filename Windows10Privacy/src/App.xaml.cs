/*
 * Boots the WPF application on the shared application base: it builds app information with fixed
 * flags, loads JSON settings and creates the main window. When started with "/check" while the
 * background watcher is on and at least one feature is activated, it runs without a window: each
 * action object whose feature is activated and reports OFF is switched on again, then the app
 * shuts down. Uninstall mode turns the watcher off, saves, and unregisters the task. On exit it
 * blocks until the shared thread pool's threads finish.
 */
using AbCommons.Helper;
using AbCommons.Models;
using System;
using System.IO;
using System.Linq;
using W10AntiSpyDll;
using Windows10Privacy.Helper;
using Windows10Privacy.Models;
using System.Windows;
using AbCommons.Factories;
using AbCommons.Interfaces;
using AbDefault;
using System.Windows.Threading;

namespace Windows10Privacy
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : AbstractApplication
    {
        /// <summary>
        /// Shared by the whole app; OnExit waits on it, and threads added after that wait has begun
        /// are refused and not started.
        /// </summary>
        public static CThreadPool tp = new CThreadPool();

        /// <summary>
        /// Typed view of the base settings; it is null if the base object is not this Settings
        /// type.
        /// </summary>
        public new static Settings Settings => AbstractApplication.Settings as Settings;

        protected override AppInformation CreateAppInformation()
        {
            return EvaluateCompilerFeatureFlags(AppInformationFactory.Create(Windows10Privacy.Properties.Settings.Default.Properties));
        }

        protected override Window CreateMainWindow()
        {
            return new MainWindow();
        }

        protected override ISettings InitializeSettings(AppInformation appInformation)
        {
            string settingsPath = ApplicationPathHelper.GetApplicationJsonSettingsPath(appInformation);
            // Default used when no file exists, when Load returns null, or when loading throws
            // (the error is logged and the default kept).
            Settings settings = new Settings(settingsPath);
            try
            {
                if (File.Exists(settingsPath))
                {
                    settings = BaseSettings.Load<Settings>(settingsPath) ?? settings;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }

            return settings;
        }

        protected override bool EvaluateCommandLineParameters()
        {
            bool result = base.EvaluateCommandLineParameters();
            if (result)
            {
                // "/check" counts only while BackgroundWatcher is true; a null activatedFeatures
                // makes the comparison false, so normal startup continues.
                if (Environment.GetCommandLineArgs().Any(arg => arg == "/check" && Settings.BackgroundWatcher) && Settings.activatedFeatures?.Count > 0)
                {
                    foreach (ActionObject ao in new W10AntiSpy().actionObjects)
                    {
                        if (Settings.activatedFeatures.Contains(ao.feature))
                        {
                            try
                            {
                                // Every activated feature that reads OFF is set on again. A status
                                // other than ON or OFF is left as it is.
                                if (ao.isSet().status != W10PState.Status.ON)
                                {
                                    if (ao.isSet().status == W10PState.Status.OFF)
                                    {
                                        try
                                        {
                                            ao.setOn();
                                        }
                                        catch (Exception)
                                        {
                                            //we ignore
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                //Anything gone wrong => ignore 
                            }
                        }
                    }
                    // Shutdown plus a false result keeps the base from continuing its normal
                    // startup after the check run.
                    Current.Shutdown();
                    return false;
                }
            }

            return result;
        }

        protected override void OnUninstallMode()
        {
            // Saved before unregistering, so the disabled watcher is persisted even if
            // unregistering throws, which is silently ignored.
            Settings.BackgroundWatcher = false;
            Settings.Save();
            try
            {
                TaskHelper.unregisterTask();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnExit(object sender, ExitEventArgs e)
        {
            try
            {
                // Marks the pool disposed and joins live threads until none remain; errors are
                // logged if a log exists.
                tp.waitForAllThreadsDone();
            }
            catch (Exception exception)
            {
                Log?.Error(exception);
            }
            base.OnExit(sender, e);
        }

        private static AppInformation EvaluateCompilerFeatureFlags(AppInformation appInformation)
        {
            // Set unconditionally, overriding whatever the factory read from the stored
            // properties.
            appInformation.Purpose = Purpose.PRODUCTION;
            appInformation.Features.LiteRegistration = false;
            appInformation.Features.Advertisements = false;
            appInformation.Features.TipScreen = false;
            appInformation.Features.Expires = false;
            return appInformation;
        }

        protected override void AppInitialization()
        {
        }
    }
}

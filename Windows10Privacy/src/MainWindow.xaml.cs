/*
 * Lists each privacy action object from a W10AntiSpy instance as a switch, grouped by category,
 * and shows what share of the recommended features is currently set. On load it creates
 * W10AntiSpy, wires the title-bar buttons and child-screen events, then fills the list on a worker
 * thread that marshals every UI change through the dispatcher. reloadFeatureList shares one lock,
 * so a normal reload is dropped while another runs and a forced one waits for it. Each overlay
 * (settings, one-click, message box, donation) disables the window and starts a background thread
 * that polls the overlay's visibility and re-enables the window once it is hidden. On close, the
 * features that are set are saved before the window closes or the donation screen opens.
 */
using AbDefault;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows10Privacy.Controls;
using Windows10Privacy.Helper;
using Windows10Privacy.Views;
using W10AntiSpyDll;

namespace Windows10Privacy
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays null until UserControl_Loaded creates it, and the other methods read it without a
        /// null check.
        /// </summary>
        private W10AntiSpy w10as;
        /// <summary>
        /// Serialises reloadFeatureList threads: a normal request uses TryEnter and does nothing if
        /// another reload holds the lock, while a forced request blocks until the lock is free.
        /// </summary>
        private readonly object reloadLock = new object();
        /// <summary>
        /// Set in the constructor to the most recently created window; the showRestartAppDialog
        /// handler shows its message box through it.
        /// </summary>
        public static MainWindow thisInstance;

        public MainWindow()
        {
            InitializeComponent();
            thisInstance = this;
        }

        /// <summary>
        /// Rebuilds activatedFeatures from the live state of every action object and saves the
        /// settings. It then either hands off to the donation screen, which closes the window once
        /// it is hidden, or closes at once.
        /// </summary>
        private void closeForm()
        {
            //safe settings
            if(App.Settings.activatedFeatures == null)
            {
                App.Settings.activatedFeatures = new HashSet<W10AntiSpy.Feature>();
            }
            // Cleared before refilling, so features switched off since the last save drop out of
            // the saved set.
            App.Settings.activatedFeatures.Clear();
            foreach (ActionObject ao in w10as.actionObjects)
            {
                // Each feature is read in its own try, so one failing check is only logged and the
                // rest are still saved.
                try
                {
                    W10PState.Status status = ao.isSet().status;
                    // OK and CRIPPLIED both count as activated, the same statuses the list uses to
                    // check a switch.
                    if ((status == W10PState.Status.OK) || (status == W10PState.Status.CRIPPLIED))
                    {
                        App.Settings.activatedFeatures.Add(ao.feature);
                    }
                }
                catch (Exception ex) { AbstractApplication.Log.Info("Couldnt read feature while trying to save list of features to settings", ex); }
            }
            App.Settings.Save();
            if (AbstractApplication.AppInformation.Features.TipScreen)
            {
                showDonate(exit: true); //We do not exit the app in this method - we tell the method to shutdown after donate-screen is closed.;
                return;
            }
            // Reached only when the tip screen feature is off.
            base.Close();
        }

        /// <summary>
        /// Any exception during setup shows a localized message, logs the error and shuts the
        /// application down.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                circleControl.innerCircle.Fill = Views.Settings.nonChipColor;
                scrollbar.Template = (ControlTemplate)this.FindResource("AppleStyleScrollBarStyle_chip");
                // Created before any handler that reads it is wired or any reload starts.
                w10as = new W10AntiSpy();

                this.UpdateLayout();
                this.Show();

                TitleBar.Closeb.Click += (object o, RoutedEventArgs args) =>
                {
                    closeForm();
                };
                TitleBar.Minimizeb.Click += (object o, RoutedEventArgs args) =>
                {
                    this.WindowState = WindowState.Minimized;
                };
                TitleBar.Settingsb.Click += (object o, RoutedEventArgs args) =>
                {
                    // The settings panel follows the overlay pattern: disable the window, show the
                    // panel, then a background thread polls its visibility every millisecond and
                    // re-enables the window on the UI thread once it is hidden.
                    disable();
                    settings.Visibility = Visibility.Visible;
                    Thread t = new Thread(() =>
                    {
                        // The worker thread must not touch the control directly, so the visibility
                        // is read on the UI thread through Dispatcher.Invoke.
                        while (settings.Dispatcher.Invoke(() => settings.Visibility) == Visibility.Visible)
                        {
                            Thread.Sleep(1);
                        }
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            enable();
                        }));
                    });
                    // As a background thread it does not keep the process alive if the window
                    // closes while it is still polling.
                    t.IsBackground = true;
                    App.tp.addThreadAndStart(t);
                };

                oneclickscreen.optionSelected += oneclickscreen_optionSelected;
                settings.languageChanged += settings_languageChanged;
                // A fixed starting value shown until the first reload finishes and calls
                // checkPercent.
                circleControl.progressbar.Percentage = 65;

                // The first fill runs with loading animations for the Others category. When
                // initdone fires, the list is filled a second time without them; that call forces
                // the lock, so it waits for a first fill that is still running.
                reloadFeatureList(disableanimations: false);
                w10as.initdone += (object senderx, EventArgs ex) =>
                {
                    reloadFeatureList(forceenter: true);
                };

                //Show one click screen if this is the first time that the user launched the app
                if (!App.Settings.oneclikwasshown)
                {
                    // showOneClickScreen sets oneclikwasshown, but the flag reaches storage only
                    // when a later Save runs, as in closeForm or a language change.
                    showOneClickScreen();
                }
                circleControl.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(Windows10Privacy.Helper.L.g("firewall"));
                // Logging and shutdown are wrapped so that a failure in either is swallowed
                // instead of escaping the handler.
                try
                {
                    AbstractApplication.Log.Error(ex);
                    Application.Current.Shutdown();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Awaits the language switch before reloading, so the rebuilt switches and texts use the
        /// new strings. The language name is stored only afterwards and is null if SetLanguage
        /// returned null.
        /// </summary>
        private async void settings_languageChanged(object sender, RoutedEventArgs e)
        {
            // The cast requires the event to carry LanguageChangedEventArgs; any other argument
            // type throws InvalidCastException.
            LanguageChangedEventArgs lcea = (LanguageChangedEventArgs)e;
            var lang = await AbstractApplication.Language.SetLanguage(lcea.Language);

            reloadFeatureList();
            // Updates the percentage texts at once; the reload thread also calls checkPercent when
            // it finishes.
            checkPercent();
            App.Settings.Language = lang?.LanguageName;
            App.Settings.Save();
        }

        /// <summary>
        /// Shows a message box and disabled the main window if it is enabled
        /// </summary>
        /// <param name="title"></param>
        /// <param name="description"></param>
        public void showMessageBox(string title, string description)
        {
            // Must run on the UI thread, because it touches controls and creates a window
            // directly; the switch handlers marshal to the dispatcher before calling it.
            disable();
            Views.MessageBox mb = new Views.MessageBox(title, description);
            mb.Show();
            // Set after Show so the box stays above the main window it has greyed out.
            mb.Topmost = true;
            //create a thread that checks whether it gets closed - if so enable the main window
            Thread t = new Thread(() =>
            {
                // Polls every millisecond until the box is no longer Visible, whether closed or
                // hidden.
                while (mb != null && mb.Dispatcher.Invoke(() => mb.Visibility) == Visibility.Visible)
                {
                    Thread.Sleep(1);
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    enable();
                }));
            });
            t.IsBackground = true;
            App.tp.addThreadAndStart(t);
        }

        /// <summary>
        /// Uses the same disable, show and poll pattern as the other overlays. The shown flag is
        /// set as soon as the screen opens, not when an option is chosen.
        /// </summary>
        private void showOneClickScreen()
        {
            disable();
            // The container is hidden while a warning is shown, so it is shown again here.
            oneclickscreenwindow.Visibility = Visibility.Visible;
            oneclickscreen.Visibility = Visibility.Visible;
            Thread t = new Thread(() =>
            {
                while (oneclickscreen.Dispatcher.Invoke(() => oneclickscreen.Visibility) == Visibility.Visible)
                {
                    Thread.Sleep(1);
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    enable();
                }));
            });
            t.IsBackground = true;
            App.tp.addThreadAndStart(t);
            App.Settings.oneclikwasshown = true;
        }

        /// <summary>
        /// Applies a preset to every listed switch outside Others whose feature is in
        /// paranoidFeatures. A switch is turned on if its feature is in the chosen list and it is
        /// OFF, and turned off if its feature is not in the list and it is OK. For example, with
        /// defaultOption, a recommended feature missing from defaultFeatures whose status is OK
        /// gets setOff. Features outside paranoidFeatures and full-version switches are left
        /// untouched.
        /// </summary>
        private void oneclickscreen_optionSelected(object sender, RoutedEventArgs e)
        {
            // Both flags collect problems across all switches, so a single warning is shown after
            // the loop.
            bool restart = false;
            bool userlevelerror = false;
            AssistentEventArgs ea = (AssistentEventArgs)e;
            List<W10AntiSpy.Feature> whatToToggle = null;
            switch (ea.option)
            {
                case AssistentEventArgs.Option.defaultOption:
                    whatToToggle = w10as.defaultFeatures;
                    break;

                case AssistentEventArgs.Option.advancedOption:
                    whatToToggle = w10as.paranoidFeatures;
                    break;

                case AssistentEventArgs.Option.standardOption:
                    whatToToggle = w10as.windowsDefault;
                    break;

                case AssistentEventArgs.Option.none:
                    // Only refreshes the percentage and leaves every feature as it is.
                    checkPercent();
                    return; //Dont change anything;

                default:
                    // Any other option value falls back to windowsDefault, like standardOption.
                    whatToToggle = w10as.windowsDefault; //toggle back to windows default
                    break;
            }

            // lbx1 also holds category header StackPanels; the exact type check skips them.
            foreach (Object o in lbx1.Items)
            {
                if (o.GetType() == typeof(Windows10Privacy.Controls.SwitchButtonCTL))
                {
                    var btn = (Windows10Privacy.Controls.SwitchButtonCTL)o;
                    if (btn.actionObject.category == ActionObject.Category.Others)
                        continue; //Skip the "other features" category

                    // The state is read once before any change, and both the on and off branches
                    // decide from it.
                    W10PState state = btn.actionObject.isSet();
                    if (state.status == W10PState.Status.NOT_FOUND)
                    {
                        userlevelerror = true;
                    }
                    if (state.status == W10PState.Status.USER_LEVEL_ERROR)
                    {
                        restart = true;
                    }
                    // Switches in these two states are only flagged and never toggled.
                    if (state.status == W10PState.Status.NOT_FOUND || state.status == W10PState.Status.USER_LEVEL_ERROR)
                        continue;
                    bool done = false;
                    foreach (W10AntiSpy.Feature f in w10as.paranoidFeatures) //This is a must do because the default needs to do the .setOn() part also
                    {
                        // Full-version switches are skipped entirely, so their features keep their
                        // current state.
                        if (btn.isFullVersionFeature)
                            break;
                        if (btn.actionObject.feature != f)
                            continue;

                        // Reset for each matched feature and set true once that feature is found
                        // in the chosen list.
                        done = false;
                        foreach (W10AntiSpy.Feature f1 in whatToToggle) //Now search for the feature in the parameter
                        {
                            if (f1 == f) //OK we need to enable the feature because it is contained in the "whatto toggle"-List
                            {
                                done = true;
                                // Only OFF is switched on; any other status, such as CRIPPLIED, is
                                // left as it is.
                                if (state.status == W10PState.Status.OFF)
                                {
                                    W10PState stateResult = btn.actionObject.setOn();
                                    if (stateResult.status == W10PState.Status.NOT_FOUND)
                                    {
                                        userlevelerror = true;
                                    }
                                    if (stateResult.status == W10PState.Status.USER_LEVEL_ERROR)
                                    {
                                        restart = true;
                                    }
                                    if (stateResult.status == W10PState.Status.WINDOWS_VERSIONS_NOT_MATCHING)
                                    {
                                        // The one-click container is hidden first so it does not
                                        // cover the message box.
                                        oneclickscreenwindow.Visibility = Visibility.Hidden;
                                        showMessageBox(L.g("FeatureWarning"), L.g("restartappToolTip")); //Hook to win versions not matching;
                                    }
                                }
                            }
                        }
                        if (!done) //We need to disable the feature because its contained in the "paranoidfeatures" but not in the param
                        {
                            // Only OK is switched off; CRIPPLIED and other statuses are left as
                            // they are.
                            if (state.status == W10PState.Status.OK)
                            {
                                W10PState stateResult = btn.actionObject.setOff();
                                if (stateResult.status == W10PState.Status.NOT_FOUND)
                                {
                                    userlevelerror = true;
                                }
                                if (stateResult.status == W10PState.Status.USER_LEVEL_ERROR)
                                {
                                    restart = true;
                                }
                            }
                        }
                        // Stops after the matching feature, so each switch is handled at most
                        // once.
                        break;
                    }
                }
            }

            // One warning covers every switch that hit a missing or user-level problem during this
            // run.
            if (restart || userlevelerror)
            {

                oneclickscreenwindow.Visibility = Visibility.Hidden;
                showMessageBox(L.g("FeatureWarning"), L.g("FeatureWarningDescription"));
            }
            // Shown for every option except none, even if no feature changed.
            this.btnReboot.Visibility = Visibility.Visible;

            // Forced so the request waits for a reload that is already running instead of being
            // dropped, and the list ends up showing the new states.
            reloadFeatureList(true);
        }

        /// <summary>
        /// Reload the features list
        /// </summary>
        private void reloadFeatureList(bool forceenter = false, bool disableanimations = true)
        {
            Thread t = new Thread(() =>
            {
                bool gotLock = false;
                try
                {
                    if (forceenter)
                    {
                        Monitor.Enter(reloadLock); //Wait for the other instance to be completed...
                        gotLock = true;
                    }
                    else
                    {
                        // TryEnter returns at once; false means another reload is running, so this
                        // request does nothing.
                        gotLock = Monitor.TryEnter(reloadLock);
                    }
                    if (gotLock)
                    {
                        //If another thread is already reloading - we skip this request...
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The list is cleared first and then filled one item at a time, so it
                            // fills visibly while the thread runs.
                            lbx1.Items.Clear(); //remove everything...
                        }));
                        foreach (ActionObject.Category cat in Enum.GetValues(typeof(ActionObject.Category)))
                        {
                            // Each category has its own try, so a failure is logged and the later
                            // categories are still listed.
                            try
                            {
                                bool isin = false;
                                foreach (ActionObject ao in w10as.actionObjects)
                                {
                                    if (ao.category == cat)
                                    {
                                        isin = true;
                                        break;
                                    }
                                }
                                if (isin)
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        this.addCategory(cat.ToString()); //Add the category name;
                                    }));

                                    foreach (ActionObject obj in w10as.actionObjects)
                                    {
                                        // Version filter: both limits are inclusive, and 0 means no
                                        // limit. An object that sets both limits is never listed.
                                        // For example, min 0 and max 17134 show the switch only on
                                        // builds up to 17134.
                                        if ((obj.maxwindowsVersion == 0 || JCS.OSVersionInfo.BuildVersion <= obj.maxwindowsVersion) && (obj.minwindowsVersion == 0 || JCS.OSVersionInfo.BuildVersion >= obj.minwindowsVersion) && (obj.minwindowsVersion == 0 || obj.maxwindowsVersion == 0) && obj.category == cat)
                                        {
                                            SwitchButtonCTL btn = null;
                                            // The status is read on the worker thread; only the
                                            // button setup is marshalled to the UI thread.
                                            W10PState.Status state = obj.isSet().status;
                                            Application.Current.Dispatcher.Invoke(new Action(() => //If it should know the states new each time:,
                                            {
                                                btn = new SwitchButtonCTL(SwitchButtonCTL.CheckboxType.normal, obj);
                                                btn.Image.Source = new BitmapImage(new Uri("/Windows10PrivacyFix;component/Resources/Images/info_chip.png", UriKind.Relative));
                                                // Only Others switches get a loading animation: on
                                                // during the first fill (disableanimations false)
                                                // and off on later fills.
                                                if (obj.category == ActionObject.Category.Others)
                                                {
                                                    if (!disableanimations)
                                                    {
                                                        btn.setLoadingAnimation(true);
                                                    }
                                                    else
                                                    {
                                                        btn.setLoadingAnimation(false);
                                                    }
                                                }
                                                try
                                                {
                                                    if (state == W10PState.Status.OK || state == W10PState.Status.CRIPPLIED)
                                                    {
                                                        btn.setChecked(true);
                                                    }
                                                    else
                                                    {
                                                        btn.setChecked(false);
                                                    }
                                                    // A feature reported as NOT_FOUND is shown but
                                                    // cannot be switched.
                                                    if (state == W10PState.Status.NOT_FOUND)
                                                        btn.IsEnabled = false;
                                                    else
                                                        btn.IsEnabled = true;
                                                }
                                                catch (Exception ex) { AbstractApplication.Log.Error("An error occured on checking a feature:", ex); }

                                                // Others switches use the object's name as the
                                                // localization key; all other switches use the
                                                // feature's enum name.
                                                if (cat == ActionObject.Category.Others)
                                                {
                                                    btn.Text.Content = L.g(obj.name); //Localisation
                                                }
                                                else
                                                {
                                                    btn.Text.Content = L.g(obj.feature.ToString()); //Localisation
                                                }
                                                btn.ToolTip = "";
                                                ToolTipService.SetShowDuration(btn, 60 * 1000); //set the tooltip to stay 60 secs
                                                // With the tip screen feature on, switches for
                                                // features in forLiteVersionDisabled get a disabled
                                                // main element and open the donation screen without
                                                // exiting. isFullVersionFeature also makes the
                                                // one-click preset skip them.
                                                if (AbstractApplication.AppInformation.Features.TipScreen)
                                                    if (w10as.forLiteVersionDisabled.Contains(obj.feature))
                                                    {
                                                        RoutedEventHandler rea = new RoutedEventHandler((object o, RoutedEventArgs args) =>
                                                        {
                                                            showDonate(exit: false);
                                                        });
                                                        btn.donationFeatureClicked += rea;
                                                        btn.isFullVersionFeature = true;
                                                        btn.mainElement.IsEnabled = false;
                                                    }
                                                btn.click += this.btn_click;
                                                btn.OnOffNeedsRestart += this.btn_OnOffNeedsRestart;
                                                // Checks dispatcher access, so the handler works
                                                // whichever thread raises the event.
                                                btn.showFeatureWarning += ((object sender, RoutedEventArgs e) =>
                                                {
                                                    if (!this.Dispatcher.CheckAccess())
                                                        this.Dispatcher.Invoke(new Action(() => showMessageBox(L.g("FeatureWarning"), L.g("FeatureWarningDescription"))));
                                                    else
                                                        showMessageBox(L.g("FeatureWarning"), L.g("FeatureWarningDescription"));
                                                });
                                                btn.showRestartAppDialog += ((object sender, RoutedEventArgs e) =>
                                                {
                                                    if (!this.Dispatcher.CheckAccess())
                                                        this.Dispatcher.Invoke(new Action(() => thisInstance.showMessageBox(L.g("FeatureWarning"), L.g("reboot.restartappToolTip"))));
                                                    else
                                                        thisInstance.showMessageBox(L.g("FeatureWarning"), L.g("reboot.restartappToolTip"));
                                                });
                                                // The description key is the feature name plus
                                                // ".desc", including for Others switches.
                                                btn.OriginalToolTip = L.g(obj.feature.ToString() + ".desc");
                                                // Features in paranoidFeatures, the recommended set,
                                                // get a recommendation line appended.
                                                if (w10as.paranoidFeatures.Contains(btn.actionObject.feature))
                                                {
                                                    btn.Recommendation += "\r\n" + L.g("descr.recommendation");
                                                }
                                                bool isChecked;
                                                // With defaultVal true, OK or ON shows the switch
                                                // unchecked and any other status shows it checked.
                                                // Otherwise only OK or CRIPPLIED show it checked.
                                                // For example, defaultVal true with status ON gives
                                                // isChecked false.
                                                if (btn.actionObject.defaultVal == true) //inverted - getOn true is shown as off...
                                                {
                                                    if ((state == W10PState.Status.OK || state == W10PState.Status.ON))
                                                    {
                                                        isChecked = false;
                                                    }
                                                    else
                                                    {
                                                        isChecked = true;
                                                    }

                                                }
                                                else
                                                {
                                                    if (state == W10PState.Status.OK || state == W10PState.Status.CRIPPLIED)
                                                    {
                                                        isChecked = true;
                                                    }
                                                    else
                                                    {
                                                        isChecked = false;
                                                    }
                                                }
                                                btn.setStates(isChecked);
                                                lbx1.Items.Add(btn);
                                            }));
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { AbstractApplication.Log.Error("An error occured:", ex); }
                        }
                        // Runs once all categories are listed, so the percentage reflects the
                        // whole list.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            checkPercent();
                        }));
                    }
                }
                catch (Exception ex) { AbstractApplication.Log.Error("An error occured:", ex); }
                finally
                {
                    // Released on every path, so a failed reload does not block the next ones.
                    if (gotLock)
                        Monitor.Exit(reloadLock);
                }
            });
            App.tp.addThreadAndStart(t);
        }

        /// <summary>
        /// Calls directly when already on the window's dispatcher thread and marshals otherwise, so
        /// it can be called from switch events on any thread.
        /// </summary>
        private void showDonate(bool exit)
        {
            if (this.Dispatcher.Thread.Equals(Thread.CurrentThread))
                showDonateintern(exit);
            else
                this.Dispatcher.Invoke(new Action(() => { showDonateintern(exit); }));
        }

        /// <summary>
        /// Does nothing unless the tip screen feature is on. When the donation panel is hidden, the
        /// window either closes (exit) or is re-enabled.
        /// </summary>
        private void showDonateintern(bool exit)
        {
            if (AbstractApplication.AppInformation.Features.TipScreen)
            {
                disable();
                donation.Visibility = Visibility.Visible;
                Thread t = new Thread(() =>
                {
                    while (donation.Dispatcher.Invoke(() => donation.Visibility) == Visibility.Visible)
                    {
                        Thread.Sleep(1);
                    }

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (exit)
                        {
                            // Calls Window.Close directly, not closeForm, so the settings are not
                            // saved a second time.
                            Close();
                        }
                        else
                            enable();
                    }));
                });
                t.IsBackground = true;
                App.tp.addThreadAndStart(t);
            }
        }

        private void btn_click(object sender, RoutedEventArgs e)
        {
            checkPercent();
        }

        /// <summary>
        /// Counts recommended features whose action object is listed on this build and how many of
        /// them are OK. It shows round(100 / tries * done) in the circle and picks the description
        /// text. CRIPPLIED counts as not done here, although it counts as activated when saving.
        /// For example, 12 OK out of 16 counted gives 75 %.
        /// </summary>
        private void checkPercent()
        {
            double done = 0;
            double tries = 0;
            foreach (ActionObject obj in w10as.actionObjects)
            {
                foreach (W10AntiSpy.Feature f in w10as.paranoidFeatures)
                {
                    if (obj.feature.Equals(f))
                    {
                        // Worked case by case, this breaks exactly when the list filter would hide
                        // the object: with only a max set, when the build is above it; with only a
                        // min set, when the build is below it; with both set, when the build is
                        // outside the range. With neither set it never breaks. For example, max
                        // 17134 on build 18363 breaks.
                        if ((obj.maxwindowsVersion == 0 || JCS.OSVersionInfo.BuildVersion > obj.maxwindowsVersion || obj.minwindowsVersion == 0 || JCS.OSVersionInfo.BuildVersion < obj.minwindowsVersion) && (obj.minwindowsVersion != 0 || obj.maxwindowsVersion != 0) && ((obj.maxwindowsVersion == 0 || JCS.OSVersionInfo.BuildVersion > obj.maxwindowsVersion || obj.minwindowsVersion != 0) && (obj.minwindowsVersion == 0 || JCS.OSVersionInfo.BuildVersion < obj.minwindowsVersion || obj.maxwindowsVersion != 0)))
                            break; //Windows versions doesnt match ... this includes that is not supported >_>
                        // A feature that sets both limits is never listed, so it is not counted either.
                        if (obj.minwindowsVersion != 0 && obj.maxwindowsVersion != 0)
                            break;
                        if (obj.isSet().status == W10PState.Status.OK)
                        {
                            done++;
                        }
                        tries++;
                        // Stops at the first matching feature, so each action object is counted at
                        // most once.
                        break;
                    }
                }
            }

            // The result is rounded to a whole number; for example 100 / 3 * 2 = 66.67 becomes 67.
            double percentDone = Math.Round(100 / tries * done);
            circleControl.progressbar.Percentage = percentDone;
            circleControl.lblPercent.Content = percentDone.ToString() + " %";
            // Below 100 the text includes the percentage; at 100 a separate completion message is
            // shown.
            if (percentDone < 100)
            {
                txtPercentDescription.Text =
                    L.g("percentDescription1") + " " + percentDone.ToString() + " % " +
                    L.g("percentDescription2");
            }
            else
            {
                txtPercentDescription.Text = L.g("percentDescription3");
            }
            // The button captions are refreshed here so that a language change updates them as
            // well.
            btnOptimize.Content = L.g("btnOptimize");
            btnReboot.Content = L.g("btnReboot");
        }

        /// <summary>
        /// Raised by any switch whose change needs a restart. Nothing in this window hides the
        /// reboot button again.
        /// </summary>
        private void btn_OnOffNeedsRestart(object sender, RoutedEventArgs e)
        {
            this.btnReboot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Must run on the UI thread; reloadFeatureList calls it through the dispatcher. The
        /// category name is the enum name as is, not localized.
        /// </summary>
        private void addCategory(string categoryName)
        {
            StackPanel sp = new StackPanel { Margin = new Thickness(0, 30, 0, 0), Orientation = Orientation.Horizontal };
            Image img = new Image();
            img.Source = new BitmapImage(new Uri("/Windows10PrivacyFix;component/Resources/Images/monitor_chip.png", UriKind.Relative));
            img.Width = 34;
            img.Height = 30;
            sp.Children.Add(img);
            Label l = new Label { FontFamily = new System.Windows.Media.FontFamily("SegoeUI"), FontWeight = FontWeights.Bold, FontSize = 18, Content = categoryName };
            sp.Children.Add(l);
            lbx1.Items.Add(sp);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void ScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;

            // Moves the offset by the raw wheel delta, so a delta of 120 scrolls up by 120.
            // Setting Handled suppresses the default scrolling.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Greys out and disables the window while an overlay is open; every overlay calls enable
        /// once it is hidden.
        /// </summary>
        private void disable()
        {
            mainwindow.IsEnabled = false;
            mainwindow.Background = Brushes.Gray;
            mainwindow.Opacity = 0.5;
        }

        private void enable()
        {
            mainwindow.IsEnabled = true;
            mainwindow.Background = Brushes.Transparent;
            mainwindow.Opacity = 1;
        }

        private void btnOptimize_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reopens the one-click preset screen on demand; errors are only logged.
                showOneClickScreen();
            }
            catch (Exception ex) { AbstractApplication.Log.Error("An error occured on showing oneclickscreen:", ex); }
        }

        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts the Windows shutdown tool to force-close applications and restart after a
                // 20-second delay.
                System.Diagnostics.Process.Start("shutdown", "/f /r /t 20");
            }
            catch (Exception ex) { AbstractApplication.Log.Error("An error occured on shutting down command:", ex); }
        }
    }
}

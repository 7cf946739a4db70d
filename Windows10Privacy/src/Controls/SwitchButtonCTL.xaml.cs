using AbDefault;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using W10AntiSpyDll;

namespace Windows10Privacy.Controls
{
    /// <summary>
    /// One switch of the list. Toggling it applies or undoes its ActionObject off the UI thread,
    /// then shows the state read back and tells the window what happened.
    /// </summary>
    public partial class SwitchButtonCTL : UserControl
    {
        public enum CheckboxType
        {
            normal
        }

        public ActionObject actionObject;
        public bool isFullVersionFeature;
        public string OriginalToolTip;
        public string Recommendation;

        public event RoutedEventHandler click;
        public event RoutedEventHandler OnOffNeedsRestart;
        public event RoutedEventHandler showFeatureWarning;
        public event RoutedEventHandler showRestartAppDialog;
        public event RoutedEventHandler donationFeatureClicked;

        public SwitchButtonCTL(CheckboxType checkboxType, ActionObject actionObject)
        {
            InitializeComponent();
            this.actionObject = actionObject;
        }

        public void setLoadingAnimation(bool show)
        {
            loadingAnimation.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        public void setChecked(bool isChecked)
        {
            mainElement.IsChecked = isChecked;
        }

        /// <summary>
        /// Shows the state, and the description with its recommendation as the tooltip.
        /// </summary>
        public void setStates(bool isChecked)
        {
            setChecked(isChecked);
            ToolTip = OriginalToolTip + Recommendation;
        }

        private void mainElement_Click(object sender, RoutedEventArgs e)
        {
            bool on = mainElement.IsChecked == true;
            mainElement.IsEnabled = false;
            setLoadingAnimation(true);
            App.tp.addThreadAndStart(new Thread(() =>
            {
                W10PState state;
                try
                {
                    state = on ? actionObject.setOn() : actionObject.setOff();
                }
                catch (Exception ex)
                {
                    AbstractApplication.Log.Error("An error occured on switching a feature:", ex);
                    state = new W10PState(W10PState.Status.USER_LEVEL_ERROR);
                }
                // Not waited for, so that the exit, which waits for this thread, is not blocked.
                Dispatcher.BeginInvoke(new Action(() => showResult(state)));
            }));
        }

        private void showResult(W10PState state)
        {
            setLoadingAnimation(false);
            mainElement.IsEnabled = true;
            setChecked(state.status == W10PState.Status.OK || state.status == W10PState.Status.CRIPPLIED);
            if (state.status == W10PState.Status.NOT_FOUND || state.status == W10PState.Status.USER_LEVEL_ERROR)
                showFeatureWarning?.Invoke(this, new RoutedEventArgs());
            else if (state.status == W10PState.Status.WINDOWS_VERSIONS_NOT_MATCHING)
                showRestartAppDialog?.Invoke(this, new RoutedEventArgs());
            if (actionObject.regKeyValues.Any(regKeyValue => regKeyValue.restartRequired))
                OnOffNeedsRestart?.Invoke(this, new RoutedEventArgs());
            click?.Invoke(this, new RoutedEventArgs());
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isFullVersionFeature)
                donationFeatureClicked?.Invoke(this, new RoutedEventArgs());
        }
    }
}

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Windows10Privacy.Helper;

namespace Windows10Privacy.Views
{
    public class AssistentEventArgs : RoutedEventArgs
    {
        public enum Option
        {
            defaultOption,
            advancedOption,
            standardOption,
            none
        }

        public Option option;

        public AssistentEventArgs(Option option)
        {
            this.option = option;
        }
    }

    /// <summary>
    /// The one-click screen: a preset to apply, or none. Picking one hides the screen.
    /// </summary>
    public partial class OneClickScreen : UserControl
    {
        public event RoutedEventHandler optionSelected;

        public OneClickScreen()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
                return;
            txtTitle.Text = L.g("oneclick.title");
            txtDescription.Text = L.g("oneclick.description");
            // Each option's button is labelled by the option's name.
            foreach (Button button in panel.Children.OfType<Button>())
            {
                button.Content = L.g("oneclick." + button.Tag);
            }
        }

        private void option_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            var option = (AssistentEventArgs.Option)Enum.Parse(typeof(AssistentEventArgs.Option), (string)((Button)sender).Tag);
            optionSelected?.Invoke(this, new AssistentEventArgs(option));
        }
    }
}

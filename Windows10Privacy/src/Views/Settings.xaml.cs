using AbDefault;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Windows10Privacy.Helper;

namespace Windows10Privacy.Views
{
    public class LanguageChangedEventArgs : RoutedEventArgs
    {
        public string Language;

        public LanguageChangedEventArgs(string language)
        {
            Language = language;
        }
    }

    /// <summary>
    /// The settings screen: the language of the program. Closing it hides it.
    /// </summary>
    public partial class Settings : UserControl
    {
        public static readonly Brush nonChipColor = new SolidColorBrush(Color.FromRgb(0x3E, 0x3E, 0x42));

        public event RoutedEventHandler languageChanged;

        /// <summary>
        /// Set while the list is filled, so that only a user's pick raises languageChanged.
        /// </summary>
        private bool filling;

        public Settings()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
                return;
            filling = true;
            cbLanguage.ItemsSource = AbstractApplication.Language.LanguageNames.ToList();
            cbLanguage.SelectedItem = AbstractApplication.Language.Current?.LanguageName;
            filling = false;
            setTexts();
        }

        private void setTexts()
        {
            txtTitle.Text = L.g("settings.title");
            txtLanguage.Text = L.g("settings.language");
            btnClose.Content = L.g("close");
        }

        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (filling || cbLanguage.SelectedItem == null)
                return;
            languageChanged?.Invoke(this, new LanguageChangedEventArgs((string)cbLanguage.SelectedItem));
            setTexts();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }
    }
}

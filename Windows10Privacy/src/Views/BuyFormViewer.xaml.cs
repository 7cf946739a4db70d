using System.Windows;
using System.Windows.Controls;
using Windows10Privacy.Helper;

namespace Windows10Privacy.Views
{
    /// <summary>
    /// The tip screen. Closing it hides it.
    /// </summary>
    public partial class BuyFormViewer : UserControl
    {
        public BuyFormViewer()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
                return;
            txtTitle.Text = L.g("tip.title");
            txtDescription.Text = L.g("tip.description");
            btnClose.Content = L.g("close");
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }
    }
}

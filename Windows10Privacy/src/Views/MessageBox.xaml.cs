using System.ComponentModel;
using System.Windows;

namespace Windows10Privacy.Views
{
    /// <summary>
    /// A message with its title. OK, or closing it, hides it.
    /// </summary>
    public partial class MessageBox : Window
    {
        public MessageBox(string title, string description)
        {
            InitializeComponent();
            Title = title;
            txtDescription.Text = description;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}

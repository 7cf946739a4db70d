using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Windows10Privacy.Controls
{
    /// <summary>
    /// The title bar of the borderless main window: settings, minimize and close; dragging it
    /// moves the window.
    /// </summary>
    public partial class TitleBar : UserControl
    {
        public TitleBar()
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.DragMove();
        }
    }
}

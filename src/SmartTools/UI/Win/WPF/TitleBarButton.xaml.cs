/*
 * User control whose button click closes the window that hosts it. The window is looked up from
 * the control at click time rather than kept in a field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SmartTools.UI.Win.WPF.Properties;

namespace SmartTools.UI.Win.WPF
{
    /// <summary>
    /// Interaction logic for TitleBarButton.xaml
    /// </summary>
    public partial class TitleBarButton : UserControl
    {
        public TitleBarButton()
        {
            InitializeComponent();
        }

        private void OnCloseWindow(object sender, MouseButtonEventArgs e) 
        {
           
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // GetWindow walks up from this control to the window containing it.
            Window win = Window.GetWindow(this);
            win.Close();
        }
        
    }
}

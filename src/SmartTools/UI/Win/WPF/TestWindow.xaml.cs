using System.Windows;
using System.Windows.Controls;

namespace SmartTools.UI.Win.WPF
{
    /// <summary>
    /// Interaction logic for TestWindow.xaml
    /// </summary>
    public partial class TestWindow : Window
    {
        /// <summary>
        /// Empty window; the constructor only loads its markup.
        /// </summary>
        public TestWindow()
        {
            InitializeComponent();
        }
    }
}

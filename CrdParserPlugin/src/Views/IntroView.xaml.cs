/*
 * Intro screen that opens clicked hyperlinks in the system's default handler. It reports the
 * load-file button through the LoadFile event and leaves the loading to whoever subscribes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CrdParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for IntroView.xaml
    /// </summary>
    public partial class IntroView : UserControl
    {
        public IntroView()
        {
            InitializeComponent();
        }

        public event System.EventHandler LoadFile;

        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            // Marking the event handled stops the hosting control from also navigating to the link
            // itself.
            e.Handled = true;
        }

        #region Button click events for file import

        private void Button_LoadFile_Click(object sender, RoutedEventArgs e)
        {
            LoadFile?.Invoke(this, e);
        }

        #endregion Button click events for file import
    }
}

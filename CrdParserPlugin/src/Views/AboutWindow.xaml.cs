/*
 * About panel. It embeds the intro view with its load-file button hidden, shows the current time
 * and the assembly version, and raises Close on Cancel or Escape. The host then collapses the
 * panel.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CrdParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : UserControl
    {
        public event EventHandler Close;

        public AboutWindow()
        {
            InitializeComponent();
            IntroView_Object.StackPanel_LoadCrdFile.Visibility = Visibility.Collapsed;
            // The time is captured once, when the panel is constructed, and is not refreshed
            // later.
            TextBlock_CurrentDate.Text = DateTime.Now.ToString();
            TextBlock_Programversion.Text = "v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close?.Invoke(this, e);
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape reaches this handler only while keyboard focus is inside the control.
            if (e.Key == Key.Escape) Close?.Invoke(this, e);
        }
    }
}

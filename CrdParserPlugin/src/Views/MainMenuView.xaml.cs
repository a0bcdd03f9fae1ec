/*
 * Turns clicks on the menu's borders into the MenuLoadCrd, MenuFeedback and MenuAbout events, and
 * the Escape key into Close. Every action is left to the subscriber.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CrdParserPlugin.Views
{
    /// <summary>
    /// Interaction logic for MainMenuView.xaml
    /// </summary>
    public partial class MainMenuView : UserControl
    {
        public MainMenuView()
        {
            InitializeComponent();
        }

        public event EventHandler MenuLoadCrd;

        public event EventHandler MenuFeedback;

        public event EventHandler MenuAbout;

        public event EventHandler Close;

        private void Border_MenuFeedback_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MenuFeedback?.Invoke(this, new EventArgs());
        }

        private void Border_MenuLoadCrd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MenuLoadCrd?.Invoke(this, new EventArgs());
        }

        private void Border_Disclaimer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Unlike the other menu events, this one forwards the mouse event arguments instead of
            // a new empty EventArgs.
            MenuAbout?.Invoke(this, e);
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Fires only while this control receives the key event, that is, while keyboard focus
            // is inside it.
            if (e.Key == Key.Escape) Close?.Invoke(this, new EventArgs());
        }
    }
}

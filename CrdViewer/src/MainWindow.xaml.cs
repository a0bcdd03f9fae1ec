/*
 * Shows the CRD import plugin's view as the window's main content and sends unhandled exceptions
 * to the plugin's feedback window. The constructor sets the UI language, creates the plugin, and
 * then hooks up the exception handler.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CrdParserPlugin;
using FirstFloor.ModernUI.Windows.Controls;

// ReSharper disable once CheckNamespace

namespace CrdViewer
{
    public partial class MainWindow : ModernWindow
    {
        private CrdImportPlugin _crdImportPlugin;

        public MainWindow()
        {
            InitializeComponent();

            // Binding and formatting then follow the user's current culture rather than the en-US
            // default; WPF allows this override only once per type, so a second MainWindow would
            // throw here.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            _crdImportPlugin = new CrdImportPlugin
            {
                NoMboTransformation = true,
                Async = true
            };
            _crdImportPlugin.View.SetValue(MarginProperty, new Thickness(10));
            ContentControl_Main.Content = _crdImportPlugin.View;

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);


            System.Console.WriteLine(DateTime.Now.Date - new DateTime(2019, 08, 03).Date);
        }

        private void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception exception)
            {
                // The message comes from the innermost exception, while the stack trace is the
                // outer exception's.
                _crdImportPlugin.ShowFeedbackWindow("Unexpected Error: " + exception.GetBaseException().Message,
                    "Stacktrace: " + exception.StackTrace);
            }
        }
    }
}

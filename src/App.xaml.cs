using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Browser;

namespace AphroditePiano
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // The report is posted to the dispatcher, so it runs only after this handler has
                // returned and the exception has been marked handled.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            // Any failure while reporting is swallowed, so error reporting can never raise a
            // second unhandled exception.
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first, so the \n escapes added later are not doubled
                // again. Double quotes become single quotes so they cannot close the script
                // string. "\r\n" is replaced before "\n" and "\r", so one CRLF gives one \n and
                // not two.
                errorMsg = errorMsg.Replace(@"\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n").Replace("\r", @"\n");

                // Throwing a script Error makes the browser show the failure as a script error.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}

/*
 * Installs two process-wide exception handlers when the application object is created. Exceptions
 * on the UI thread are shown in a message box and marked handled, so the app keeps running.
 * Exceptions from other threads are only reported.
 */
using System;
using System.Windows;

namespace LiveRecording
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public App(){
            System.Windows.Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("当前应用程序遇到一些问题:" + e.Exception.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            e.Handled = true;
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // An AppDomain unhandled exception still ends the process after this handler returns;
            // the box only reports the exception text and the event arguments.
            MessageBox.Show("当前应用程序遇到一些问题，操作已经终止:" + e.ExceptionObject.ToString() + "-----" + e.ToString(), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
    }
}

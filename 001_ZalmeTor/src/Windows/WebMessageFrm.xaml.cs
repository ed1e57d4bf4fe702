/*
 * Shows a page in the broNotify browser control and lets the user open the same link externally.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Diagnostics;
using System.CodeDom.Compiler;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using ZalmeTor.Source;

namespace ZalmeTor.Windows
{
    public partial class WebMessageFrm : Window
    {
        /// <summary>
        /// Stays null when no URL is given, which turns the external-browser button into a no-op.
        /// </summary>
        private string Link = null;
        //=============================
        public WebMessageFrm(string URL = null)
        {
            InitializeComponent();
            //--------------------
            try
            {
                if (!string.IsNullOrEmpty(URL))
                {
                    // Link is assigned before the Uri is parsed, so a malformed URL is still kept
                    // after the exception goes to ErrorHandler.
                    Link = URL;
                    broNotify.Navigate(new Uri(URL));
                }
            }
            catch(Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnShowInBrowser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The URL is handed to Process.Start, and any exception is swallowed, leaving the
                // window as it was.
                if(!string.IsNullOrEmpty(Link))
                    Process.Start(new ProcessStartInfo(Link));
            }
            catch
            {

            }
        }
    }
}

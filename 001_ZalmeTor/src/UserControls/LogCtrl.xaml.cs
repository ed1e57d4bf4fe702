/*
 * Shows the log file written by ErrorHandler in a popup rich text box, colouring each line by its
 * ERROR or WARNING prefix. Opening the popup reads the file, and a two-second dispatcher timer
 * then re-reads it, appending only the lines past the count already shown. CurrentIndex and the
 * document's blocks must stay in step, so clearing resets both together. Scrolling or clicking in
 * the box stops automatic scrolling to the end until the popup is opened again.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Timers;
using ZalmeTor.Source;
using System.IO;
using TextRange = System.Windows.Documents.TextRange;

namespace ZalmeTor.UserControls {
    public partial class LogCtrl : UserControl
    {
        /// <summary>
        /// Cleared by mouse wheel or click in the log, so new lines stop pulling the view to the
        /// end.
        /// </summary>
        bool UpdateScroll = true;
        /// <summary>
        /// Count of file lines already appended to the document; the next read skips this many
        /// before adding lines.
        /// </summary>
        int CurrentIndex = 0;
        /// <summary>
        /// Holds the previous CurrentIndex during a read and is the number of lines to skip.
        /// </summary>
        int LastIndex = 0;
        DispatcherTimer Timer = new DispatcherTimer();

        SolidColorBrush ErrorColor = new SolidColorBrush(Colors.Red);
        SolidColorBrush WarningColor = new SolidColorBrush(Colors.Orange);
        SolidColorBrush MessageColor = new SolidColorBrush(Colors.WhiteSmoke);

        public LogCtrl()
        {
            InitializeComponent();
            // Ticks every two seconds, but only after UpdateLogs has started it.
            Timer.Interval = new TimeSpan(0, 0, 2);
            Timer.Tick += Timer_Tick;
            Timer.Stop();
            tbxLog.Document.LineHeight = 1;
        }

        private void BtnDisplay_Click(object sender, RoutedEventArgs e)
        {
            UpdateScroll = true;
            popLog.IsOpen = true;
            // Forced so the popup is placed even when it is not pinned.
            UpdatePositionAndSize(true);
            UpdateLogs();
        }

        public void UpdatePositionAndSize(bool force = false)
        {
            if (btnPin.IsChecked == true || force)
            {
                popLog.Width = App.MainWin.ActualWidth - 4;
                Point p = Utils.GetWindowPos(App.MainWin);
                popLog.HorizontalOffset = p.X;
                // Aligns the popup with the main window's left edge and sets its top so its bottom
                // sits this control's height plus 10 above the window's bottom.
                popLog.VerticalOffset = p.Y + App.MainWin.ActualHeight - popLog.Height - this.ActualHeight - 10;
            }
        }

        private void BtnPin_Click(object sender, RoutedEventArgs e)
        {
            // A pinned popup stays open when focus moves elsewhere.
            popLog.StaysOpen = btnPin.IsChecked == true;
        }

        private void PopLog_Closed(object sender, EventArgs e)
        {
            Timer.Stop();
        }

        private void TbxLog_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UpdateScroll = false;
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (File.Exists(ErrorHandler.LogFileName))
                {
                    // Truncates the log file instead of deleting it, then clears the view so
                    // counting restarts from zero.
                    File.WriteAllText(ErrorHandler.LogFileName, "", Encoding.Unicode);
                    Clear();
                }
            } catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        void Clear()
        {
            LastIndex = 0;
            CurrentIndex = 0;
            tbxLog.Document.Blocks.Clear();
        }
        public void UpdateLogs()
        {
            try
            {
                if (File.Exists(ErrorHandler.LogFileName))
                {
                    // Stopped during the read so a tick cannot begin another read of the same
                    // file.
                    Timer.Stop();
                    // FileShare.ReadWrite lets the file be read while another writer still holds
                    // it open.
                    using (var fs = new FileStream(ErrorHandler.LogFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (var reader = new StreamReader(fs))
                        {
                            LastIndex = CurrentIndex;
                            CurrentIndex = 0;
                            // Re-counts the lines already shown; for example, with 40 lines shown,
                            // it reads up to 40 lines and stops early if the file is shorter.
                            while (CurrentIndex < LastIndex && reader.ReadLine() != null)
                                CurrentIndex++;

                            // Lines were shown before but none can be read now, so the file was
                            // emptied and the view is reset.
                            if (LastIndex > 0 && CurrentIndex == 0)
                            {
                                Clear();
                                return;
                            }

                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                CurrentIndex++;
                                // The prefix check is case-sensitive, and any other line gets
                                // MessageColor.
                                if (line.StartsWith("ERROR"))
                                    AddFormattedLine(line, ErrorColor);
                                else if (line.StartsWith("WARNING"))
                                    AddFormattedLine(line, WarningColor);
                                else
                                    AddFormattedLine(line, MessageColor);
                            }
                            if (UpdateScroll)
                                tbxLog.ScrollToEnd();
                        }
                    }
                    Timer.Start();
                }
            } catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            UpdateLogs();
        }

        private void TbxLog_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            UpdateScroll = false;
        }

        void AddFormattedLine(string text, SolidColorBrush color)
        {
            // An empty range at the document end inserts the text there, so the colour applies
            // only to the appended line.
            TextRange tr = new TextRange(tbxLog.Document.ContentEnd, tbxLog.Document.ContentEnd);
            tr.Text = text + "\n";
            tr.ApplyPropertyValue(TextElement.ForegroundProperty, color);
        }
    }
}

/*
 * Shows clickable text that opens a target through the shell, where Text and Link each fall back
 * to the other. Both are dependency properties. Their change callbacks copy values into the text
 * and link fields and into the tbkLink text block, and the mouse handler starts a process with the
 * link field.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.UserControls
{
    public partial class HyperLinkCtrl : UserControl
    {
        /// <summary>
        /// These hold the last values applied by the callbacks and start empty, so either property
        /// can fill the other.
        /// </summary>
        string text = "";
        string link = "";
        public string Link
        {
            get { return GetValue(LinkProperty) as string; }
            set { SetValue(LinkProperty, value); }
        }
        public static readonly DependencyProperty LinkProperty =
            DependencyProperty.Register("Link", typeof(string), typeof(HyperLinkCtrl),
                    new FrameworkPropertyMetadata(null, OnLinkPropertyChanged));
        static void OnLinkPropertyChanged(DependencyObject d,
                DependencyPropertyChangedEventArgs args)
        {
            HyperLinkCtrl link = d as HyperLinkCtrl;
            link.link = args.NewValue as string ?? "";
            // Link becomes the shown text only while no Text has been set; for example Link
            // "a.txt" with no Text shows "a.txt".
            if (string.IsNullOrEmpty(link.text))
            {
                link.text = link.link;
                link.tbkLink.Text = link.link;
            }
        }
        public string Text
        {
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(HyperLinkCtrl),
                    new FrameworkPropertyMetadata(null, OnTextPropertyChanged));
        static void OnTextPropertyChanged(DependencyObject d,
                DependencyPropertyChangedEventArgs args)
        {
            HyperLinkCtrl link = d as HyperLinkCtrl;
            link.text = args.NewValue.ToString();
            link.tbkLink.Text = link.text;
            // Text always replaces the shown text but becomes the link only when no Link has
            // arrived yet, so setting Link after Text still changes the target.
            if (string.IsNullOrEmpty(link.link)) link.link = link.text;
        }

        public HyperLinkCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The link value, or the Text when no Link is set, is handed to the shell to open, and any failure to start it is ignored.
        /// </summary>
        private void TbkLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(link));
            }
            catch { }
        }
    }
}

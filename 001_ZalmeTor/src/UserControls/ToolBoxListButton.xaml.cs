/*
 * Toggle button that opens a popup listing assets and reports which one is picked. Setting Items
 * rebuilds one ListButton per item, and picking one closes the popup and raises SelectionChanged
 * with the item as sender. The selected flag tells PopList_Closed whether the popup closed because
 * of a pick, so the toggle stays checked after a pick and is unchecked otherwise.
 */
using ZalmeTor.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// ToolBoxListButton.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ToolBoxListButton : UserControl
    {
        private bool selected = false;

        public event RoutedEventHandler Click;
        public event SelectionChangedEventHandler SelectionChanged;

        public ToolBoxListButton()
        {
            InitializeComponent();
        }

        public string Image { set => imgIcon.Source = new BitmapImage(new Uri(value, UriKind.Relative)); }

        public bool IsChecked
        {
            get
            {
                return btnToggle.IsChecked == true;
            }
            set
            {
                btnToggle.IsChecked = value;
            }
        }

        public new bool IsEnabled
        {
            get => base.IsEnabled;
            set
            {
                base.IsEnabled = value;

                if (value) this.Opacity = 1;
                else this.Opacity = 0.4f;
            }
        }

        /// <summary>
        /// Every item must be an Asset, because any other item makes the as cast null and reading
        /// Name then throws. Earlier buttons are removed first.
        /// </summary>
        public System.Collections.IEnumerable Items
        {
            set
            {
                stkItems.Children.Clear();

                foreach (object item in value)
                {
                    ListButton btn = new ListButton();
                    btn.Tag = item;
                    btn.Text = (item as Asset).Name;
                    btn.Click += Btn_Click;
                    stkItems.Children.Add(btn);
                }
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            selected = true;
            popList.IsOpen = false;
            ListButton btn = sender as ListButton;
            SelectionChanged?.Invoke(btn.Tag, null);
        }

        private void BtnToggle_Click(object sender, RoutedEventArgs e)
        {
            // Click is raised on every toggle press, before the popup opens or closes.
            Click?.Invoke(this, null);

            if (btnToggle.IsChecked == true)
            {
                // Cleared on each open so that a pick from an earlier opening doesn't keep the
                // toggle checked.
                selected = false;
                popList.IsOpen = true;
            }
            else popList.IsOpen = false;
        }

        private void PopList_Closed(object sender, EventArgs e)
        {
            if (!selected && IsChecked) IsChecked = false;
        }
    }
}

/*
 * Lets the user type several game strings at once in a grid with one text column per language,
 * then creates one string asset for each grid row. The constructor asks the resources for the
 * language list and builds the DataTable columns from it through the dispatcher, and the grid
 * edits that table directly. Insert walks the rows, creates each asset through the main window,
 * fills in one text per language and refreshes the asset list once at the end.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZalmeTor.Model;
using System.Data;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for InsertStringFrm.xaml
    /// </summary>
    public partial class InsertStringFrm
    {
        /// <summary>
        /// Filled by the constructor and read again by Insert, so table columns and languages match
        /// by Name; null entries are skipped both times.
        /// </summary>
        List<Language> Languages;

        DataTable Data = new DataTable();

        public InsertStringFrm()
        {
            InitializeComponent();

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
            {
                try
                {
                    Languages = App.MainWin.resources.GetLanguageList();

                    foreach (var _lang in Languages)
                    {
                        if (_lang != null)
                            Data.Columns.Add(_lang.Name, typeof(string));
                    }

                    // Binding the DefaultView lets rows typed into the grid land straight in Data.
                    dgrString.ItemsSource = Data.DefaultView;
                }
                catch (Exception ex) { ErrorHandler.Handle(ex); }
            }));
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void DgrString_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Headers are one-based: the row at index 0 shows "1".
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        private void BtnInsert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no rows only a warning is shown and the window stays open.
                if (Data.Rows.Count == 0)
                {
                    Source.NotifyCenter.ShowMainMessage("Msg_InsertOneRow", MessageType.Warnning, DisplayTime.Medium);
                    return;
                }

                foreach (DataRow _row in Data.Rows)
                {
                    // When the new item is not a StringGame, that row's texts are not applied.
                    var _item = App.MainWin.AddNewItem(ResourceType.GameString) as StringGame;

                    if (_item != null)
                    {
                        // The name comes from the column called "EN"; if no language has that name
                        // the indexer throws and the error handler takes over.
                        _item.Name = Utils.CheckName(_row["EN"].ToString(), _item.Name);

                        foreach (var _lang in Languages)
                            if (_lang != null)
                                _item.AddGString(_lang.Index, Convert.ToString(_row[_lang.Name]));
                    }
                }

                // The asset list is refreshed once after all rows have been added.
                App.MainWin.RefreshAssetList(null);

                NotifyCenter.ShowNotification("Notify_InsertStringSuccess", titleID: "MessageBox_Notification");

                Close();
            }
            catch (Exception ex) { ErrorHandler.Handle(ex); }
        }
    }
}

/*
 * Edits the current level's collision table, where each row pairs two collision groups with an
 * action. The constructor takes the level from the main scene and then, through the dispatcher at
 * Background priority, loads the group list and adds one row per stored collision index, or a
 * single blank row when there are none. Rows can be added or removed freely, and nothing is
 * written to the level until Apply rebuilds the stored list from the rows, sets colmax and pushes
 * the level through Update.
 */
using ZalmeTor.Source;
using CA3DCLR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ZalmeTor.UserControls;
using ZalmeTor.Model;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for CollisionTableFrm.xaml
    /// </summary>
    public partial class CollisionTableFrm
    {
        /// <summary>
        /// Keys are strings and values are ints; every row's combo boxes take this as their items
        /// source, and their SelectedValue is later cast back to int.
        /// </summary>
        private Dictionary<string, int> GroupList { get; set; }

        public CollisionTableFrm()
        {
            InitializeComponent();
            DataContext = this;
            GroupList = new Dictionary<string, int>();

            // CurrentLevel must be set here because the dispatcher callback and Apply both read
            // it.
            CurrentLevel = App.MainWin.scene.GetCurrentLevelObject();
            
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
            {
                try
                {
                    // The groups must be loaded before any row is created, since AddCollisionCtrl
                    // hands GroupList to each new row as it is built.
                    GroupList = CurrentLevel.CollisionIDs;

                    if (CurrentLevel.level.colidx != null && CurrentLevel.level.colidx.Count > 0)
                    {
                        foreach (var _item in CurrentLevel.level.colidx)
                        {
                            CollisionCtrl _subModel = AddCollisionCtrl();
                            // Stored entries are matched by value, so firidx and secidx select the
                            // group whose int value equals them.
                            _subModel.cbxFirstObject.SelectedValue = _item.firidx;
                            _subModel.cbxSecondObject.SelectedValue = _item.secidx;
                            // The action is looked up from the main window's resources by its
                            // stored index.
                            _subModel.cbxAction.SelectedObject = App.MainWin.resources.GetAction(_item.actidx);
                        }
                    }
                    else AddCollisionCtrl();
                }
                catch (Exception ex) { ErrorHandler.Handle(ex); }
            }));
        }

        Model.Level CurrentLevel;

        private CollisionCtrl AddCollisionCtrl()
        {
            CollisionCtrl _subModel = new CollisionCtrl();
            stkCollision.Children.Add(_subModel);
            // The row number is the panel's child count just after adding, e.g. with two rows the
            // new one shows "3"; numbers are not recomputed when a row is removed.
            _subModel.tbkRowNumber.Text = stkCollision.Children.Count.ToString();
            _subModel.SetItemsSource(GroupList);
            // Every row's add button appends a new row at the end of the panel, not after the row
            // that was clicked.
            _subModel.AddClick += AddCollisionCtrl_Click;
            _subModel.RemoveClick += RemoveCollisionCtrl_Click;
            return _subModel;
        }

        private void AddCollisionCtrl_Click(object sender, RoutedEventArgs e)
        {
            AddCollisionCtrl();
        }

        private void RemoveCollisionCtrl_Click(object sender, RoutedEventArgs e)
        {
            // The element removed is the event's sender, so a row's RemoveClick has to pass the
            // row itself as sender; removing every row makes Apply store an empty table.
            if (stkCollision.Children.Count > 0 && sender != null)
                stkCollision.Children.Remove(sender as UIElement);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The stored list is rebuilt from scratch in on-screen row order. A row without a
                // first group, second group or action is left out, as the blank row shown for an
                // empty table is.
                CurrentLevel.level.colidx.Clear();

                foreach (CollisionCtrl _item in stkCollision.Children)
                {
                    if (_item.cbxFirstObject.SelectedItem == null || _item.cbxSecondObject.SelectedItem == null ||
                        _item.cbxAction.SelectedObject == null)
                        continue;
                    // Each kept row yields one entry built from the two group ids and the action's
                    // Index.
                    CurrentLevel.level.colidx.Add(new CA3D_COLLISIONINDEX((int)_item.cbxFirstObject.SelectedValue, (int)_item.cbxSecondObject.SelectedValue,
                        _item.cbxAction.SelectedObject.Index));
                }
                // colmax comes from the level's collision id counter, not from the number of rows
                // kept.
                CurrentLevel.level.colmax = CurrentLevel.CollisionIDCounter;
                CurrentLevel.Update(CurrentLevel.level);
                NotifyCenter.ShowNotification("Notify_SetCollisionTableSuccess", titleID: "MessageBox_Notification");
                // The window closes only when every step succeeded; after an exception it stays
                // open with the rows intact.
                Close();
            }
            catch (Exception ex) { ErrorHandler.Handle(ex); }
        }
    }
}

/*
 * Lets the user pick an Animate3DType from a set of GifCtrl buttons and exposes the choice through
 * SelectedType. On first load the buttons are gathered into BtnList, which SetSelectedType
 * searches to highlight and scroll to the button for a given type. Clicks track the last chosen
 * button in PreButton so only one stays selected, and a double-click records the type and closes a
 * hosting FloatingWin.
 */
using CA3DCLR;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using ZalmeTor.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para AnimatorTypeCtrl.xaml
    /// </summary>
    public partial class AnimatorTypeCtrl : UserControl
    {
        private List<GifCtrl> BtnList = new List<GifCtrl>();
        private GifCtrl PreButton;

        public Animate3DType SelectedType = Animate3DType.None;

        public AnimatorTypeCtrl()
        {
            InitializeComponent();
        }

        private void GifCtrl_Click(object sender, MouseEventArgs e)
        {
            if (PreButton != (sender as GifCtrl))
            {
                PreButton?.UnSelect();
                PreButton = (sender as GifCtrl);
                SelectedType = (sender as GifCtrl).AnimatorType;
            }
        }

        private void GifCtrl_DoubleClick(object sender, MouseEventArgs e)
        {
            SelectedType = (sender as GifCtrl).AnimatorType;
            if (Parent is FloatingWin)
                (Parent as FloatingWin).Close();
        }

        public void SetSelectedType(Animate3DType selected)
        {
            SelectedType = selected;

            var sel = BtnList.Where(p => p.AnimatorType == selected).FirstOrDefault();
            if (sel != null)
            {
                PreButton?.UnSelect();
                sel.Select();
                PreButton = sel;
                sel.BringIntoView();
            }
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Filled only while empty, so reloading the control does not add the buttons twice;
            // before this runs, SetSelectedType can record a type but finds no button to
            // highlight.
            if (BtnList.Count == 0) Utils.FindChildList(BtnList, this);
        }
    }
}

/*
 * A WPF panel that edits a wheeled vehicle asset by reading and writing the CA3D_WHEELEDVEHICLE
 * object that the model's GetClass returns. SetWheeledVehicleObject must run first: it fills every
 * control from that object while Editing is true, so the change handlers fired by those
 * assignments do not write back half-loaded values. After that, most control events call Update,
 * which copies every control value back into the same object, rebuilds its vehicl, statyr and
 * dyntyr entries, and pushes the result to the model and the main window. StaticTyres and
 * DynamicTyres serve both as the list controls' item sources and as the source from which the
 * object's tyre lists are rebuilt.
 */
using CA3DCLR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for WheeledVehicleCtrl.xaml
    /// </summary>
    public partial class WheeledVehicleCtrl : UserControl
    {
        /// <summary>
        /// Set while controls are being filled so that Update ignores the change events this
        /// raises.
        /// </summary>
        private bool Editing = false;
        private MainWindow wnd;
        private CA3D_WHEELEDVEHICLE vehicleobj;
        private List<Model.Asset> StaticTyres = new List<Model.Asset>();
        private List<Model.Asset> DynamicTyres = new List<Model.Asset>();
        /// <summary>
        /// The model that owns vehicleobj; Update hands the edited object back to it under its
        /// existing name.
        /// </summary>
        private Model.WheeledVehicle vehicle;

        public WheeledVehicleCtrl(MainWindow mw)
        {
            InitializeComponent();
            this.wnd = mw;
        }

        public WheeledVehicleCtrl SetWheeledVehicleObject(Model.WheeledVehicle obj)
        {
            this.Editing = true;
            this.vehicle = obj;
            this.tbxName.Text = this.vehicle.Name;
            // The control edits this object in place, and Update later passes the same instance to
            // vehicle.Update.
            this.vehicleobj = (CA3D_WHEELEDVEHICLE)this.vehicle.GetClass();
            this.nudWVeDampin.Number = this.vehicleobj.tdampi;
            this.nudWVeSteLim.Number = this.vehicleobj.slimit;
            this.nudWVeSteSpe.Number = this.vehicleobj.sspeed;
            this.nudWVeStiffn.Number = this.vehicleobj.tstiff;
            this.nudWVeMaxEfo.Number = this.vehicleobj.maxefo;
            this.nudWVeTyreFr.Number = this.vehicleobj.tyrefr;
            this.nudWVeTyreCo.Number = this.vehicleobj.tyreco;
            this.nudWVeTyreRI.Number = this.vehicleobj.tyreri;
            this.nudWVeBreakF.Number = this.vehicleobj.breakf;
            this.nudWVeHandBr.Number = this.vehicleobj.handbr;
            this.nudWVeTyreRL.Number = this.vehicleobj.tyrerl;
            this.nudWVeTyreTC.Number = this.vehicleobj.tyretc;
            this.vecWVeRotati.Vector3 = this.vehicleobj.rotati;
            // Loads forwar as a plain combo box position, and Update writes SelectedIndex back the
            // same way, so the stored value depends on the order of the items in the combo box.
            this.cbxWVeForAxi.SelectedIndex = vehicleobj.forwar;
            this.astWVeVehicl.SelectedObject = this.wnd.resources.GetObject(this.vehicleobj.vehicl);
            // The local lists are cleared before they are refilled, so loading a second vehicle
            // into the same control does not keep tyres from the first one.
            this.StaticTyres.Clear();
            this.DynamicTyres.Clear();
            // Each stored entry is resolved to a mesh by its index and level; the add handlers
            // call GetMesh the same way, with Index and SceneIndex.
            foreach (CA3D_COBJECT o in this.vehicleobj.dyntyr)
                this.DynamicTyres.Add((Model.Asset)this.wnd.resources.GetMesh(o.index, o.level));
            foreach (CA3D_COBJECT o in this.vehicleobj.statyr)
                this.StaticTyres.Add((Model.Asset)this.wnd.resources.GetMesh(o.index, o.level));
            this.alcStaTyr.ItemsSource = this.StaticTyres;
            this.alcDynTyr.ItemsSource = this.DynamicTyres;
            this.Editing = false;
            return this;
        }

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }
        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        /// <summary>
        /// Writes every field on each call, not only the one that changed, so any handler can call
        /// it. It needs vehicle and vehicleobj to be set; if they are not, the exception is caught
        /// below. Any exception is reported through ErrorHandler and does not reach the WPF event
        /// dispatcher.
        /// </summary>
        private void Update()
        {
            try
            {
                if (!this.Editing)
                {
                    Model.ObjectGame obj = this.astWVeVehicl.SelectedObject as Model.ObjectGame;
                    this.vehicleobj.tdampi = (float)this.nudWVeDampin.Number;
                    this.vehicleobj.slimit = (float)this.nudWVeSteLim.Number;
                    this.vehicleobj.sspeed = (float)this.nudWVeSteSpe.Number;
                    this.vehicleobj.tstiff = (float)this.nudWVeStiffn.Number;
                    this.vehicleobj.maxefo = (float)this.nudWVeMaxEfo.Number;
                    this.vehicleobj.tyrefr = (float)this.nudWVeTyreFr.Number;
                    this.vehicleobj.tyreco = (float)this.nudWVeTyreCo.Number;
                    this.vehicleobj.tyreri = (float)this.nudWVeTyreRI.Number;
                    this.vehicleobj.breakf = (float)this.nudWVeBreakF.Number;
                    this.vehicleobj.handbr = (float)this.nudWVeHandBr.Number;
                    this.vehicleobj.tyrerl = (float)this.nudWVeTyreRL.Number;
                    this.vehicleobj.tyretc = (float)this.nudWVeTyreTC.Number;
                    this.vehicleobj.rotati = this.vecWVeRotati.Vector3;
                    this.vehicleobj.forwar = this.cbxWVeForAxi.SelectedIndex;
                    // With no vehicle asset selected, vehicl is reset to a default CA3D_COBJECT
                    // and the previous reference is dropped.
                    if (obj != null)
                        this.vehicleobj.vehicl = new CA3D_COBJECT(obj.Index, obj.SceneIndex, (int)obj.Type);
                    else
                        this.vehicleobj.vehicl = new CA3D_COBJECT();
                    // Both lists are rebuilt from the local lists in display order, so removals
                    // and additions made in the panel are stored in that same order.
                    this.vehicleobj.statyr.Clear();
                    this.vehicleobj.dyntyr.Clear();
                    foreach (Model.Asset ast in this.DynamicTyres)
                        this.vehicleobj.dyntyr.Add(new CA3D_COBJECT(ast.Index, ast.SceneIndex, (int)ast.AssetType));
                    foreach (Model.Asset ast in this.StaticTyres)
                        this.vehicleobj.statyr.Add(new CA3D_COBJECT(ast.Index, ast.SceneIndex, (int)ast.AssetType));
                    // The current Name is passed unchanged, because renaming is handled separately
                    // in TbxName_NameChanged.
                    this.vehicle.Update(vehicleobj, this.vehicle.Name);
                    this.wnd.Update(this.vehicle, true);
                }
            }
            catch (Exception e)
            {
                Source.ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Runs on every text change and is not guarded by Editing, so filling tbxName during
        /// loading also triggers a rename to the name the vehicle already has.
        /// </summary>
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                Source.ReferenceChecker.RenameAsset(this.vehicle, this.tbxName.Text);
            }
            catch (Exception ex)
            {
                Source.ErrorHandler.Handle(ex, true);
            }
        }
        /// <summary>
        /// These number handlers all simply re-run Update; a handler whose control Update does not
        /// read still causes a full write of the current values.
        /// </summary>
        private void NudWVeMaxAcc_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeMaxFVe_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeMaxBVe_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeSteSpe_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeSteLim_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeMaxSpr_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeMinSpr_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeDampin_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeStiffn_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeSteAng_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void AstWVeVehicl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.Update();
        }
        /// <summary>
        /// Removes the selected tyre, saves the change, then reassigns ItemsSource so the list
        /// control points at the edited list. If no tyre is selected, a warning is shown for 8000
        /// ms and nothing changes.
        /// </summary>
        private void BtnWVeDelDTy_Click(object sender, RoutedEventArgs e)
        {
            if (this.alcDynTyr.SelectedObject != null)
            {
                this.DynamicTyres.Remove(this.alcDynTyr.SelectedObject);
                this.Update();
                this.alcDynTyr.ItemsSource = this.DynamicTyres;
            }
            else
                Source.NotifyCenter.ShowMainMessage("Msg_SelectTyre", Source.MessageType.Warnning, 8000);
        }
        private void BtnWVeDelSTy_Click(object sender, RoutedEventArgs e)
        {
            if (this.alcStaTyr.SelectedObject != null)
            {
                this.StaticTyres.Remove(this.alcStaTyr.SelectedObject);
                this.Update();
                this.alcStaTyr.ItemsSource = this.StaticTyres;
            }
            else
                Source.NotifyCenter.ShowMainMessage("Msg_SelectTyre", Source.MessageType.Warnning, 8000);
        }
        /// <summary>
        /// Only assets of type StaticMesh are accepted, even though this list holds static tyres
        /// and the dynamic-tyre handler applies the same check.
        /// </summary>
        private void AstWVeSelSta_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.astWVeSelSta.SelectedObject != null)
            {
                Model.Asset ast = this.astWVeSelSta.SelectedObject;
                if (ast.AssetType == Source.ResourceType.StaticMesh)
                {
                    // Duplicates are matched by Index, SceneIndex and AssetType. For example,
                    // selecting the mesh with Index 3 and SceneIndex 0 twice adds it once, and the
                    // second selection makes no call to Update.
                    if (!this.StaticTyres.Any(p => p.Index == ast.Index &&
                                             p.SceneIndex == ast.SceneIndex &&
                                             p.AssetType == ast.AssetType))
                    {
                        // The added entry is fetched again from resources by Index and SceneIndex
                        // instead of reusing the selected object.
                        this.StaticTyres.Add((Model.Asset)this.wnd.resources.GetMesh(ast.Index, ast.SceneIndex));
                        this.Update();
                        this.alcStaTyr.ItemsSource = this.StaticTyres;
                    }
                }
            }
        }
        /// <summary>
        /// Same rules as the static-tyre handler: StaticMesh only, no duplicate by Index,
        /// SceneIndex and AssetType, then save and rebind alcDynTyr.
        /// </summary>
        private void AstWVeSelDyn_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.astWVeSelDyn.SelectedObject != null)
            {
                Model.Asset ast = this.astWVeSelDyn.SelectedObject;
                if (ast.AssetType == Source.ResourceType.StaticMesh)
                {
                    if (!this.DynamicTyres.Any(p => p.Index == ast.Index &&
                                             p.SceneIndex == ast.SceneIndex &&
                                             p.AssetType == ast.AssetType))
                    {
                        this.DynamicTyres.Add((Model.Asset)this.wnd.resources.GetMesh(ast.Index, ast.SceneIndex));
                        this.Update();
                        this.alcDynTyr.ItemsSource = this.DynamicTyres;
                    }
                }
            }
        }
        /// <summary>
        /// Checks Editing before calling Update, which applies the same check again.
        /// </summary>
        private void CbxWVeForAxi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.Editing)
                this.Update();
        }
        private void NudWVeTyreRL_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        private void NudWVeTyreTC_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            this.Update();
        }
        /// <summary>
        /// Also requires IsLoaded, so the vector control's change events are ignored until the
        /// control is in the visual tree.
        /// </summary>
        private void VecWVeRotati_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (!this.Editing && this.IsLoaded)
                this.Update();
        }
        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}

/*
 * Keeps two-way links between assets and carries out asset deletion and renaming in the editor.
 * Each Asset holds References, the assets it points to, tagged with the Property that holds the
 * link. It also holds Usages, the assets that point at it. AddProperty and DeleteProperty update
 * both sides together, and RemoveReferences drops an asset from the Usages of everything it
 * references. Deletion paths first compile any dependent action whose CompileCode flag is false.
 * They then delete unused assets at once and either show used ones in a UsageFrm or let their
 * users reset the links through IReferenceChecker. Names of deleted and renamed assets are
 * collected in static lists, which Save turns into .cast file deletions when Git support is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ZalmeTor.Model;
using ZalmeTor.Windows;
using CCodeEditorLib.Source;

namespace ZalmeTor.Source
{
    public static class ReferenceChecker
    {

        /// <summary>
        /// Names of assets whose .cast files Save deletes. The Delete paths add to it whether or
        /// not Git support is on, and without checking for duplicates. Only Save with Git support
        /// on empties it.
        /// </summary>
        private static List<string> RemovedList = new List<string>();
        /// <summary>
        /// Maps each asset's current name to the name it had before its first rename since the last
        /// Save, so Save deletes the file under that earliest name.
        /// </summary>
        private static Dictionary<string, string> RenamedList = new Dictionary<string, string>();
        /// <summary>
        /// Must be set through SetResource before AddProperty runs, because AddProperty resolves a
        /// type and index pair to an Asset through it.
        /// </summary>
        private static Resources resources;
        public static void SetResource(Resources res)
        {
            resources = res;
        }
        /// <summary>
        /// Removes the links that Usage holds through prop, matched on Name, Index and SubName,
        /// together with the mirror entries in each target's Usages. With type left at None, every
        /// target linked by that property is unlinked. Otherwise only the target whose type, index
        /// and scene index equal type, index and sindex is unlinked.
        /// </summary>
        public static void DeleteProperty(this Asset Usage, Property prop, ResourceType type = ResourceType.None, int index = -1, int sindex = -1)
        {
            if (Usage.References != null)
            {
                List<UsageReference> list;
                if (type == ResourceType.None)
                {
                    list = (from p in Usage.References where p.Property.Name == prop.Name && p.Property.Index == prop.Index && p.Property.SubName == prop.SubName select p).ToList();
                } 
                else
                {
                    list = (from p in Usage.References where p.Property.Name == prop.Name && p.Property.Index == prop.Index && p.Property.SubName == prop.SubName && p.Object.AssetType == type && p.Object.Index == index && p.Object.SceneIndex == sindex select p).ToList();
                }
                if (list != null)
                {
                    // list is a separate list built by ToList, so removing entries from
                    // Usage.References inside this loop does not disturb the enumeration.
                    foreach (UsageReference p in list)
                    {
                        if (p.Object.Usages != null)
                        {
                            // Matches are gathered first and removed afterwards, because a List
                            // cannot be changed while foreach walks it.
                            List<UsageReference> delirem = new List<UsageReference>();
                            foreach (UsageReference u in p.Object.Usages)
                            {
                                // The mirror entry is identified by the owning asset's type, index
                                // and scene index plus the same property fields, not by object
                                // identity.
                                if (u.Object.AssetType == Usage.AssetType && u.Object.Index == Usage.Index && u.Object.SceneIndex == Usage.SceneIndex && 
                                    u.Property.Name == prop.Name && u.Property.SubName == prop.SubName && u.Property.Index == prop.Index)
                                    delirem.Add(u);
                            }
                            foreach (UsageReference u in delirem)
                                p.Object.Usages.Remove(u);
                        }
                        Usage.References.Remove(p);
                    }
                }
            }
        }

        /// <summary>
        /// Points usage's property prop at the asset found by type, idx and lidx, replacing
        /// whatever that property pointed at before. An idx of -1, or a lookup that returns null,
        /// leaves both sides untouched, so -1 serves as the no-asset value.
        /// </summary>
        public static void AddProperty(this Asset usage, Property prop, ResourceType type, int idx, int lidx = -1)
        {
            if (idx == -1) return;
            Asset obj = resources.GetAsset(type, idx, lidx);
            if (obj == null) return;
            UsageReference reference = null;
            if (usage.References != null)
                reference = usage.References.Where(p => p.Property.Name == prop.Name && p.Property.Index == prop.Index && p.Property.SubName == prop.SubName).FirstOrDefault();
            if (reference == null)
            {
                if (usage.References == null) usage.References = new List<UsageReference>();
                usage.References.Add(new UsageReference(obj, prop));
            }
            else
            {
                // On retargeting, the back link in the old target's Usages is removed first: that
                // is the first entry with the same property name and this asset. The break stops
                // the enumeration right after the removal. If the property already points at obj,
                // the method returns without touching either side.
                if (reference.Object != obj)
                {
                    foreach (UsageReference r in reference.Object.Usages)
                    {
                        if (r.Property.Name == prop.Name && r.Object == usage)
                        {
                            reference.Object.Usages.Remove(r);
                            break;
                        }
                    }
                    reference.Object = obj;
                }
                else
                    return;
            }
            // The new back link goes into obj.Usages; a null list is created first.
            if (obj.Usages == null)
            {
                obj.Usages = new List<UsageReference>();
                obj.Usages.Add(new UsageReference(usage, prop));
            }
            else if (obj.Usages.Count == 0)
            {
                obj.Usages.Add(new UsageReference(usage, prop));
            }
            else
            {
                foreach (UsageReference r in obj.Usages)
                {
                    if (r.Object != usage || r.Property.Name != prop.Name)
                    {
                        obj.Usages.Add(new UsageReference(usage, prop));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops every back link that asset left in the Usages of the assets it references, matched
        /// by object identity. asset.References itself is left as it is.
        /// </summary>
        private static void RemoveReferences(Asset asset)
        {
            if (asset.References != null && asset.References.Count > 0)
            {
                foreach (UsageReference p in asset.References)
                {
                    if (p.Object.Usages != null)
                    {
                        List<UsageReference> delirem = new List<UsageReference>();
                        foreach (UsageReference u in p.Object.Usages)
                        {
                            if (u.Object == asset)
                                delirem.Add(u);
                        }
                        foreach (UsageReference u in delirem)
                            p.Object.Usages.Remove(u);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the name is unchanged. Otherwise each action
        /// using the asset is flagged for recompilation and has the old name replaced in its C#
        /// source. The rename is then recorded in RenamedList, applied, and pushed to the main
        /// window and to MainWindow.EVNEBEX.
        /// </summary>
        public static bool RenameAsset(Asset asset, string new_name)
        {
            if (asset.Name != new_name)
            {
                if (asset.Usages != null && asset.Usages.Count > 0)
                {
                    foreach (UsageReference refps in asset.Usages)
                    {
                        if (refps.Object is ActionGame)
                        {
                            ActionGame act = refps.Object as ActionGame;
                            act.CompileCode = false;
                            if (!string.IsNullOrEmpty(act.CSCode))
                                TextUtils.RenameVariableInString(ref act.CSCode, asset.Name, new_name);
                        }
                    }
                }
                // Chained renames keep the first name. Renaming A to B stores B→A. A later rename
                // of B to C removes B and stores C→A, so Save deletes A.cast.
                string renamed = asset.Name;
                if(asset.Name != null && RenamedList.ContainsKey(asset.Name))
                {
                    renamed = RenamedList[asset.Name];
                    RenamedList.Remove(asset.Name);
                }
                RenamedList.Add(new_name, renamed);
                //Save oldName for remove from git
                asset.Name = new_name;
                App.MainWin.Update(asset, true);
                MainWindow.EVNEBEX.UpdateAssetName_CA3D(asset.Index, asset.SceneIndex, (int)asset.AssetType, asset.Name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compiles, through BuildFrm.CompileAction, every Action-type user of the asset whose
        /// CompileCode flag is false. One local error string is shared across all these compiles.
        /// </summary>
        private static void CheckActions(Asset asset)
        {
            if (asset.Usages != null && asset.Usages.Count != 0)
            {
                string error = "";
                for (int idx = 0, idxc = asset.Usages.Count; idx < idxc; idx++)
                {
                    UsageReference reference = asset.Usages[idx];
                    if (reference.Object.AssetType == ResourceType.Action)
                    {
                        if ((reference.Object as ActionGame).CompileCode == false)
                            BuildFrm.CompileAction(reference.Object as ActionGame, ref error);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one asset after a Yes/No confirmation, refusing locked or non-deletable assets
        /// with a message. An asset nothing uses is unlinked, removed from the main window and
        /// queued in RemovedList, and the method returns true. A still-used asset is instead shown
        /// in a UsageFrm and left in place, and the method returns false.
        /// </summary>
        public static bool Delete(Asset asset)
        {
            if (!asset.CanDelete || asset.Lock)
            {
                NotifyCenter.ShowMainMessage("Msg_NotDeletable", MessageType.Error, 8000);
                return false;
            }
            var result = NotifyCenter.ShowQuestion(string.Format(NotifyCenter.GetString("Question_SureDelete"), asset.DisplayName), "MessageBox_Warning", MessageButton.YesNo);
            if (result != MessageResult.Yes)
                return false;
            CheckActions(asset);
            if (asset.Usages == null || asset.Usages.Count == 0)
            {
                RemoveReferences(asset);
                App.MainWin.DeleteAsset(asset);
                RemovedList.Add(asset.Name);
                NotifyCenter.ShowMainMessage("Msg_ItemsRemoved", MessageType.LightMessage, 8000);
                return true;
            }
            else
            {
                List<Asset> assets = new List<Asset>();
                assets.Add(asset);
                UsageFrm usageFrm = new UsageFrm(assets, false);
                usageFrm.Owner = App.MainWin;
                usageFrm.Show();
                return false;
            }
        }
        /// <summary>
        /// Deletes without prompting. An unused asset is only unlinked; a used one first has every
        /// user reset its link through SetDefault. Both are then removed from the main window, but
        /// the name is not queued in RemovedList. Returns false on every path.
        /// </summary>
        public static bool DeleteWithoutMessageAndUseDefault(Asset asset)
        {
            List<Asset> assets = new List<Asset>();
            if (asset == null || !asset.CanDelete || asset.Lock)
            {
                return false;
            }
            CheckActions(asset);
            if (asset.Usages == null || asset.Usages.Count == 0)
            {
                RemoveReferences(asset);
            }
            else
            {
                assets.Add(asset);
            }
            if (assets.Count > 0)
                SetDefault(assets);
            App.MainWin.DeleteAsset(asset);
            return false;
        }
        /// <summary>
        /// Batch deletion with one optional prompt; null, locked and non-deletable entries are
        /// skipped. Assets without users are unlinked and deleted together in one DeleteAssets
        /// call. Assets still in use go to a UsageFrm, unless usedefault is set. In that case,
        /// those used only by non-action assets are reset and deleted through SetDefaultAndDelete,
        /// while those used by any action still go to the dialog. Returns false on every path.
        /// </summary>
        public static bool Delete(List<Asset> assets, bool ask = true, bool usedefault = false)
        {
            if (assets.Count > 0)
            {
                List<Asset> normal = new List<Asset>();
                List<Asset> usaged = new List<Asset>();
                if (ask)
                {
                    var result = NotifyCenter.ShowQuestion("Question_SureAllDelete", "MessageBox_Question", MessageButton.YesNo);
                    if (result != MessageResult.Yes)
                        return false;
                }
                foreach (Asset asset in assets)
                {
                    if (asset == null || !asset.CanDelete || asset.Lock)
                    {
                        continue;
                    }
                    CheckActions(asset);
                    if (asset.Usages == null || asset.Usages.Count == 0)
                    {
                        RemoveReferences(asset);
                        usaged.Add(asset);
                    }
                    else
                    {
                        normal.Add(asset);
                    }
                }
                if (usaged.Count > 0)
                {
                    App.MainWin.DeleteAssets(usaged);
                    foreach (Asset ass in usaged)
                        RemovedList.Add(ass.Name);
                    NotifyCenter.ShowMainMessage("Msg_ItemsRemoved", MessageType.LightMessage, 8000);
                }
                if (normal.Count > 0)
                {
                    if (usedefault)
                    {
                        // Usages is non-null for every entry here, since only assets with at least
                        // one usage were put into normal.
                        List<Asset> or = normal.Where(p => p.Usages.Any(d => d.Object.AssetType == ResourceType.Action)).ToList();
                        List<Asset> nor = normal.Where(p => !p.Usages.Any(d => d.Object.AssetType == ResourceType.Action)).ToList();
                        if (nor != null && nor.Count > 0)
                            SetDefaultAndDelete(nor, false);
                        if (or != null && or.Count > 0)
                        {
                            UsageFrm usageFrm = new UsageFrm(or, false);
                            usageFrm.Owner = App.MainWin;
                            usageFrm.Show();
                        }
                    }
                    else
                    {
                        UsageFrm usageFrm = new UsageFrm(normal, false);
                        usageFrm.Owner = App.MainWin;
                        usageFrm.Show();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compiles pending actions for all assets before any link changes. Then, for each asset,
        /// it unlinks its references and has every user drop its reference through
        /// RefrenceDeleting, flagging action users for recompilation. Finally all names are queued
        /// in RemovedList and the assets are deleted in one DeleteAssets call.
        /// </summary>
        public static void SetDefaultAndDelete(List<Asset> assets, bool force = false)
        {
            foreach (Asset asset in assets)
                CheckActions(asset);
            foreach (Asset asset in assets)
            {
                RemoveReferences(asset);
                if (asset.Usages != null && asset.Usages.Count > 0)
                {
                    foreach (UsageReference useref in asset.Usages)
                    {
                        // Each user object is cast to IReferenceChecker, so every asset kind that
                        // can hold a reference has to implement it.
                        if (useref.Object is ActionGame)
                            (useref.Object as ActionGame).CompileCode = false;
                        (useref.Object as IReferenceChecker).RefrenceDeleting(useref);
                    }
                }
            }
            foreach (Asset asset in assets)
                RemovedList.Add(asset.Name);
            App.MainWin.DeleteAssets(assets);
            NotifyCenter.ShowMainMessage("Msg_ItemsRemoved", MessageType.LightMessage, 8000);
        }

        /// <summary>
        /// Same unlinking and user reset as SetDefaultAndDelete, but the assets are neither queued
        /// in RemovedList nor deleted; DeleteWithoutMessageAndUseDefault deletes them itself after
        /// this call.
        /// </summary>
        public static void SetDefault(List<Asset> assets)
        {
            foreach (Asset asset in assets)
                CheckActions(asset);
            foreach (Asset asset in assets)
            {
                RemoveReferences(asset);
                if (asset.Usages != null && asset.Usages.Count > 0)
                {
                    foreach (UsageReference useref in asset.Usages)
                    {
                        if (useref.Object is ActionGame)
                            (useref.Object as ActionGame).CompileCode = false;
                        (useref.Object as IReferenceChecker).RefrenceDeleting(useref);
                    }
                }
            }
        }

        /// <summary>
        /// With Git support on, deletes AssetDirectory\name.cast for every queued deleted name and
        /// for the first name of every renamed asset, skipping files that do not exist. It then
        /// empties both lists. With Git support off, both lists are kept.
        /// </summary>
        public static void Save()
        {
            if (App.SupportGit)
            {
                foreach (string name in RemovedList)
                {
                    string assetname = CA3DFile.AssetDirectory + "\\" + name + ".cast";
                    if (File.Exists(assetname))
                        File.Delete(assetname);
                }
                foreach (var item in RenamedList)
                {
                    string assetname = CA3DFile.AssetDirectory + "\\" + item.Value + ".cast";
                    if (File.Exists(assetname))
                        File.Delete(assetname);
                }
                RemovedList.Clear();
                RenamedList.Clear();
            }
        }

        /// <summary>
        /// Queues a name once; a name already queued is ignored, and nothing is queued when Git
        /// support is off.
        /// </summary>
        public static void AddToDeleteList(string name)
        {
            if (App.SupportGit)
            {
                if (!RemovedList.Any(p => p == name))
                    RemovedList.Add(name);
            }
        }

        public static void AddToDeleteList(List<Asset> assets)
        {
            if (App.SupportGit)
            {
                foreach (Asset item in assets)
                {
                    if (!RemovedList.Any(p => p == item.Name))
                        RemovedList.Add(item.Name);
                }
            }
        }

        /// <summary>
        /// List.Remove drops only the first matching entry, so a name that the Delete paths queued
        /// twice stays queued once.
        /// </summary>
        public static void RemoveFromDeleteList(string name)
        {
            if (App.SupportGit)
                RemovedList.Remove(name);
        }

        public static void RemoveFromDeleteList(List<Asset> assets)
        {
            if (App.SupportGit)
            {
                foreach (Asset item in assets)
                    RemovedList.Remove(item.Name);
            }
        }
    }
}

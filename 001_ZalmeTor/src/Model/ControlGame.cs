/*
 * Holds two asset models. ControlGame is the base for on-screen controls; it adds only a
 * ControlType and has a copy constructor for the identifying fields. FileGame describes a game
 * file through a CA3D_FILE record plus the indices of the variables and lists attached to it.
 * AddVariable, DeleteVariable, AddList and DeleteList keep the engine, ReferenceChecker and the
 * two local lists in step. Each reference is tagged with SubName vidx or lidx so that deletion and
 * renumbering can tell the two kinds apart.
 */
using System;
using System.Collections.Generic;
using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable]
    public class ControlGame : Asset
    {
        public ControlType Type;
        public ControlGame() { }
        /// <summary>
        /// Copies Type, AssetType, Index and Icon only; Name, SceneIndex and any record are not
        /// copied.
        /// </summary>
        public ControlGame(ControlGame control)
        {
            Type = control.Type;
            AssetType = control.AssetType;
            Index = control.Index;
            Icon = control.Icon;
        }
    }

    [Serializable]
    public class FileGame : Asset, IReferenceChecker
    {
        public string Path;
        public bool UseCurPath;
        /// <summary>
        /// Holds indices of attached lists and variables. Duplicates are not prevented, and
        /// List.Remove drops only the first match.
        /// </summary>
        public List<int> lists;
        public List<int> variables;
        public CA3DCLR.CA3D_FILE file;

        /// <summary>
        /// Always creates a new engine record by passing -1 and keeps the returned Index. The file
        /// name is also used as Name.
        /// </summary>
        public FileGame(string n, string e, string ap, string wp, bool ca, bool cw)
        {
            Name = n;
            lists = new List<int>();
            variables = new List<int>();
            Icon = @"..\Image\FileDoc.png";
            AssetType = ResourceType.GameFile;

            file = new CA3DCLR.CA3D_FILE();
            file.cpatha = ca;
            file.cpathw = cw;
            file.finame = n;
            file.extent = e;
            file.pathan = ap;
            file.pathwi = wp;

            Index = MainWindow.EVNEBEX.UpdateFile_CA3D(-1, file);
        }

        /// <summary>
        /// Replays the stored indices into the engine and ReferenceChecker without changing either
        /// list. AddVariable and AddList, by contrast, also append to the list.
        /// </summary>
        public void AddAllVariablesAndLists()
        {
            foreach (var item in variables)
            {
                MainWindow.EVNEBEX.AddDeleteFileVariable_CA3D(Index, item, true);
                ReferenceChecker.AddProperty(this, new Property(item, "subvariable", "Variable", "vidx"), ResourceType.Variable, item);
            }
            if (lists != null)
            {
                foreach (var item in lists)
                {
                    MainWindow.EVNEBEX.AddDeleteFileList_CA3D(Index, item, true);
                    ReferenceChecker.AddProperty(this, new Property(item, "subvariable", "List", "lidx"), ResourceType.List, item);
                }
            }
        }

        public void Update(string n, string e, string ap, string wp, bool ca, bool cw)
        {
            Name = n;
            file.cpatha = ca;
            file.cpathw = cw;
            file.finame = n;
            file.extent = e;
            file.pathan = ap;
            file.pathwi = wp;
            MainWindow.EVNEBEX.UpdateFile_CA3D(Index, file);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetFile_CA3D(Index, file);
            return file;
        }
        public override object GetClassWithoutUpdate()
        {
            return file;
        }

        /// <summary>
        /// Copies the file fields from obj.Tag, which is cast to FileGame, rather than from
        /// obj.Main. A null Tag leaves everything unchanged.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            if (obj.Tag != null)
            {
                var game = obj.Tag as FileGame;
                file.cpatha = game.file.cpatha;
                file.cpathw = game.file.cpathw;
                file.finame = game.file.finame;
                file.extent = game.file.extent;
                file.pathan = game.file.pathan;
                file.pathwi = game.file.pathwi;
                MainWindow.EVNEBEX.UpdateFile_CA3D(Index, file);
                AddToSaveList();
                // ToArray is needed because DeleteVariable and DeleteList remove from the list
                // being looped over. Enumerating the list directly while it changes would throw.
                foreach (var item in variables.ToArray())
                    DeleteVariable(item);
                foreach (var item in lists.ToArray())
                    DeleteList(item);
                variables.Clear();
                lists.Clear();
                // The lists are empty at this point, so they end up holding exactly the source's
                // indices in its order.
                foreach (var item in game.variables)
                    AddVariable(item);
                foreach (var item in game.lists)
                    AddList(item);
            }
        }

        public void AddVariable(int idx)
        {
            variables.Add(idx);
            MainWindow.EVNEBEX.AddDeleteFileVariable_CA3D(Index, idx, true);
            // The Property carries the variable index plus SubName vidx, which RefrenceDeleting
            // and UpdateReferences use to recognise it. DeleteVariable builds the same Property to
            // remove it.
            ReferenceChecker.AddProperty(this, new Property(idx, "subvariable", "Variable", "vidx"), ResourceType.Variable, idx);
        }
        public void DeleteVariable(int idx)
        {
            variables.Remove(idx);
            MainWindow.EVNEBEX.AddDeleteFileVariable_CA3D(Index, idx, false);
            ReferenceChecker.DeleteProperty(this, new Property(idx, "subvariable", "Variable", "vidx"));
        }
        public void AddList(int idx)
        {
            lists.Add(idx);
            MainWindow.EVNEBEX.AddDeleteFileList_CA3D(Index, idx, true);
            ReferenceChecker.AddProperty(this, new Property(idx, "subvariable", "List", "lidx"), ResourceType.List, idx);
        }
        public void DeleteList(int idx)
        {
            lists.Remove(idx);
            MainWindow.EVNEBEX.AddDeleteFileList_CA3D(Index, idx, false);
            ReferenceChecker.DeleteProperty(this, new Property(idx, "subvariable", "List", "lidx"));
        }
        /// <summary>
        /// Empty because references are registered one at a time in AddVariable, AddList and
        /// AddAllVariablesAndLists.
        /// </summary>
        public void CheckReference()
        {

        }
        /// <summary>
        /// Drops the deleted index from the matching local list and from the engine. The file
        /// record itself is not pushed.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            if (usage.Property.SubName == "vidx")
            {
                variables.Remove(usage.Property.Index);
                MainWindow.EVNEBEX.AddDeleteFileVariable_CA3D(Index, usage.Property.Index, false);
            }
            else if (usage.Property.SubName == "lidx")
            {
                lists.Remove(usage.Property.Index);
                MainWindow.EVNEBEX.AddDeleteFileList_CA3D(Index, usage.Property.Index, false);
            }
        }

        /// <summary>
        /// Property.Index is the old index and Object.Index the new one. If variable 4 becomes 7,
        /// variables loses 4 and gains 7, and the engine is told to drop 4 and add 7. The file
        /// record is pushed afterwards in every case.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            file = obj as CA3DCLR.CA3D_FILE;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference item in References)
                {
                    // Swaps the old index for the new one in the engine and in the local lists.
                    if (item.Property.SubName == "vidx")
                    {
                        variables?.Remove(item.Property.Index);
                        variables?.Add(item.Object.Index);
                        MainWindow.EVNEBEX.AddDeleteFileVariable_CA3D(Index, item.Property.Index, false);
                        MainWindow.EVNEBEX.AddDeleteFileVariable_CA3D(Index, item.Object.Index, true);
                    }
                    else if (item.Property.SubName == "lidx")
                    {
                        lists?.Remove(item.Property.Index);
                        lists?.Add(item.Object.Index);
                        MainWindow.EVNEBEX.AddDeleteFileList_CA3D(Index, item.Property.Index, false);
                        MainWindow.EVNEBEX.AddDeleteFileList_CA3D(Index, item.Object.Index, true);
                    }
                }
            }
            MainWindow.EVNEBEX.UpdateFile_CA3D(Index, file);
        }
    }
}

/*
 * Editor wrapper for an engine list struct. Unlike the scene objects it derives from Asset
 * directly, addresses the engine by Index alone without a SceneIndex, and tracks no references.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [System.Serializable]
    public class ListGame : Asset, IReferenceChecker
    {
        public CA3D_LIST list;

        /// <summary>
        /// Sets only the icon and an empty struct; AssetType and Index keep their defaults.
        /// </summary>
        public ListGame()
        {
            Icon = "..\\Image\\ListDoc.png";
            list = new CA3D_LIST();
        }

        public ListGame(int i, string n)
        {
            Index = i;
            Name = n;
            AssetType = ResourceType.List;
            Icon = "..\\Image\\ListDoc.png";

            list = new CA3D_LIST();
            // The new list is sent with index -1; Index stays the i given by the caller.
            MainWindow.EVNEBEX.UpdateList_CA3D(-1, list);
        }

        public void Update()
        {
            MainWindow.EVNEBEX.UpdateList_CA3D(Index, list);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetList_CA3D(Index, list);
            return list;
        }

        public override object GetClassWithoutUpdate()
        {
            return list;
        }

        public override void SetClass(TagClass obj)
        {
            list = Utils.Clone(obj.Main as CA3D_LIST);
            MainWindow.EVNEBEX.UpdateList_CA3D(Index, list);
            AddToSaveList();
        }

        public void CheckReference() { }

        public void RefrenceDeleting(UsageReference usage) { }

        /// <summary>
        /// The reference list is neither stored in References nor applied; the struct is only
        /// replaced and pushed.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            list = obj as CA3D_LIST;
            MainWindow.EVNEBEX.UpdateList_CA3D(Index, list);
        }
    }
}

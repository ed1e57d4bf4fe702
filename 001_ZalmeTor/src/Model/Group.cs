/*
 * Models a scene group whose members are stored as CA3D_COBJECT entries (index and level) in the
 * @object list of a CA3D_GROUP struct, mirrored to MainWindow.EVNEBEX by Index and SceneIndex.
 * CheckReference registers each member as an Object reference. RefrenceDeleting removes a deleted
 * object from the members, and UpdateReferences rebuilds the member list from the reference list.
 * Update, SetClass and UndoRedoOperation each push the struct and mark the group for saving.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Group : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_GROUP group;
        #region Constructors
        /// <summary>
        /// Index comes from EVNEBEX only when i is -1 or -3, and in both cases -1 is what gets
        /// sent. Any other i becomes Index with nothing sent and no reference or undo entry made.
        /// </summary>
        public Group(int i,int l, string n, float x,float y,float z)
        {          
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Group;
            AssetType = ResourceType.Group;
            Icon = "..\\Image\\GroupDoc.png";
            group = new CA3DCLR.CA3D_GROUP();
            group.positi= new CA3DCLR.CA3D_VEC3(x,y,z);
            if (i == -1 || i == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateGroup_CA3D(-1, SceneIndex, group);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }
        #endregion
        public void Update(CA3DCLR.CA3D_GROUP l, string name)
        {
            Name = name;
            group = l;
            MainWindow.EVNEBEX.UpdateGroup_CA3D(Index, SceneIndex, group);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetGroup_CA3D(Index, SceneIndex, group);
            PreObject = Utils.Clone<CA3DCLR.CA3D_GROUP>(group);
            return group;
        }
        public override object GetClassWithoutUpdate()
        {
            return group;
        }
        public override void SetClass(TagClass obj)
        {
            group = Utils.Clone<CA3DCLR.CA3D_GROUP>(obj.Main as CA3DCLR.CA3D_GROUP);
            MainWindow.EVNEBEX.UpdateGroup_CA3D(Index, SceneIndex, group);
            AddToSaveList();
        }

        /// <summary>
        /// Registers one Object reference per member, numbered 0, 1, 2 in list order and carrying
        /// the member's index and level; a null or empty list registers nothing.
        /// </summary>
        public void CheckReference()
        {
            if (group.@object != null && group.@object.Count > 0)
            {
                int i = 0;
                foreach (var item in group.@object)
                    ReferenceChecker.AddProperty(this, new Property(i++, "object", "Objects", ""), ResourceType.Object, item.index, item.level);
            }
        }

        /// <summary>
        /// Re-reads the group, then removes every member whose index and level both match the
        /// deleted object. For example, members (3,0) and (5,1) minus object (5,1) leave (3,0).
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetGroup_CA3D(Index, SceneIndex, group);
            var member = usage.Object.GetCA3DObject();
            if (group.@object != null) group.@object.RemoveAll(o => o.index == member.index && o.level == member.level);
            MainWindow.EVNEBEX.UpdateGroup_CA3D(Index, SceneIndex, group);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            group = obj as CA3DCLR.CA3D_GROUP;
            MainWindow.EVNEBEX.UpdateGroup_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_GROUP);
            AddToSaveList();
        }

        /// <summary>
        /// If there are any references, the member list is cleared and rebuilt in reference order,
        /// keeping only entries whose property is named "object". With none, obj's list is sent as
        /// it is.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References= reference;
            group = obj as CA3DCLR.CA3D_GROUP;
            if (References != null && References.Count > 0)
            {
                if (group.@object == null) group.@object = new List<CA3DCLR.CA3D_COBJECT>();
                group.@object.Clear();
                foreach (var item in References)
                    if (item.Property.Name == "object") group.@object.Add(item.Object.GetCA3DObject());
            }
            MainWindow.EVNEBEX.UpdateGroup_CA3D(Index, SceneIndex, group);
        }
    }
}

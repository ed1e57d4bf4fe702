/*
 * Keeps an editor copy of a static mesh in step with the engine through MainWindow.EVNEBEX calls.
 * Construction either reads an existing mesh or has the engine add a new one, then registers its
 * material references and an Add undo step. Edits go from the mesh field to the engine, while
 * GetClass goes the other way and snapshots the result into PreObject. Material references are
 * keyed by their position in the engine's material list, so registering, clearing and remapping
 * all use the same slot numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    /// <summary>
    /// Editor-side mirror of a static mesh held by the native engine; Index and SceneIndex address
    /// it there, so both must stay set before any EVNEBEX call.
    /// </summary>
    [Serializable()]
    public class Mesh : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Filled in place by the Get calls, so it is allocated in the constructor before any of
        /// them runs.
        /// </summary>
        public CA3DCLR.CA3D_MESH mesh;

        public Mesh(int i, int l)
        {
            Index = i;
            SceneIndex = l;
            Type = ObjectType.StaticMesh;
            AssetType = ResourceType.StaticMesh;
            Icon = "..\\Image\\MeshDoc.png";

            mesh = new CA3DCLR.CA3D_MESH();
            // A non-negative index names a mesh that already exists in the engine, so its data is
            // read; otherwise the engine adds a mesh and the index it returns is kept.
            if (Index > -1) 
            {
                MainWindow.EVNEBEX.GetMesh_CA3D(Index, SceneIndex, mesh);
                CheckReference();

                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
            {
                Index = MainWindow.EVNEBEX.AddStaticMesh_CA3D(SceneIndex);
                CheckReference();

                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }

            // On the add path the mesh is filled only by the GetClass call made while building the
            // undo argument, so the name read here comes from that engine read.
            Name = mesh.nameom;
        }
        public void Update(CA3DCLR.CA3D_MESH m)
        {
            Name = m.nameom;
            mesh = m;
            MainWindow.EVNEBEX.UpdateMesh_CA3D(Index, SceneIndex, mesh);
            CheckReference();

            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        #region Memory
        /// <summary>
        /// Refreshes mesh from the engine, stores a deep copy as PreObject and returns the live
        /// object, so later edits to the returned value change mesh but not the snapshot.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetMesh_CA3D(Index, SceneIndex, mesh);
            PreObject = Utils.Clone(mesh);
            Name = mesh.nameom;
            return mesh;
        }
        public override object GetClassWithoutUpdate() { return mesh; }
        public override void SetClass(TagClass obj)
        {
            mesh = Utils.Clone(obj.Main as CA3DCLR.CA3D_MESH);
            MainWindow.EVNEBEX.UpdateMesh_CA3D(Index, SceneIndex, mesh);

            AddToSaveList();
        }
        #endregion

        #region ReferenceChecker
        /// <summary>
        /// Registers one reference per engine material slot, numbered by position; for example,
        /// slots holding materials 4, 0 and 7 become properties 0, 1 and 2 that point at those
        /// materials.
        /// </summary>
        public void CheckReference()
        {
            List<CA3DCLR.CA3D_MATERIAL_MESH> list = new List<CA3DCLR.CA3D_MATERIAL_MESH>();
            MainWindow.EVNEBEX.GetMeshMaterialList_CA3D(Index, SceneIndex, list);
            if (list != null && list.Count>0)
            {
                int i = 0;
                foreach (CA3DCLR.CA3D_MATERIAL_MESH m in list)
                    ReferenceChecker.AddProperty(this, new Property(i++, "materials", "Materials List", ""), ResourceType.Material, m.indexv);
            }
        }
        public void RefrenceDeleting(UsageReference usage)
        {
            if (usage.Property.Name == "materials")
            {
                List<CA3DCLR.CA3D_MATERIAL_MESH> list = new List<CA3DCLR.CA3D_MATERIAL_MESH>();
                MainWindow.EVNEBEX.GetMeshMaterialList_CA3D(Index, SceneIndex, list);
                // The slot number must fall inside the current list: a property index of 3 against
                // a three-entry list is ignored, while index 2 resets that slot to material 0.
                if (list != null && list.Count > 0 && usage.Property.Index>-1 && usage.Property.Index<list.Count)
                {
                    MainWindow.EVNEBEX.UpdateMeshMaterial_CA3D(Index, SceneIndex, usage.Property.Index,0);
                    AddToSaveList();
                }
            }
        }
        #endregion

        #region IOperation
        public void UndoRedoOperation(object obj)
        {
            mesh = obj as CA3DCLR.CA3D_MESH;
            MainWindow.EVNEBEX.UpdateMesh_CA3D(Index, SceneIndex, mesh);

            AddToSaveList();
        }
        #endregion

        #region ContentComparer
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            mesh = obj as CA3DCLR.CA3D_MESH;

            if (References != null && References.Count > 0)
            {
                List<CA3DCLR.CA3D_MATERIAL_MESH> list = new List<CA3DCLR.CA3D_MATERIAL_MESH>();
                MainWindow.EVNEBEX.GetMeshMaterialList_CA3D(Index, SceneIndex, list);

                // Each materials reference rebinds its slot to the referenced object's Index
                // before the whole mesh is pushed below.
                foreach (UsageReference u in References)
                {
                    if (u.Property.Name == "materials")
                    {
                        if (list != null && list.Count > 0 && u.Property.Index > -1 && u.Property.Index < list.Count)
                            MainWindow.EVNEBEX.UpdateMeshMaterial_CA3D(Index, SceneIndex, u.Property.Index,u.Object.Index);
                    }
                }
            }
            MainWindow.EVNEBEX.UpdateMesh_CA3D(Index, SceneIndex, mesh); //change xml
        }
        #endregion
    }
}

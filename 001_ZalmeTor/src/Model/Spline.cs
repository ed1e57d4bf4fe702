/*
 * Models a spline object in a scene, holding its data in a CA3D_SPLINE struct that is sent to
 * MainWindow.EVNEBEX by Index and SceneIndex. Update pushes the struct and records an undo step.
 * GetClass re-reads it and keeps a Utils.Clone in PreObject, and SetClass and UndoRedoOperation
 * push restored states. The reference hooks register and clear nothing, so a spline takes no part
 * in reference tracking.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Spline : ObjectGame, IReferenceChecker , IOperation
    {
        public CA3DCLR.CA3D_SPLINE spline;
        #region Constructors
        /// <summary>
        /// As with Group, -1 is sent whether i is -1 or -3, and the returned value becomes Index.
        /// Any other i is used as Index with nothing sent.
        /// </summary>
        public Spline(int i,int l, string n, float x,float y,float z)
        {          
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Spline;
            AssetType = ResourceType.Spline;
            Icon = "..\\Image\\SplineDoc.png";
            spline = new CA3DCLR.CA3D_SPLINE();
            spline.positi= new CA3DCLR.CA3D_VEC3(x,y,z);
            if (i == -1 || i == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateSpline_CA3D(-1, SceneIndex, spline);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }
        #endregion
        public void Update(CA3DCLR.CA3D_SPLINE s, string name)
        {
            Name = name;
            spline = s;
            MainWindow.EVNEBEX.UpdateSpline_CA3D(Index, SceneIndex, spline);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetSpline_CA3D(Index, SceneIndex, spline);
            PreObject = Utils.Clone<CA3DCLR.CA3D_SPLINE>(spline);
            return spline;
        }
        public override object GetClassWithoutUpdate()
        {
            return spline;
        }
        public override void SetClass(TagClass obj)
        {
            spline = Utils.Clone<CA3DCLR.CA3D_SPLINE>(obj.Main as CA3DCLR.CA3D_SPLINE);
            MainWindow.EVNEBEX.UpdateSpline_CA3D(Index, SceneIndex, spline);
            AddToSaveList();
        }
        /// <summary>
        /// Sends the point straight to EVNEBEX without changing the held spline, saving or
        /// recording undo. A later GetClass re-reads the spline from EVNEBEX; GetClassWithoutUpdate
        /// does not.
        /// </summary>
        public void AddPoint(CA3DCLR.CA3D_VEC3 p)
        {
            MainWindow.EVNEBEX.AddSplinePoint_CA3D(Index, SceneIndex, p);
        }

        public void CheckReference()
        {
            
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            
        }

        public void UndoRedoOperation(object obj)
        {
            spline = obj as CA3DCLR.CA3D_SPLINE;
            MainWindow.EVNEBEX.UpdateSpline_CA3D(Index, SceneIndex, spline);
            AddToSaveList();
        }

        /// <summary>
        /// The reference list is ignored and References is left as it was; only the struct is
        /// replaced and sent.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            spline = obj as CA3DCLR.CA3D_SPLINE;
            MainWindow.EVNEBEX.UpdateSpline_CA3D(Index, SceneIndex, spline);
        }
    }
}

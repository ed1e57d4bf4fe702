/*
 * Keeps an editor-side CA3D_VARIABLE for a game variable asset in step with the 3D engine through
 * MainWindow.EVNEBEX. Update, SetClass and UpdateReferences replace the held instance and push it
 * with UpdateVariable_CA3D under Index; the first two also queue a save. Only GetClass reads
 * engine values back, while GetClassWithoutUpdate returns the cached instance.
 */
using System;
using System.Collections.Generic;
using CA3DCLR;
using ZalmeTor.Source;

namespace ZalmeTor.Model {
    [Serializable()]
    public class Variable : Asset, IReferenceChecker {
        #region Class Values
        public CA3D_VARIABLE variable;
        #endregion
        public Variable() {
            Icon = "..\\Image\\VariableDoc.png";
            variable = new CA3D_VARIABLE();
        }

        public Variable(int i, DataType t, string n, double v) {
            Index = i;
            Name = n;
            AssetType = ResourceType.Variable;
            Icon = "..\\Image\\VariableDoc.png";
            variable = new CA3D_VARIABLE((int)t, v);
            // The engine is called with -1 rather than i, and its return value is dropped, so
            // Index stays i.
            MainWindow.EVNEBEX.UpdateVariable_CA3D(-1, variable);
        }

        public void Update(DataType t, double v, CA3D_VEC4 vec) {
            // Each update builds a fresh CA3D_VARIABLE rather than editing the old one.
            variable = new CA3D_VARIABLE((int)t, v, vec);
            MainWindow.EVNEBEX.UpdateVariable_CA3D(Index, variable);
            AddToSaveList();
        }        
        #region Override Methods
        public override object GetClass() {
            MainWindow.EVNEBEX.GetGameVariable(Index, variable); // get values from 3d part            
            return variable;
        }

        public override object GetClassWithoutUpdate() {
            return variable;
        }

        public override void SetClass(TagClass obj) {
            // Cloning keeps this asset from sharing the TagClass's instance.
            variable = Utils.Clone<CA3D_VARIABLE>(obj.Main as CA3D_VARIABLE);
            MainWindow.EVNEBEX.UpdateVariable_CA3D(Index, variable);
            AddToSaveList();
        }
        #endregion
        #region IReferenceChecker Methods
        public void CheckReference() {

        }

        public void RefrenceDeleting(UsageReference usage) {

        }
        #endregion
        public override void UpdateReferences(Object obj, List<UsageReference> reference) {
            // Unlike SetClass, obj is kept uncloned, no save is queued and the reference list is
            // ignored.
            variable = obj as CA3D_VARIABLE; // set the values                                        
            MainWindow.EVNEBEX.UpdateVariable_CA3D(Index, variable);
        }
    }






}

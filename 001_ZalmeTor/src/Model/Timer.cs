using System;
using System.Collections.Generic;
using CA3DCLR;
using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    /// <summary>
    /// Editor-side model of one timer. The CA3D_TIMER fields are the native engine's copy, so every
    /// change here is pushed through UpdateTimer_CA3D and saved with AddToSaveList.
    /// </summary>
    [Serializable()]
    public class Timer : ObjectGame, IReferenceChecker, IOperation
    {
        #region Class Values
        /// <summary>
        /// Instance of timer class in C++ layer. refer to CA3D_TIMER.h for more info
        /// </summary>
        ///  
        public CA3D_TIMER timer;
        #endregion

        /// <summary>
        /// Initialize a Timer object
        /// </summary>
        /// <param name="i">Index of the timer. without (-1), other values shows that the timer is from saved file</param>
        /// <param name="l">Level that this timer exist on</param>
        /// <param name="n">Name of the timer</param>
        /// <param name="x"> X value of the timer object's origin </param>
        /// <param name="y"> Y value of the timer object's origin </param>
        /// <param name="z"> Z value of the timer object's origin </param>
        public Timer(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Timer;
            AssetType = ResourceType.Timer;
            Icon = "..\\Image\\TimerDoc.png";
            timer = new CA3D_TIMER();
            timer.positi = new CA3D_VEC3(x, y, z);
            // Only -1 and -3 create a new engine timer. Any other value is taken as an index
            // already held by the engine, and the timer is not registered for undo or reference
            // tracking.
            if (i == -1 || i == -3) // for new timer.
            {
                // Passing -1 asks the engine to allocate a slot, and its return value becomes
                // Index. This must run before CheckReference and undo registration, which depend
                // on Index.
                Index = MainWindow.EVNEBEX.UpdateTimer_CA3D(-1, SceneIndex, timer);
                CheckReference();
                // GetClass reads the engine state back and stores PreObject, so the Add operation
                // records the values that were just written.
                UndoRedoManager.RegisterOperationImmediately(this,OperationType.Add,GetClass());
            }
            else
                Index = i;
        }
        public void Update(CA3D_TIMER t, string name)
        {
            // The name is set before RegisterOperation so the undo entry records the new name
            // together with the new values.
            Name = name;
            timer = t;
            MainWindow.EVNEBEX.UpdateTimer_CA3D(Index, SceneIndex, timer);
            this.CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }
        #region Override Methods
        /// <summary>
        /// Refreshes the fields from the engine first and clones them into PreObject, so undo
        /// restores the state from before the next edit.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetTimer_CA3D(Index, SceneIndex, timer); // get values from 3d part
            this.PreObject = Utils.Clone<CA3D_TIMER>(timer); // make a pre value of the object to be used for undo/redo operations                                               
            return timer;
        }

        /// <summary>
        /// Returns the cached fields without asking the engine. They may be stale if the engine
        /// changed the timer.
        /// </summary>
        public override object GetClassWithoutUpdate()
        {
            return timer;
        }

        public override void SetClass(TagClass obj)
        {
            // Clones the incoming object, so later edits to the TagClass do not change this timer.
            timer = Utils.Clone<CA3D_TIMER>(obj.Main as CA3D_TIMER);
            MainWindow.EVNEBEX.UpdateTimer_CA3D(Index, SceneIndex, timer);
            AddToSaveList();
        }


        #endregion
        #region IReferenceChecker Methods
        public void CheckReference()
        {
            // Registers the "action" field as a reference to an Action resource, so deleting that
            // action calls RefrenceDeleting here.
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, timer.action, -1);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            // Reads the engine state first, so that only the referenced field is cleared and the
            // other values are kept.
            MainWindow.EVNEBEX.GetTimer_CA3D(Index, SceneIndex, timer); // get values from 3d part       
            // Uses reflection to clear the field named by the property to 0. The property name
            // must match a CA3D_TIMER field exactly, or GetField returns null.
            timer.GetType().GetField(usage.Property.Name).SetValue(timer, 0);
            MainWindow.EVNEBEX.UpdateTimer_CA3D(Index, SceneIndex, timer); // update the index in 3d part
            AddToSaveList();
        }
        #endregion
        #region IOperation Members

        public void UndoRedoOperation(object obj)
        {
            // The object is used as is, without cloning. If it is not a CA3D_TIMER, timer becomes
            // null.
            timer = obj as CA3D_TIMER; // set the values                                        
            MainWindow.EVNEBEX.UpdateTimer_CA3D(Index, SceneIndex, timer);
            AddToSaveList();
        }

        public override void UpdateReferences(Object obj, List<UsageReference> reference)
        {
            References = reference;
            timer = obj as CA3D_TIMER;
            // Writes back the current Index of each referenced object, so restored links point to
            // resources that may have been re-indexed.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference r in References)
                    timer.GetType().GetField(r.Property.Name).SetValue(timer, r.Object.Index);

            }
            MainWindow.EVNEBEX.UpdateTimer_CA3D(Index, SceneIndex, timer);
        }
        #endregion

    }
}

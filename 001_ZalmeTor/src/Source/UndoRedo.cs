/*
 * Keeps a 40-slot history of edit operations for one scene and replays it backwards and forwards.
 * Register writes LastOperation at the cursor. Immediate calls run it at once. The plain Register*
 * calls restart a 300 ms Windows Forms timer, so a burst of calls stores only the last pending
 * operation when the timer fires. Undo and Redo move Index and the undo direction flag. Update
 * entries apply PreState or NewState through IOperation, while Add and Delete mirror each other by
 * deleting or restoring assets through App.MainWin and ReferenceChecker.
 */
using ZalmeTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace ZalmeTor.Source
{
    public class UndoRedo
    {
        /// <summary>
        /// Capacity of the history. Registering past it shifts every entry down and drops the
        /// oldest.
        /// </summary>
        private const int Length = 40;
        private const int LastIndex = Length - 1;
        /// <summary>
        /// Operation waiting to be written by Register, either at once or when the timer fires.
        /// </summary>
        private Operation LastOperation;
        /// <summary>
        /// Slot of the newest registered operation. Redo never moves past it, and each new
        /// registration discards redo history beyond it.
        /// </summary>
        private int Last = 0;
        /// <summary>
        /// Cursor into Operations. After Register it points one past the new entry; after Undo and
        /// Redo it moves as traced in those methods.
        /// </summary>
        private int Index = 0;
        /// <summary>
        /// Direction of the last move: null after a registration, true after Undo, false after
        /// Redo. Undo and Redo use it to correct the off-by-one left by the other.
        /// </summary>
        private bool? undo = null;
        /// <summary>
        /// Set while Undo or Redo deletes assets, so any registrations raised by that deletion are
        /// ignored.
        /// </summary>
        private bool Lock = false;
        private readonly List<Model.Asset> Deleted = new();
        private readonly List<Operation> Operations = new();
        private Timer timer = new();
        public UndoRedo()
        {
            timer.Interval = 300;
            timer.Tick += Timer_Tick;
            // Prefills all 40 slots with null so that index writes and reads work before anything
            // is registered.
            for (int i = 0; i < Length; i++) Operations.Add(null);
        }

        /// <summary>
        /// Only rewinds the cursors. Old entries stay in the slots but lie beyond Last, so Redo
        /// cannot reach them.
        /// </summary>
        public void Reset()
        {
            Last = 0; Index = 0; undo = null;
        }
        private void Register()
        {
            try
            {
                if (!Lock)
                {
                    // After an Undo, Index sits on the last operation still applied, so the new
                    // one goes after it.
                    if (undo == true) Index++;
                    // With Index at 39 every entry moves down one slot, and Index becomes 38. The
                    // new operation lands in slot 38, and Index returns to 39.
                    if (Index >= LastIndex)
                    {
                        for (int i = 1; i < Length; i++) Operations[i - 1] = Operations[i];
                        Index = Length - 2;
                    }
                    if (Index < 0) Index = 0;
                    undo = null;
                    // Trace: register twice (Index 2, Last 1), undo once (Index 0), then register.
                    // Index becomes 1, Last becomes 1, slot 1 is overwritten, and Index ends at 2.
                    Last = Index;
                    Operations[Index++] = LastOperation;
                }
            }
            catch (Exception ex) { ErrorHandler.Handle(ex, true); }
        }
        /// <summary>
        /// Stops the timer before registering, so one quiet period produces exactly one
        /// registration.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            Register();
        }
        public void RegisterOperationImmediately(Model.Asset asset, OperationType type, object obj)
        {
            // Stores no previous state, only the cloned object as the new state.
            LastOperation = new Operation(asset, type, obj.Clone(), null);
            Register();
        }
        public void RegisterOperationGrouplyImmediately(OperationType type, List<Model.Asset> asset, List<Object> obj)
        {
            // The list is stored as given, with no clone here; UndoRedoManager clones it before
            // calling.
            LastOperation = new Operation()
            {
                Type = type, Asset = asset,
                NewState = obj
            };
            Register();
        }


        /// <summary>
        /// Each call cancels the pending tick. Only this call's states survive if another call
        /// comes within 300 ms.
        /// </summary>
        public void RegisterOperation(Model.Asset asset, OperationType type, object nstate, object pstate)
        {
            timer.Stop();
            LastOperation = new Operation(asset, type, nstate.Clone(), pstate);
            timer.Start();
        }
        public void RegisterOperationGrouply(OperationType type, List<Model.Asset> asset, List<Object> nstate, List<object> pstate)
        {
            timer.Stop();
            LastOperation = new Operation()
            {
                Type = type, Asset = asset,
                NewState = nstate.Clone(), PreState = pstate
            };
            timer.Start();
        }
        /// <summary>
        /// Trace with two entries (Index 2, Last 1): the first Undo steps Index to 1, applies slot
        /// 1 and leaves Index 0. A second Undo applies slot 0 and leaves Index -1, after which Undo
        /// does nothing.
        /// </summary>
        public void Undo()
        {
            try
            {
                if (Index >= 0)
                {
                    // After a registration or Redo, Index points one past the last applied entry,
                    // so it steps back first.
                    if (undo == false || undo == null) { if (Index > 0) Index--; }
                    undo = true;
                    var operation = Operations[Index--];
                    if (operation != null)
                    {
                        // Each asset gets a clone of its own saved previous state, matched by list
                        // position.
                        if (operation.Type == OperationType.Update)
                        {
                            for (int i = 0; i < operation.Asset.Count; i++)
                                ((IOperation)operation.Asset[i]).UndoRedoOperation(operation.PreState[i].Clone());
                        }
                        else if (operation.Type == OperationType.Add)
                        {
                            // Undoing an Add deletes those assets and marks them in
                            // ReferenceChecker's delete list.
                            Lock = true;
                            App.MainWin.DeleteAssets(operation.Asset);
                            ReferenceChecker.AddToDeleteList(operation.Asset);
                            Lock = false;
                        }
                        else if (operation.Type == OperationType.Delete)
                        {
                            // Undoing a Delete puts each asset back into resources and the scene,
                            // clears them from the delete list, and refreshes the resource display
                            // once after the loop.
                            for (int i = 0; i < operation.Asset.Count; i++)
                            {
                                var asset = operation.Asset[i];
                                App.MainWin.resources.SetAsset(asset);
                                App.MainWin.scene.EVNEBEX.RestoreDeletedObject_CA3D(asset.SceneIndex, asset.Index, (int)asset.AssetType);
                            }
                            ReferenceChecker.RemoveFromDeleteList(operation.Asset);
                            App.MainWin.DisplayResources();
                        }
                    }
                }
            }
            catch (Exception ex) { ErrorHandler.Handle(ex, true); }
        }

        public void Redo()
        {
            try
            {
                // Allowed while Index is within 0..Last, or at -1 right after an Undo has walked
                // to the start.
                if (((Index <= Last && Index > -1) || (Index < 0 && undo == true)))
                {
                    // Trace from Index -1 after two undos: Index moves to 0, slot 0 is reapplied,
                    // and Index ends at 1. The next Redo applies slot 1 without this step, since
                    // undo is now false.
                    if (undo == true && Index < Last) Index += 1;
                    undo = false;
                    Operation operation = Operations[Index++];
                    if (operation != null)
                    {
                        // Update entries reapply each asset's cloned new state, and the Delete and
                        // Add branches below mirror Undo's.
                        if (operation.Type == OperationType.Update)
                        {
                            for (int i = 0; i < operation.Asset.Count; i++)
                                ((IOperation)operation.Asset[i]).UndoRedoOperation(operation.NewState[i].Clone());
                        }
                        else if (operation.Type == OperationType.Delete)
                        {
                            Lock = true;
                            App.MainWin.DeleteAssets(operation.Asset);
                            ReferenceChecker.AddToDeleteList(operation.Asset);
                            Lock = false;
                        }
                        else if (operation.Type == OperationType.Add)
                        {
                            for (int i = 0; i < operation.Asset.Count; i++)
                            {
                                var asset = operation.Asset[i];
                                App.MainWin.resources.SetAsset(asset);
                                App.MainWin.scene.EVNEBEX.RestoreDeletedObject_CA3D(asset.SceneIndex, asset.Index, (int)asset.AssetType);
                            }
                            ReferenceChecker.RemoveFromDeleteList(operation.Asset);
                            App.MainWin.DisplayResources();
                        }
                    }
                }
            }
            catch (Exception ex) { ErrorHandler.Handle(ex, true); }
        }

    }
}

/*
 * Routes history calls to one UndoRedo per screen and per level, picked by the asset's SceneIndex.
 * ControlGame assets go to the screen list, and all others go to the level list. A shared count
 * rises on each accepted registration and each Redo and falls on each Undo. A separate list tracks
 * assets awaiting save, without duplicates. Screens and levels must be added, possibly as null
 * placeholders, before a SceneIndex that refers to them is registered.
 */
using ZalmeTor.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalmeTor.Source
{
    public static class UndoRedoManager
    {
        /// <summary>
        /// Net number of operations: registrations and redos minus undos. For example, two
        /// registrations followed by one undo leaves 1.
        /// </summary>
        static int UndoRedoCount = 0;
        static List<Asset> NeedSaveAssets = new();
        static List<UndoRedo> ScreenUndoRedo = new();
        static List<UndoRedo> LevelUndoRedo = new();
        /// <summary>
        /// Clears histories and the count but keeps the save list, which ResetSaveList empties
        /// separately.
        /// </summary>
        public static void Reset()
        {
            UndoRedoCount = 0;
            ScreenUndoRedo.Clear();
            LevelUndoRedo.Clear();
        }
        public static int GetUndoRedoCount() { return UndoRedoCount; }
        public static bool NeedForSave() { return NeedSaveAssets.Count > 0; }
        public static void ResetSaveList() { NeedSaveAssets.Clear(); }
        public static void AddScreen() { ScreenUndoRedo.Add(new()); }
        /// <summary>
        /// A null entry occupies the position without a history object, keeping later screens at
        /// their indexes.
        /// </summary>
        public static void AddEmptyScreen() { ScreenUndoRedo.Add(null); }
        public static void AddLevel() { LevelUndoRedo.Add(new()); }
        public static void AddEmptyLevel() { LevelUndoRedo.Add(null); }
        public static void AddToSaveList(Asset asset)
        {
            // Compares by reference, so the same asset is listed once however often it is added.
            if (!NeedSaveAssets.Any(p => p == asset)) NeedSaveAssets.Add(asset);
        }
        public static List<Asset> GetSaveList() { return NeedSaveAssets; }

        public static void RegisterOperationImmediately(Asset asset, OperationType type, object obj)
        {
            // Negative scene indexes are ignored without touching the count.
            if (asset.SceneIndex == -1 || asset.SceneIndex < 0) return;
            UndoRedoCount++;
            if (asset is ControlGame)
                ScreenUndoRedo[asset.SceneIndex].RegisterOperationImmediately(asset, type, obj);
            else
                LevelUndoRedo[asset.SceneIndex].RegisterOperationImmediately(asset, type, obj);
        }

        /// <summary>
        /// Records an Update with GetClassWithoutUpdate as the new state and PreObject as the
        /// previous one. It goes through the timer path, so the count rises on every call even when
        /// one burst stores a single entry.
        /// </summary>
        public static void RegisterOperation(Asset asset)
        {
            if (asset.SceneIndex == -1 || asset.SceneIndex < 0) return;
            UndoRedoCount++;
            if (asset is ControlGame)
                ScreenUndoRedo[asset.SceneIndex].RegisterOperation(asset, OperationType.Update, asset.GetClassWithoutUpdate(), asset.PreObject);
            else
                LevelUndoRedo[asset.SceneIndex].RegisterOperation(asset, OperationType.Update, asset.GetClassWithoutUpdate(), asset.PreObject);
        }
        public static void RegisterOperationGrouply(List<Asset> asset, List<object> nstate, List<object> pstate)
        {
            // Only the first asset decides the target history. An empty list is ignored.
            var a = asset.FirstOrDefault();
            if (a == null || a.SceneIndex < 0) return;
            UndoRedoCount++;
            if (a is ControlGame)
                ScreenUndoRedo[a.SceneIndex].RegisterOperationGrouply(OperationType.Update, asset, nstate, pstate);
            else
                LevelUndoRedo[a.SceneIndex].RegisterOperationGrouply(OperationType.Update, asset, nstate, pstate);
        }

        public static void RegisterOperationGrouplyImmediately(OperationType type, List<Model.Asset> asset, List<Object> obj)
        {
            var a = asset.FirstOrDefault();
            if (a == null || a.SceneIndex < 0) return;
            UndoRedoCount++;
            // The list is cloned here because UndoRedo stores it as given.
            List<Object> temp = obj.Clone();
            if (a is ControlGame)
                ScreenUndoRedo[a.SceneIndex].RegisterOperationGrouplyImmediately(type, asset, temp);
            else
                LevelUndoRedo[a.SceneIndex].RegisterOperationGrouplyImmediately(type, asset, temp);
        }

        /// <summary>
        /// The caller chooses screen or level and the index. The count falls before the history
        /// moves.
        /// </summary>
        public static void Undo(bool IsScreen, int Index)
        {
            UndoRedoCount--;
            if (IsScreen)
                ScreenUndoRedo[Index].Undo();
            else
                LevelUndoRedo[Index].Undo();
        }
        public static void Redo(bool IsScreen, int Index)
        {
            UndoRedoCount++;
            if (IsScreen)
                ScreenUndoRedo[Index].Redo();
            else
                LevelUndoRedo[Index].Redo();
        }
    }
}

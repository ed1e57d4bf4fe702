/*
 * Keeps an action asset's script text in Code and mirrors it, with the action's Name, into
 * MainWindow.EVNEBEX, addressed by Index. Update and SetClass both push Code to EVNEBEX and then
 * call AddToSaveList. SetClass restores a snapshot carried in a TagClass: it also copies the
 * flow-chart lists and refreshes CommandCount. ChangeObject turns object add, update and delete
 * operations into ReferenceChecker entries under the property name "object", while the other
 * reference hooks do nothing.
 */
using ZalmeTor.Source;
using FlowChart.Controls;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class ActionGame : Asset, IReferenceChecker
    {
        /// <summary>
        /// Set only by SetClass, from GetActionCommandCount_CA3D, after the new code has been sent.
        /// </summary>
        public int CommandCount;
        public int ObjectCount = 0;
        public bool HasError = false;
        /// <summary>
        /// NonSerialized, so it is not stored and reads as false after deserialization.
        /// </summary>
        [NonSerialized]
        public bool CompileCode = false;
        public string Code;
        public string CSCode = null;
        public List<SaveItem> FlowItems = null;
        public List<SaveConnection> FlowConnections = null;
        #region Constructors
        public ActionGame()
        {
            AssetType = ResourceType.Action;
            Icon = "..\\Image\\ActionDoc.png";
        }
        /// <summary>
        /// Registers the name with EVNEBEX using -1 rather than Index, the same call Load makes.
        /// </summary>
        public ActionGame(int i, string n)
        {
            Index = i;
            Name = n;
            AssetType = ResourceType.Action;
            Icon = "..\\Image\\ActionDoc.png";
            MainWindow.EVNEBEX.SetActionName_CA3D(-1, Name);
        }
        #endregion

        /// <summary>
        /// Acts only when Lock is false and CanDelete is true. Code is sent only when non-empty, so
        /// an empty action gets its name registered but no code.
        /// </summary>
        public void Load()
        {
            if (!Lock && CanDelete)
            {
                MainWindow.EVNEBEX.SetActionName_CA3D(-1, Name);
                if (!string.IsNullOrEmpty(Code))
                    MainWindow.EVNEBEX.UpdateAction_CA3D(Index, Code);
            }
        }
        /// <summary>
        /// Unlike SetClass, this leaves CommandCount unchanged and records no undo step.
        /// </summary>
        public void Update(string code)
        {
            Code = code;
            MainWindow.EVNEBEX.SetActionName_CA3D(Index, Name);
            MainWindow.EVNEBEX.UpdateAction_CA3D(Index, Code);
            AddToSaveList();
        }
        /// <summary>
        /// Both getters return the code string itself with no EVNEBEX read, so an action's snapshot
        /// is its text; flow-chart data travels in the TagClass's Tag instead, as SetClass shows.
        /// </summary>
        public override object GetClass()
        {
            return Code;
        }

        public override object GetClassWithoutUpdate()
        {
            return Code;
        }

        /// <summary>
        /// A null obj resets Code to an empty string but still pushes it and refreshes the count.
        /// Otherwise obj.Main supplies the code, and obj.Tag must be an ActionGame supplying CSCode
        /// and the flow lists, which are taken through Utils.Clone.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            if (obj != null)
            {
                Code = obj.Main.ToString();
                CSCode = (obj.Tag as ActionGame).CSCode;
                FlowItems = (obj.Tag as ActionGame).FlowItems != null ? Utils.Clone((obj.Tag as ActionGame).FlowItems) : null;
                FlowConnections = (obj.Tag as ActionGame).FlowConnections != null ? Utils.Clone((obj.Tag as ActionGame).FlowConnections) : null;
                if (FlowItems != null)
                {
                    // Start-point nodes in the chart take the current name, which may differ from the
                    // name in the snapshot.
                    foreach (var item in FlowItems)
                        if (item.Type == FlowChartItemType.StartPoint) item.Data = Name;
                }

            }
            else Code = "";
            // Order matters: the command count is read back only after EVNEBEX has the new code.
            MainWindow.EVNEBEX.UpdateAction_CA3D(Index, Code);
            CommandCount = MainWindow.EVNEBEX.GetActionCommandCount_CA3D(Index);
            AddToSaveList();
        }

        /// <summary>
        /// A null obj leaves references untouched for every operation type. Update deletes the
        /// entry for slot idx before adding the new target, so the old target is dropped first.
        /// </summary>
        public void ChangeObject(OperationType type, Asset obj, int idx)
        {
            if (obj != null)
            {
                switch (type)
                {
                    case OperationType.Add:
                        ReferenceChecker.AddProperty(this, new Property(idx, "object", "Object", ""), obj.AssetType, obj.Index, obj.SceneIndex); break;
                    case OperationType.Update:
                        ReferenceChecker.DeleteProperty(this, new Property(idx, "object", "Object", ""), ResourceType.None, -1, -1);
                        ReferenceChecker.AddProperty(this, new Property(idx, "object", "Object", ""), obj.AssetType, obj.Index,obj.SceneIndex); break;
                    case OperationType.Delete:
                        ReferenceChecker.DeleteProperty(this, new Property(idx, "object", "Object", ""), ResourceType.None, -1, -1); break;
                }
            }
        }

        public void CheckReference()
        {
        }

        public void RefrenceDeleting(UsageReference usage)
        {
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
        }
    }
}

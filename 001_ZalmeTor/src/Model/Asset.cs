/*
 * Base editor-side record for an engine resource: it holds the engine Index and SceneIndex, a
 * ResourceType, display metadata and usage/reference lists. It also exposes virtual hooks
 * (GetClass, SetClass, UpdateReferences, Deleting) that subclasses override to move their engine
 * struct in and out. Every new instance puts itself on UndoRedoManager's save list from its
 * constructor. Name and DisplayName raise PropertyChanged for bindings.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalmeTor.Model
{
    [System.Serializable]
    public class Asset : INotifyPropertyChanged
    {
        public int Index { get; set; }

        private string name;

        public virtual string Icon { get; set; }

        public ResourceType AssetType { get; set; }

        public int SceneIndex;

        /// <summary>
        /// A change of Name raises the event for DisplayName, not Name, because DisplayName falls
        /// back to Name while displayname is null or empty.
        /// </summary>
        public virtual string Name
        {
            get { return name; }
            set
            {
                if (value != name)
                {
                    name = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
                }
            }
        }

        public bool Lock { get; set; }
        public bool Disable { get; set; }
        public bool CanDelete { get; set; }

        public string LastModified = null;

        private string displayname = null;
        public virtual string DisplayName
        {
            get
            {
                // Setting displayname back to null or empty makes this getter return Name again.
                if (string.IsNullOrEmpty(displayname))
                    return Name;
                else
                    return displayname;
            }
            set
            {
                if (value != displayname)
                {
                    displayname = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
                }
            }
        }

        [System.NonSerialized]
        public bool Changed = false;
        [System.NonSerialized]
        public bool Opened = false;

        public List<UsageReference> Usages;

        public List<UsageReference> References;

        [System.NonSerialized]
        public object PreObject;

        public Asset()
        {
            CanDelete = true;
            Lock = false;
            SceneIndex = -1;
            // Changed starts false, so this first call sets it and puts the new asset on the save
            // list.
            AddToSaveList();
        }

        public virtual object GetClass() { return null; }

        public virtual object GetClassWithoutUpdate() { return null; }

        public virtual void SetClass(TagClass obj) { }

        public virtual void Deleting() { }

        public virtual void UpdateReferences(object obj, List<UsageReference> reference) { }

        public CA3D_COBJECT GetCA3DObject()
        {
            return new CA3D_COBJECT(Index, SceneIndex, (int)AssetType);
        }

        /// <summary>
        /// Changed acts as a guard: only a call made while Changed is false reaches
        /// UndoRedoManager.AddToSaveList, so repeated edits register the asset once.
        /// </summary>
        public void AddToSaveList()
        {
            if (Changed == false)
            {
                Changed = true;
                UndoRedoManager.AddToSaveList(this);
            }
        }

        # region INotifyPropertyChanged Members

        /// <summary>
        /// The field: target applies NonSerialized to the event's backing delegate field, so
        /// subscribers are not serialized with the asset.
        /// </summary>
        [field: System.NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}

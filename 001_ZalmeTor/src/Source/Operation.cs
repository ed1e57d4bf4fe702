using System;
using System.Collections.Generic;

namespace ZalmeTor.Source
{
    /// <summary>
    /// One entry of the undo history: the assets it touched and, per asset, the state to restore
    /// on Redo (NewState) and on Undo (PreState).
    /// </summary>
    public class Operation
    {
        public OperationType Type { get; set; }
        public List<Model.Asset> Asset { get; set; }
        public List<Object> NewState { get; set; }
        public List<Object> PreState { get; set; }

        public Operation()
        {
        }

        public Operation(Model.Asset asset, OperationType type, Object newState, Object preState)
        {
            Type = type;
            Asset = new List<Model.Asset> { asset };
            NewState = new List<Object> { newState };
            PreState = new List<Object> { preState };
        }
    }
}

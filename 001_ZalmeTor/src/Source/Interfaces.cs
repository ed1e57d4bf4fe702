/*
 * Two interfaces, one taking an object for undo or redo and one checking and releasing usage
 * references, plus OperationType numbered 0 to 3.
 */
using System;

namespace ZalmeTor.Source
{
    public interface IOperation
    {
        void UndoRedoOperation(Object obj);
    }

    public interface IReferenceChecker
    {
        void CheckReference();
        void RefrenceDeleting(UsageReference usage);
    }

    public enum OperationType
    {
        Add,
        Init,
        Update,
        Delete
    }

}

// Stand-in for the Addressables ResourceManager's AsyncOperationHandle<T> and AsyncOperationStatus (UnityEngine.ResourceManagement.AsyncOperations).
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    /// <summary>
    /// The handle of an operation that has already finished: Result is ready, and a handler added
    /// to Completed runs at once.
    /// </summary>
    public struct AsyncOperationHandle<TObject>
    {
        readonly bool done;

        internal AsyncOperationHandle(TObject result)
        {
            Result = result;
            done = true;
        }

        public TObject Result { get; }
        public bool IsDone => done;
        public AsyncOperationStatus Status => done ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.None;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (done)
                    value?.Invoke(this);
            }
            remove { }
        }
    }
}

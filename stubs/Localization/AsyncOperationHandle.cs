// Stand-in for the Addressables ResourceManager's AsyncOperationHandle<T> (UnityEngine.ResourceManagement.AsyncOperations).
using System;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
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

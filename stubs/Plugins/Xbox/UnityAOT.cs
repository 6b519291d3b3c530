// Stand-in for the Xbox One plugin's UnityAOT async operations. The services of this console
// finish their operations at once and then call the callback, if one was given.
using UnityPlugin;

namespace UnityAOT
{
    public class GetObjectAsyncOp<T>
    {
        public delegate void GetObjectAsyncCallback(T result, GetObjectAsyncOp<T> op);

        public bool IsComplete { get; private set; }
        public bool Success { get; private set; }
        public int Result { get; private set; }
        public T ResultObject { get; private set; }

        internal static GetObjectAsyncOp<T> Finish(bool success, int result, T resultObject, GetObjectAsyncCallback callback)
        {
            GetObjectAsyncOp<T> op = new GetObjectAsyncOp<T>();
            op.IsComplete = true;
            op.Success = success;
            op.Result = result;
            op.ResultObject = resultObject;
            if (callback != null)
                callback(resultObject, op);
            return op;
        }
    }

    public class ActionAsyncOp
    {
        public delegate void ActionAsyncCallback(AsyncStatus status, ActionAsyncOp op);

        public bool Success { get; private set; }
        public int Result { get; private set; }

        internal static ActionAsyncOp Finish(AsyncStatus status, bool success, int result, ActionAsyncCallback callback)
        {
            ActionAsyncOp op = new ActionAsyncOp();
            op.Success = success;
            op.Result = result;
            if (callback != null)
                callback(status, op);
            return op;
        }
    }
}

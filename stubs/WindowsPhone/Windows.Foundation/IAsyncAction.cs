// Stands in for the phone platform types Windows.Foundation.IAsyncAction, IAsyncOperation<T>, TypedEventHandler and System.WindowsRuntimeSystemExtensions (await support).
using global::System.Runtime.CompilerServices;
using global::System.Threading.Tasks;

namespace Windows.Foundation
{
    public interface IAsyncAction
    {
    }

    public interface IAsyncOperation<TResult>
    {
    }

    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    /// <summary>The stand-in's async members return these, over a task.</summary>
    internal sealed class TaskAsync : IAsyncAction
    {
        internal readonly Task Task;

        internal TaskAsync(Task task)
        {
            Task = task;
        }
    }

    internal sealed class TaskAsync<TResult> : IAsyncOperation<TResult>
    {
        internal readonly Task<TResult> Task;

        internal TaskAsync(Task<TResult> task)
        {
            Task = task;
        }
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter GetAwaiter(this global::Windows.Foundation.IAsyncAction source)
        {
            // Works only on TaskAsync; any other IAsyncAction fails the cast, while the platform
            // awaits any IAsyncAction.
            return ((global::Windows.Foundation.TaskAsync)source).Task.GetAwaiter();
        }

        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
        {
            return ((global::Windows.Foundation.TaskAsync<TResult>)source).Task.GetAwaiter();
        }
    }
}

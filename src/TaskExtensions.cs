/*
 * Hands a Task's outcome to callbacks without the caller awaiting it. Success calls
 * completedCallback. Faults and cancellation reach errorCallback, mostly through the catch, since
 * awaiting a faulted or cancelled task throws. Either callback may be null.
 */
using System;
using System.Threading.Tasks;

public static class TaskExtensions
{
    public static async void Await(this Task task, Action completedCallback, Action<Exception> errorCallback)
    {
        try
        {
            await task;
            if (task.IsFaulted)
            {
                errorCallback?.Invoke(task.Exception);
            }
            else if (task.IsCanceled)
            {
                errorCallback?.Invoke(new TaskCanceledException(task));
            }
            else
            {
                completedCallback?.Invoke();
            }
        }
        catch (Exception exception)
        {
            errorCallback?.Invoke(exception);
        }
    }
}

// Stand-in for Firebase Extensions: runs a continuation on the main thread (the frame loop) once the task is done.
using System;
using System.Threading.Tasks;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            var done = new TaskCompletionSource<bool>();
            Action poll = null;
            poll = () =>
            {
                if (!task.IsCompleted)
                {
                    return;
                }
                UnityEngine.Host.Frame -= poll;
                continuation(task);
                done.SetResult(true);
            };
            UnityEngine.Host.Frame += poll;
            poll();
            return done.Task;
        }
    }
}

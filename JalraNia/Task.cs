using System;

namespace VelriVia
{
    public enum TaskState { Idle = 0, Starting, Started, Restarting, Paused, Canceled, Failed, Completed }

    public enum TaskAction { Continue = 0, Cancel, Pause }

    public delegate void TaskStatusDelegate(TaskStatusEventArgs args);

    /// <summary>Status of a task, passed to its listeners; a listener answers through <see cref="Action"/>.</summary>
    public class TaskStatusEventArgs : EventArgs
    {
        public TaskStatusEventArgs(ITaskManager manager, ITask task, TaskState state, long progress, long totalProgress, Exception error)
        {
            Manager = manager; Task = task; State = state; Progress = progress; TotalProgress = totalProgress; Error = error;
        }
        public ITaskManager Manager { get; private set; }
        public ITask Task { get; private set; }
        public TaskState State { get; private set; }
        public long Progress { get; private set; }
        public long TotalProgress { get; private set; }
        public Exception Error { get; private set; }
        public TaskAction Action { get; set; }
    }

    /// <summary>A unit of work run by the client or by a task manager.</summary>
    public interface ITask
    {
        TaskState State { get; }
        Exception TaskException { get; }
        bool CanCancel { get; }
        bool CanPause { get; }
        bool HasOptions { get; }
        bool MustComplete { get; set; }
        object UserData { get; set; }
        event TaskStatusDelegate StatusChanged;
        object CreateOptions();
        TaskState Execute();
        TaskState ExecuteWith(ITaskManager taskManager);
    }

    /// <summary>Runs tasks and gives them the options set for them.</summary>
    public interface ITaskManager
    {
        object GetOptions(ITask task);
    }

    /// <summary>A task manager that wants the status of its tasks.</summary>
    public interface ITaskStatusListener
    {
        void OnStatusChanged(TaskStatusEventArgs args);
    }
}

namespace VelriVia
{
    /// <summary>A notification that only carries a message (it offers no update).</summary>
    public interface INotificationMessage : INotification
    {
    }
}

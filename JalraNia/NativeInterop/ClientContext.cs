/*
 * Holds a task manager together with one file upload task, exposing both through read-only
 * properties while the fields stay internally writable.
 */
namespace NativeInterop
{
	internal sealed class ClientContext
	{
		internal VelriVia.ITaskManager taskManager;

		internal FileUploadTask task;

		internal ClientContext(VelriVia.ITaskManager taskManager, FileUploadTask task)
		{
			this.taskManager = taskManager;
			this.task = task;
		}

		public VelriVia.ITaskManager TaskManager
		{
			get
			{
				return taskManager;
			}
		}

		public FileUploadTask Task
		{
			get
			{
				return task;
			}
		}
	}
}

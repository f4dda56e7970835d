namespace NativeInterop
{
	internal sealed class ClientContext
	{
		internal VelriVia.ITaskManager taskManager;

		internal FileUploadTask sessionState;

		internal ClientContext(VelriVia.ITaskManager taskManager, FileUploadTask sessionState)
		{
			this.taskManager = taskManager;
			this.sessionState = sessionState;
		}

		public VelriVia.ITaskManager TaskManager
		{
			get
			{
				return taskManager;
			}
		}

		public FileUploadTask State
		{
			get
			{
				return sessionState;
			}
		}
	}
}

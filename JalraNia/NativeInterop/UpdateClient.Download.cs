using System;
using VelriVia;

namespace NativeInterop
{
	internal sealed partial class UpdateClient
	{
		/// <summary>
		/// Downloads the package of the notification into <paramref name="path"/> (a file sync package is synchronised there
		/// instead), then hands the download on by its package type.
		/// </summary>
		private void ProcessDownload(string path, string fileName, UpdateStatusDelegate callback, bool resume, bool executeAfterDownload)
		{
			statusCallback = callback;
			try
			{
				UpdateClient.DownloadItem item = resume ? (UpdateClient.DownloadItem)state.UserContext : new UpdateClient.DownloadItem(path, fileName, executeAfterDownload);
				state.UserContext = item;
				if (state.Notification.PackageType == NotificationPackageType.FILESYNC)
				{
					SyncArchive(path, false);
					return;
				}
				try
				{
					if (callback != null &&
					        StatusCallbackInvoker.Invoke(callback, NotificationUpdateStage.DOWNLOAD_START, 0, state.Notification.DownloadSize, state, null) != NotificationUpdateStatus.CONTINUE)
					{
						throw UpdateCanceledExceptionFactory.Call(Messages.ResourceStrings.Translate(StringTable.GetString(1252)));
					}
					string target = null;
					bool resumeFile = resume;
					comm.Url = state.Notification.DownloadURL;
					comm.Download(path, fileName, new DownloadStatusDelegate(OnDownloadProgress), state, ref target, ref resumeFile);
					state.LocalFile = target;
					state.Paused = false;
					if (state.Notification.PackageType == NotificationPackageType.MANIFEST)
					{
						item.ManifestInfo = new UpdateClient.ManifestInfo(target);
					}
				}
				catch (Exception e)
				{
					state.Paused = item.Control == UpdateClient.ItemControl.Paused;
					HandleError(e);
				}
				HandleNotification(path);
			}
			finally
			{
				statusCallback = StatusCallbackHolder.StatusCallback;
			}
		}
	}
}

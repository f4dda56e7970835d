using System;
using System.Collections.Generic;
using VelriVia;

namespace NativeInterop
{
	/// <summary>
	/// Upload session that works on a native connection handle.
	/// </summary>
	internal sealed class UploadSession : SessionBase
	{
		private ClientProduct product;

		/// <summary>
		/// Sends the additional properties given to the constructor.
		/// </summary>
		private MessageSender messageSender;

		private string hostName;
		private string userName;
		private string sessionID;

		/// <summary>
		///  Constructs an upload session.
		/// </summary>
		/// <param name="context">Client context the session belongs to.</param>
		/// <param name="product">Product used for all calls.</param>
		/// <param name="hostName">First connection argument.</param>
		/// <param name="userName">Second connection argument.</param>
		/// <param name="sessionID">Third connection argument.</param>
		/// <param name="properties">
		/// name and value pair
		/// </param>
		public UploadSession(IClientContext context, ClientProduct product, string hostName, string userName, string sessionID, Dictionary<string, object> properties) : base(context)
		{
			this.product = product;
			this.hostName = hostName;
			this.userName = userName;
			this.sessionID = sessionID;
			StoreProperties(properties);
			try
			{
				Handle = new ConnectionHandle(Connection, product, hostName, userName, sessionID, messageSender);
			}
			catch (Exception)
			{
				if (messageSender != null)
				{
					if (!messageSender.IsReleased)
					{
						Disposer.Release(messageSender);
						messageSender = MessageSenderHolder.Sender;
					}
				}
				throw;
			}
		}

		private void StoreProperties(Dictionary<string, object> properties)
		{
			if (properties != null)
			{
				if (properties.Count > EmbeddedResources.ReadInt32(1085))
				{
					messageSender = new MessageSender(Connection);
					foreach (KeyValuePair <string, object>p in properties)
					{
						if (!string.IsNullOrEmpty(p.Key))
						{
							if (StringTryCaster.TryCastAs(p.Value) != null)
							{
								messageSender.SendStringMessage(p.Key, StringCaster.CastTo(p.Value));
							}
							else if (IntTryCaster.TryCastAs(p.Value) != null)
							{
								messageSender.SendCodeMessage(p.Key, (int)p.Value);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the session timeout.
		/// </summary>
		public int TimeoutSeconds
		{
			get
			{
				int returnValue = EmbeddedResources.ReadInt32(1089);
				Dispatcher.RunBoolCallback(() => ProductService.GetIntOption(HandleConverter.ToNative(Handle), (uint)EmbeddedResources.ReadInt32(3298), out returnValue, HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);
				return returnValue;
			}
		}

		/// <summary>
		/// Returns the upload overwrite policy, or null when the value is not one of the UploadOverwritePolicy values.
		/// </summary>
		public UploadOverwritePolicy? OverwritePolicy
		{
			get
			{
				uint temp = (uint)EmbeddedResources.ReadInt32(1093);
				Dispatcher.RunBoolCallback(() => ProductService.GetOverwritePolicy(HandleConverter.ToNative(Handle), out temp, HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);

				if (!Enum.IsDefined(typeof(VelriVia.UploadOverwritePolicy), (int)temp))
				{
					return null;
				}

				return (UploadOverwritePolicy)(int)temp;
			}
		}

		internal byte[] ResponseBytes
		{
			get
			{
				byte[] buffer = BytesHolder.Bytes;
				Dispatcher.RunBoolCallback(() => ProductService.GetResponseBytes(HandleConverter.ToNative(Handle), HandleConverter.ToNative(ClientHost.Handle), HandleConverter.ToNative(product.Handle), out buffer, HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);
				return buffer;
			}
		}

		/// <summary>
		/// Uploads a file.
		/// </summary>
		/// <param name="aBuffer">
		/// Content of the file.
		/// </param>
		/// <param name="statusClient">
		/// Client that receives the upload status.
		/// </param>
		internal void UploadFile(byte[] aBuffer, StatusQueryClient statusClient)
		{
			int uploadResult = EmbeddedResources.ReadInt32(1097);
			Dispatcher.RunBoolCallback(() => ProductService.UploadFile(HandleConverter.ToNative(Handle), HandleConverter.ToNative(ClientHost.Handle), HandleConverter.ToNative(product.Handle), aBuffer, out uploadResult, HandleConverter.ToNative(statusClient.Handle), HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);
		}

		internal void GetCurrentPath(out string path)
		{
			path = null;
			string temp = TextHolder.Text;
			Dispatcher.RunBoolCallback(() => ProductService.GetStringOption(HandleConverter.ToNative(Handle), (uint)EmbeddedResources.ReadInt32(3302), out temp, HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);

			// Copy our local variable to the var parameter
			path = temp;
		}

		internal void SetCurrentPath(string path)
		{
			Dispatcher.RunBoolCallback(() => ProductService.SetStringOption(HandleConverter.ToNative(Handle), (uint)EmbeddedResources.ReadInt32(3306), path, HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);
		}

		internal void GetEntryInfo(out string entryName, out string entryValue)
		{
			entryName = entryValue = null;
			string tempName = TextHolder.Text;
			string tempValue = TextHolder.Text;
			Dispatcher.RunBoolCallback(() => ProductService.GetStringPair(HandleConverter.ToNative(Handle), (uint)EmbeddedResources.ReadInt32(3310), out tempName, out tempValue, HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);
			entryName = tempName;
			entryValue = tempValue;
		}

		internal byte[] ReadFile(string filePath, bool isVersioned)
		{
			byte[] returnBuffer = BytesHolder.Bytes;
			Dispatcher.RunBoolCallback(() => ProductService.ReadFile(HandleConverter.ToNative(Handle), HandleConverter.ToNative(ClientHost.Handle), HandleConverter.ToNative(product.Handle), (uint)EmbeddedResources.ReadInt32(3314), out returnBuffer, filePath, isVersioned, HandleConverter.ToNative(Dispatcher.ErrorDetails)), this);
			return returnBuffer;
		}

		/// <summary>
		/// Clean up unmanaged resources owned by this instance.
		/// </summary>
		/// <param name="disposing"><c>true</c> when not in garbage collection thread context (should be always).</param>
		protected override void Dispose(bool disposing)
		{
			if (!isDisposed)
			{
				if (disposing && messageSender != null)
				{
					if (!messageSender.IsReleased)
					{
						Disposer.Release(messageSender);
						messageSender = MessageSenderHolder.Sender;
					}
				}
			}

			base.Dispose(disposing);
		}
	}
}

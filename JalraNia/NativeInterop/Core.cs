using System;

namespace NativeInterop
{
	internal abstract partial class DeviceSessionBase
	{
		protected ushort SequenceNumber;
		protected ClientTransport Transport = new ClientTransport();
		internal bool TryOpenSession(out IntPtr session, uint slotId)
		{
			session = IntPtr.Zero;
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2505));
				writer.WriteUInt32(slotId);
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) session = new IntPtr(reader.ReadUInt32());
					return success;
				}
			}
		}
		internal bool TryFindNextObject(ref IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2509));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) session = new IntPtr(reader.ReadUInt32());
					return success;
				}
			}
		}
		internal int GetItemCount(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2513));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadInt32();
				}
			}
		}
		internal int GetItemSize(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2517));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadInt32();
				}
			}
		}
		internal int GetAttributeCount(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2521));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadInt32();
				}
			}
		}
		internal int GetSlotCount(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2525));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadInt32();
				}
			}
		}
		internal byte[] ReadBytes(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2529));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadBytes();
				}
			}
		}
		internal uint ReadLength(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2533));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadUInt32();
				}
			}
		}
		internal ushort ReadUInt16(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2537));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadUInt16();
				}
			}
		}
		internal ushort ReadStatus(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2541));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadUInt16();
				}
			}
		}
		internal string ReadName(IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2545));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadString();
				}
			}
		}
		internal bool TryWriteBuffer(out IntPtr objectHandle, byte[] buffer, IntPtr session)
		{
			objectHandle = IntPtr.Zero;
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2549));
				writer.WriteBytes(buffer);
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) objectHandle = new IntPtr(reader.ReadUInt32());
					return success;
				}
			}
		}
		internal bool TryReplaceHandle(ref IntPtr objectHandle, IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2553));
				writer.WriteUInt32((uint)objectHandle.ToInt32());
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) objectHandle = new IntPtr(reader.ReadUInt32());
					return success;
				}
			}
		}
		internal string ReadLabel(IntPtr objectHandle)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2557));
				writer.WriteUInt32((uint)objectHandle.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadString();
				}
			}
		}
		internal uint ReadFlags(IntPtr objectHandle)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2561));
				writer.WriteUInt32((uint)objectHandle.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					return reader.ReadUInt32();
				}
			}
		}
		internal bool TryOpenChild(out IntPtr childHandle, IntPtr session)
		{
			childHandle = IntPtr.Zero;
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2565));
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) childHandle = new IntPtr(reader.ReadUInt32());
					return success;
				}
			}
		}
		internal bool TryLinkHandles(ref IntPtr keyHandle, IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2569));
				writer.WriteUInt32((uint)keyHandle.ToInt32());
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) keyHandle = new IntPtr(reader.ReadUInt32());
					return success;
				}
			}
		}
		internal bool TryReadName(IntPtr keyHandle, out string name, IntPtr session)
		{
			name = null;
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2573));
				writer.WriteUInt32((uint)keyHandle.ToInt32());
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) name = reader.ReadString();
					return success;
				}
			}
		}
		internal bool TryReadLabel(IntPtr keyHandle, out string label, IntPtr session)
		{
			label = null;
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2577));
				writer.WriteUInt32((uint)keyHandle.ToInt32());
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) label = reader.ReadString();
					return success;
				}
			}
		}
		internal bool TryVerify(IntPtr keyHandle, IntPtr objectHandle, IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2581));
				writer.WriteUInt32((uint)keyHandle.ToInt32());
				writer.WriteUInt32((uint)objectHandle.ToInt32());
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					return success;
				}
			}
		}
		internal bool TryVerifySignature(IntPtr keyHandle, string algorithm, string data, string signature, IntPtr session)
		{
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2585));
				writer.WriteUInt32((uint)keyHandle.ToInt32());
				writer.WriteString(algorithm);
				writer.WriteString(data);
				writer.WriteString(signature);
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					return success;
				}
			}
		}
		internal bool TrySignData(IntPtr keyHandle, string algorithm, string data, out string signature, IntPtr session)
		{
			signature = null;
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2589));
				writer.WriteUInt32((uint)keyHandle.ToInt32());
				writer.WriteString(algorithm);
				writer.WriteString(data);
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) signature = reader.ReadString();
					return success;
				}
			}
		}
		internal bool TryImportKey(out IntPtr importedHandle, IntPtr keyHandle, string keyData, IntPtr session)
		{
			importedHandle = IntPtr.Zero;
			using (ErrorMessages.RequestWriter writer = new ErrorMessages.RequestWriter())
			{
				writer.WriteUInt16((ushort)EmbeddedResources.ReadInt32(2593));
				writer.WriteUInt32((uint)keyHandle.ToInt32());
				writer.WriteString(keyData);
				writer.WriteUInt32((uint)session.ToInt32());
				using (ErrorMessages.ResponseReader reader = Transport.SendRequest(ref SequenceNumber, writer.ToArray()))
				{
					bool success = Convert.ToBoolean(reader.ReadByte());
					if (success) importedHandle = new IntPtr(reader.ReadUInt32());
					return success;
				}
			}
		}
	}
}

using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace NativeInterop
{
	internal sealed class StringTable
	{
		static StringTable()
		{
			if (StringTable.stringData == null)
			{
				string text = "Rmx4Q29ubmVjdENsaWVudCQ=";
				byte[] array = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(array, 0, array.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				StringTable.stringData = PayloadDecoder.DecodeWithFallback(97L, manifestResourceStream);
			}
		}

		public StringTable()
		{
		}

		internal static string GetString(int index)
		{
			int num = 0;
			if ((StringTable.stringData[index] & 128) == 0)
			{
				num = (int)StringTable.stringData[index];
				index++;
			}
			else if ((StringTable.stringData[index] & 64) == 0)
			{
				num = (int)((StringTable.stringData[index] & 127) << 8);
				num |= (int)StringTable.stringData[index + 1];
				index += 2;
			}
			else
			{
				num = (int)((StringTable.stringData[index] & 63) << 24);
				num |= (int)StringTable.stringData[index + 1] << 16;
				num |= (int)StringTable.stringData[index + 2] << 8;
				num |= (int)StringTable.stringData[index + 3];
				index += 4;
			}
			if (num < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(StringTable.stringData, index, num);
			return string.Intern(text);
		}

		internal static readonly byte[] stringData;
	}
}

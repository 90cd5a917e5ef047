/*
 * Each message's GetLength, Save and Load call these per field. Sizes are fixed except for strings
 * and nested messages. Every multi-byte integer is swapped to big-endian through IPAddress when
 * written and swapped back when read, so the bytes are the same on any machine. Floats and doubles
 * travel as their raw bit patterns in that same order.
 */
using System.IO;
using System.Net;
using System.Text;

namespace XDR.Translator
{
	/// <summary>
	/// Sizes, writes and reads the primitive fields of the messages, in network byte order.
	/// </summary>
	public static class Serializer
	{
		/// <summary>
		/// Fixed sizes ignore the value; the parameter lets every GetXLength be called the same
		/// way.
		/// </summary>
		public static int GetBooleanLength(bool value) { return 1; }
		public static int GetByteLength(byte value) { return 1; }
		public static int GetSByteLength(sbyte value) { return 1; }
		public static int GetUShortLength(ushort value) { return 2; }
		public static int GetIntLength(int value) { return 4; }
		public static int GetUIntLength(uint value) { return 4; }
		public static int GetFloatLength(float value) { return 4; }
		public static int GetLongLength(long value) { return 8; }
		public static int GetULongLength(ulong value) { return 8; }
		public static int GetDoubleLength(double value) { return 8; }

		// A string is a 4-byte byte count followed by its bytes; null goes out as an empty string.
		public static int GetStringLength(string value, string encoding)
		{
			// E.g. "héllo" in UTF-8 is 6 bytes, so 10 in all; an encoding name GetEncoding doesn't
			// know throws.
			return 4 + (value == null ? 0 : Encoding.GetEncoding(encoding).GetByteCount(value));
		}

		// A nested message leaves out its id.
		public static int GetMessageLength(IMessage msg)
		{
			// Set before sizing, just as SaveMessage and LoadMessage set it before writing and
			// reading, so all three agree on the layout.
			msg.SetSubMessageFlag(true);
			return msg.GetLength();
		}

		public static void SaveBoolean(BinaryWriter stream, bool value) { stream.Write((byte)(value ? 1 : 0)); }
		public static void SaveByte(BinaryWriter stream, byte value) { stream.Write(value); }
		public static void SaveSByte(BinaryWriter stream, sbyte value) { stream.Write(value); }
		/// <summary>
		/// The ushort is swapped as a short and cast back, so its bits are kept: 0x0102 is written
		/// as 01 02, and 0xFFFF stays 0xFFFF.
		/// </summary>
		public static void SaveUShort(BinaryWriter stream, ushort value) { stream.Write((ushort)IPAddress.HostToNetworkOrder((short)value)); }
		public static void SaveInt(BinaryWriter stream, int value) { stream.Write(IPAddress.HostToNetworkOrder(value)); }
		public static void SaveUInt(BinaryWriter stream, uint value) { stream.Write((uint)IPAddress.HostToNetworkOrder((int)value)); }
		public static void SaveLong(BinaryWriter stream, long value) { stream.Write(IPAddress.HostToNetworkOrder(value)); }
		public static void SaveULong(BinaryWriter stream, ulong value) { stream.Write((ulong)IPAddress.HostToNetworkOrder((long)value)); }
		/// <summary>
		/// The exact bits go out as an int: 1.0f is written as 3F 80 00 00.
		/// </summary>
		public static void SaveFloat(BinaryWriter stream, float value) { SaveInt(stream, System.BitConverter.SingleToInt32Bits(value)); }
		public static void SaveDouble(BinaryWriter stream, double value) { SaveLong(stream, System.BitConverter.DoubleToInt64Bits(value)); }

		public static void SaveString(BinaryWriter stream, string value, string encoding)
		{
			// Null writes a zero length, so it reads back as an empty string, not null.
			byte[] bytes = value == null ? new byte[0] : Encoding.GetEncoding(encoding).GetBytes(value);
			SaveInt(stream, bytes.Length);
			stream.Write(bytes);
		}

		public static void SaveMessage(BinaryWriter stream, IMessage msg)
		{
			msg.SetSubMessageFlag(true);
			msg.Save(stream);
		}

		public static bool LoadBoolean(BinaryReader stream) { return stream.ReadByte() != 0; }
		public static byte LoadByte(BinaryReader stream) { return stream.ReadByte(); }
		public static sbyte LoadSByte(BinaryReader stream) { return stream.ReadSByte(); }
		/// <summary>
		/// Read as a big-endian short, swapped, then cast back to ushort, mirroring SaveUShort.
		/// </summary>
		public static ushort LoadUShort(BinaryReader stream) { return (ushort)IPAddress.NetworkToHostOrder(stream.ReadInt16()); }
		public static int LoadInt(BinaryReader stream) { return IPAddress.NetworkToHostOrder(stream.ReadInt32()); }
		public static uint LoadUInt(BinaryReader stream) { return (uint)IPAddress.NetworkToHostOrder(stream.ReadInt32()); }
		public static long LoadLong(BinaryReader stream) { return IPAddress.NetworkToHostOrder(stream.ReadInt64()); }
		public static ulong LoadULong(BinaryReader stream) { return (ulong)IPAddress.NetworkToHostOrder(stream.ReadInt64()); }
		public static float LoadFloat(BinaryReader stream) { return System.BitConverter.Int32BitsToSingle(LoadInt(stream)); }
		public static double LoadDouble(BinaryReader stream) { return System.BitConverter.Int64BitsToDouble(LoadLong(stream)); }

		public static string LoadString(BinaryReader stream, string encoding)
		{
			// The length prefix sets how many bytes are read; at the end of the stream ReadBytes
			// gives fewer, so the string comes back shorter instead of failing.
			int length = LoadInt(stream);
			return Encoding.GetEncoding(encoding).GetString(stream.ReadBytes(length));
		}

		public static void LoadMessage(BinaryReader stream, IMessage msg)
		{
			msg.SetSubMessageFlag(true);
			msg.Load(stream);
		}
	}
}

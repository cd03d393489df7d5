// Stand-in for msgpack-cli's MsgPack.BoxingPacker, over the MessagePack package's reader and writer. Pack takes null,
// bool, integers, float/double, string, byte[], IDictionary (map) and other IEnumerable (array). Unpack gives null,
// bool, int (long / ulong when larger), double, string, byte[], object[] and Dictionary<string, object> (keys as text).
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MessagePack;

namespace MsgPack
{
	public class BoxingPacker
	{
		public byte[] Pack(object o)
		{
			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			MessagePackWriter writer = new MessagePackWriter(buffer);
			Write(ref writer, o);
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		public object Unpack(byte[] buf)
		{
			MessagePackReader reader = new MessagePackReader(buf);
			return Read(ref reader);
		}

		static void Write(ref MessagePackWriter w, object o)
		{
			if (o == null) { w.WriteNil(); return; }
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.Boolean: w.Write((bool)o); return;
				case TypeCode.SByte: case TypeCode.Int16: case TypeCode.Int32: case TypeCode.Int64:
					w.Write(Convert.ToInt64(o)); return;
				case TypeCode.Byte: case TypeCode.UInt16: case TypeCode.UInt32: case TypeCode.UInt64:
					w.Write(Convert.ToUInt64(o)); return;
				case TypeCode.Single: w.Write((float)o); return;
				case TypeCode.Double: case TypeCode.Decimal: w.Write(Convert.ToDouble(o)); return;
				case TypeCode.String: case TypeCode.Char: w.Write(o.ToString()); return;
			}
			if (o is Enum) { w.Write(Convert.ToInt64(o)); return; }
			byte[] bytes = o as byte[];
			if (bytes != null) { w.Write(bytes); return; }
			IDictionary map = o as IDictionary;
			if (map != null)
			{
				w.WriteMapHeader(map.Count);
				foreach (DictionaryEntry e in map) { Write(ref w, e.Key); Write(ref w, e.Value); }
				return;
			}
			IEnumerable seq = o as IEnumerable;
			if (seq != null)
			{
				List<object> items = new List<object>();
				foreach (object item in seq) items.Add(item);
				w.WriteArrayHeader(items.Count);
				foreach (object item in items) Write(ref w, item);
				return;
			}
			throw new ArgumentException("BoxingPacker cannot pack " + o.GetType());
		}

		static object Read(ref MessagePackReader r)
		{
			switch (r.NextMessagePackType)
			{
				case MessagePackType.Nil: r.ReadNil(); return null;
				case MessagePackType.Boolean: return r.ReadBoolean();
				case MessagePackType.Integer:
					if (r.NextCode == MessagePackCode.UInt64)
					{
						ulong u = r.ReadUInt64();
						return u <= long.MaxValue ? Small((long)u) : u;
					}
					return Small(r.ReadInt64());
				case MessagePackType.Float: return r.NextCode == MessagePackCode.Float32 ? (double)r.ReadSingle() : r.ReadDouble();
				case MessagePackType.String: return r.ReadString();
				case MessagePackType.Binary: return r.ReadBytes().Value.ToArray();
				case MessagePackType.Array:
					object[] arr = new object[r.ReadArrayHeader()];
					for (int i = 0; i < arr.Length; i++) arr[i] = Read(ref r);
					return arr;
				case MessagePackType.Map:
					int n = r.ReadMapHeader();
					Dictionary<string, object> dict = new Dictionary<string, object>(n);
					for (int i = 0; i < n; i++)
					{
						object key = Read(ref r);
						dict[Convert.ToString(key, CultureInfo.InvariantCulture) ?? ""] = Read(ref r);
					}
					return dict;
			}
			throw new FormatException("BoxingPacker cannot unpack type " + r.NextMessagePackType);
		}

		static object Small(long v) { return v >= int.MinValue && v <= int.MaxValue ? (object)(int)v : v; }
	}
}

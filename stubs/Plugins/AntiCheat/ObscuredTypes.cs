// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt/String/Bool/Double: plain value wrappers (no in-memory
// encryption) with the implicit conversions, equality and ordering, ToString and GetDecrypted that the game uses.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
	{
		readonly int value;

		ObscuredInt(int value) { this.value = value; }

		public int GetDecrypted() { return value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public static bool operator ==(ObscuredInt a, ObscuredInt b) { return a.value == b.value; }
		public static bool operator !=(ObscuredInt a, ObscuredInt b) { return a.value != b.value; }

		public bool Equals(ObscuredInt other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public int CompareTo(ObscuredInt other) { return value.CompareTo(other.value); }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredDouble : IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>
	{
		readonly double value;

		ObscuredDouble(double value) { this.value = value; }

		public double GetDecrypted() { return value; }

		public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
		public static implicit operator double(ObscuredDouble o) { return o.value; }
		public static bool operator ==(ObscuredDouble a, ObscuredDouble b) { return a.value.Equals(b.value); }
		public static bool operator !=(ObscuredDouble a, ObscuredDouble b) { return !a.value.Equals(b.value); }

		public bool Equals(ObscuredDouble other) { return value.Equals(other.value); }
		public override bool Equals(object obj) { return obj is ObscuredDouble && Equals((ObscuredDouble)obj); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public int CompareTo(ObscuredDouble other) { return value.CompareTo(other.value); }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		readonly bool value;

		ObscuredBool(bool value) { this.value = value; }

		public bool GetDecrypted() { return value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool o) { return o.value; }
		public static bool operator ==(ObscuredBool a, ObscuredBool b) { return a.value == b.value; }
		public static bool operator !=(ObscuredBool a, ObscuredBool b) { return a.value != b.value; }

		public bool Equals(ObscuredBool other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	// A reference type like string: a null string converts to a null ObscuredString and back.
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>, IComparable<ObscuredString>
	{
		readonly string value;

		ObscuredString(string value) { this.value = value; }

		public string GetDecrypted() { return value; }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString o) { return ReferenceEquals(o, null) ? null : o.value; }

		public static bool operator ==(ObscuredString a, ObscuredString b) { return string.Equals((string)a, (string)b); }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return !string.Equals((string)a, (string)b); }

		public bool Equals(ObscuredString other) { return !ReferenceEquals(other, null) && value == other.value; }
		public override bool Equals(object obj) { return Equals(obj as ObscuredString) || (obj is string && value == (string)obj); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public int CompareTo(ObscuredString other) { return string.Compare(value, (string)other); }
		public override string ToString() { return value; }
	}
}

// Stand-in for the anti-cheat kit's obscured value types (CodeStage.AntiCheat.ObscuredTypes):
// they hold the plain value (no encryption) and convert implicitly to and from it.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt : System.IEquatable<ObscuredInt>
	{
		int value;
		ObscuredInt(int v) { value = v; }

		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public bool Equals(ObscuredInt o) { return value == o.value; }
		public override bool Equals(object o) { return o is ObscuredInt && Equals((ObscuredInt)o); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredBool : System.IEquatable<ObscuredBool>
	{
		bool value;
		ObscuredBool(bool v) { value = v; }

		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
		public static implicit operator bool(ObscuredBool o) { return o.value; }
		public bool Equals(ObscuredBool o) { return value == o.value; }
		public override bool Equals(object o) { return o is ObscuredBool && Equals((ObscuredBool)o); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	public sealed class ObscuredString : System.IEquatable<ObscuredString>
	{
		string value;
		ObscuredString(string v) { value = v; }

		public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
		public static implicit operator string(ObscuredString o) { return ReferenceEquals(o, null) ? null : o.value; }
		public bool Equals(ObscuredString o) { return (string)this == (string)o; }
		public override bool Equals(object o) { return o is ObscuredString ? Equals((ObscuredString)o) : o is string && value == (string)o; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value; }
	}
}

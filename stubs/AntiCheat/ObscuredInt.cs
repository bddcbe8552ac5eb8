// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredInt: an int kept XOR-ed with a key
// in memory, converting to and from int implicitly. The two private fields are [SerializeField] so that
// serializers that walk fields (FullSerializer) store and restore it.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		const int DefaultKey = 0x2A5F3C71;

		[SerializeField]
		int currentCryptoKey;

		[SerializeField]
		int hiddenValue;

		ObscuredInt(int value)
		{
			currentCryptoKey = DefaultKey;
			hiddenValue = value ^ DefaultKey;
		}

		int Decrypted
		{
			get { return hiddenValue ^ currentCryptoKey; }
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.Decrypted;
		}

		public bool Equals(ObscuredInt other)
		{
			return Decrypted == other.Decrypted;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt && Equals((ObscuredInt)obj);
		}

		public override int GetHashCode()
		{
			return Decrypted.GetHashCode();
		}

		public override string ToString()
		{
			return Decrypted.ToString();
		}
	}
}

using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 倍精度の値（平方根を持つ）
	/// </summary>
	[Serializable]
	public struct Double
	{
		[SerializeField]
		private double _value;

		public double Sqrt { get { return Math.Sqrt(_value); } }

		public static implicit operator Double( double value ) { return new Double { _value = value }; }
		public static implicit operator double( Double value ) { return value._value; }
	}
}

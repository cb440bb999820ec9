using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 単精度の値
	/// </summary>
	[Serializable]
	public struct Float
	{
		[SerializeField]
		private float _value;

		public static implicit operator Float( float value ) { return new Float { _value = value }; }
		public static implicit operator float( Float value ) { return value._value; }
	}
}

using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 戦術設定
	/// </summary>
	[Serializable]
	public class TacticsData : ICloneable
	{
		[SerializeField]
		private	string	_id;
		[SerializeField]
		private	string	_name;

		public TacticsData()
		{
			_id = HDDataSetDef.NULL;
			_name = HDDataSetDef.NULL;
		}
		public string id
		{
			get { return _id = _id == null ? HDDataSetDef.NULL : _id; }
		}
		public string name
		{
			get { return _name = _name == null ? HDDataSetDef.NULL : _name; }
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}

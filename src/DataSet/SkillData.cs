using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// スキル設定
	/// </summary>
	[Serializable]
	public class SkillData : ICloneable
	{
		[SerializeField]
		private	string	_id;
		[SerializeField]
		private	string	_name;
		[SerializeField]
		private	int	_power;

		public SkillData()
		{
			_id = HDDataSetDef.NULL;
			_name = HDDataSetDef.NULL;
			_power = 0;
		}
		public string id
		{
			get { return _id = _id == null ? HDDataSetDef.NULL : _id; }
		}
		public string name
		{
			get { return _name = _name == null ? HDDataSetDef.NULL : _name; }
		}
		public int power
		{
			get { return _power; }
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// 研究誌：開けるユニットと研究の段階
	/// </summary>
	[Serializable]
	public class ResearchMatrixSet
	{
		[SerializeField]
		private int _level;
		[SerializeField]
		private List<UnitData> _units;

		public ResearchMatrixSet()
		{
			// The player's units not yet in a barrack when the set is made, in roster order
			_units = GameDatas.Instance.userData.UnitData.player.FindAll( u => u.barrack == HDDataSetDef.NONINDEX );
		}

		public int level { get { return _level; } set { _level = value; } }

		public UnitData GetUnit()
		{
			return	_level >= 0 && _level < _units.Count ? _units[_level] : null;
		}
	}
}

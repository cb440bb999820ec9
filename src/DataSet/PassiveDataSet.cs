using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// パッシブスキル定義シートの行
	/// </summary>
	[Serializable]
	public class PassiveDataSet
	{
		[SerializeField]
		private	string	_id;

		public string id
		{
			get { return _id = _id == null ? HDDataSetDef.NULL : _id; }
		}
	}
}

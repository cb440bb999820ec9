/*
 * Handles research-matrix events: callFunction caches the incoming data set and then dispatches by
 * name, and OnOpenUnit marks the selected unit for research and advances the level.
 */
using DataSet;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;
using ConstroPhase;
using DG.Tweening;

namespace Conditions
{
	class ResearchMatrixFunctions : coreEventClassBase
	{
		DataSet.ResearchMatrixSet	_data;

		public ResearchMatrixFunctions() : base()
		{
		}
		public override int callFunction( string name, object[] arg, object[] option )
		{
			// _data must be set here before dispatch, because OnOpenUnit reads it.
			_data = (DataSet.ResearchMatrixSet)arg[0];
			return	execFunction( name, option );
		}
		/// <summary>
		/// 研究誌ユニット選択
		/// </summary>
		public int OnOpenUnit()
		{
			CoreSystem.SoundManager5.Instance.PlaySystem( "se/SE0812_comedy.16" );

			var unit = _data.GetUnit();
			if ( unit != null )
			{
				unit.barrack = _userData.defaultScreenSet.toBarrack;
				unit.isResearch = true;
			}
			// The level rises even when GetUnit returns null.
			_data.level++;

			return	2;
		}
	}
}

using DataSet;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Conditions
{
	class ResearchMatrixConditions : ConditionsBase
	{
		public ResearchMatrixConditions()
		{
		}

		/// <summary>
		/// Ids 0 to 8 are all allowed unconditionally; any other id returns false, so a new command
		/// id stays disabled until a case is added here.
		/// </summary>
		public override bool GetConditions( int id )
		{
			switch( id )
			{
				//		0=DO_UNDIGGED	未採掘ユニットダイアログを開く
				case 0:
					return true;

				//		1=DO_SEARCH_1	研究誌コマンド１
				case 1:
					return	true;

				//		2=DO_SEARCH_2	研究誌コマンド２
				case 2:
					return	true;

				//		3=DO_RESEARCH	合成
				case 3:
					return	true;

				//		4=DO_HELP	ヘルプ
				case 4:
					return	true;

				//		5=DO_UNITSELECT_LEFT	研究誌未使用ユニット選択(左)
				case 5:
					return true;

				//		6=DO_UNITSELECT_RIGHT	研究誌未使用ユニット選択(右)
				case 6:
					return true;
					
				//		7=DO_NOT_DIGGED		未発見ユニット選択
				case 7:
					return true;
			 
				//		8=DO_CLOSE_UNIT_DIALOG		ユニット情報閉じる
				case 8:
					return true;
			}

			return	false;
		}
	}
}

using System.Collections.Generic;
using DataSet;
using UnityEngine;

namespace BattleSystem
{
	public class BattleCalc : MonoBehaviour
	{
		public List<DivisionData> battleDivision = new List<DivisionData>();	// [0] player, [1] enemy
		public List<string> tags = new List<string>();
		public bool unLockFlag;
		public bool battleStartFlg;
		public bool unitBattleEndFlg;
		public int saleIngot;
		public int score;
		public GameObject DBtext;
		public int Player2EnemyTarget;
		public int Enemy2PlayerTarget;

		public void InitBattleCalc( bool flag ) { throw new System.NotImplementedException(); }
		public void SetTarget() { throw new System.NotImplementedException(); }
		public void InitTactics() { throw new System.NotImplementedException(); }
		public void BackUpHpNow() { throw new System.NotImplementedException(); }
		public void GetInitiative() { throw new System.NotImplementedException(); }
		public void BTL_InitCalcL1M1N1() { throw new System.NotImplementedException(); }
		public void BTL_InitCalcCE() { throw new System.NotImplementedException(); }
		public void SkillBattlePay() { throw new System.NotImplementedException(); }
		public void AutoSale( List<string> items ) { throw new System.NotImplementedException(); }
		public bool CheckResult( HDDataSetDef.ENUMRESULT0 result ) { throw new System.NotImplementedException(); }
		public bool CheckAllDeath() { throw new System.NotImplementedException(); }
		public List<int> TotalPayment() { throw new System.NotImplementedException(); }

		public List<string> SetTrickTag() { throw new System.NotImplementedException(); }
		public List<string> SkillBattleStart() { throw new System.NotImplementedException(); }
		public List<string> PreScriptEvent( int script ) { throw new System.NotImplementedException(); }
		public List<string> PostScriptEvent( int script, bool result ) { throw new System.NotImplementedException(); }
		public List<string> SkillBattleTactics2() { throw new System.NotImplementedException(); }
		public List<string> SkillBattleTactics3() { throw new System.NotImplementedException(); }
		public List<string> SkillBattleTactics4() { throw new System.NotImplementedException(); }
		public List<string> SkillBattleUnit() { throw new System.NotImplementedException(); }
		public List<string> SkillBattleContinuation() { throw new System.NotImplementedException(); }
		public List<string> SetRoundUp() { throw new System.NotImplementedException(); }
		public List<string> TagEncountResult() { throw new System.NotImplementedException(); }

		public IEnumerable<string> SetUpDate( bool flag ) { throw new System.NotImplementedException(); }
		public IEnumerable<string> SetField() { throw new System.NotImplementedException(); }
		public IEnumerable<string> TagDivisionInfo() { throw new System.NotImplementedException(); }
		public IEnumerable<string> TagTacticsDelete() { throw new System.NotImplementedException(); }
		public IEnumerable<string> CheckMedallion() { throw new System.NotImplementedException(); }
		public IEnumerable<string> CheckCrushMoney() { throw new System.NotImplementedException(); }

		public string TagDivisionResult() { throw new System.NotImplementedException(); }
		public string TagGetItem( List<string> items ) { throw new System.NotImplementedException(); }
		public string TagViewUnit() { throw new System.NotImplementedException(); }
		public string TagResult( int exp, int winings, int saleIngot, List<int> reward, List<int> result ) { throw new System.NotImplementedException(); }
		public string SetFinalResult( List<int> rewards ) { throw new System.NotImplementedException(); }
	}
}

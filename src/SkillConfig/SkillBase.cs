using System;
using System.Collections.Generic;
using System.Linq;
using DataSet;

namespace SkillConfig
{
	public class SkillBase : ICloneable
	{
		// Tactics timings 0, 1 and 2 are cast to 256, 512 and 1024; each SkillList run executes one timing.
		public enum SkillTiming
		{
			常時 = 0,		// passive: only read by the queries
			ラウンド = 256,	// AllTimingSkillExecCalc, each round
			計算時 = 512,	// BattleCalcTimingSkillExecCalc
			支払 = 1024,	// BattlePaySkillExecCalc
		}

		public const int MAXCOUNT = 99;

		public string id = HDDataSetDef.NULL;
		public string name = HDDataSetDef.NULL;
		public int power;
		public string target = HDDataSetDef.NULL;
		public bool execActive = true;
		public SkillTiming timing = SkillTiming.常時;
		public int attribute;	// 0 = none, 1 = confusion (attacks its own side), other > 0 = other ailments
		public int dominion;
		public int count;	// rounds left; 0 = no limit
		public int slot = HDDataSetDef.NONINDEX;	// the equip slot whose item gives it
		public int unitIndex = HDDataSetDef.NONINDEX;	// the unit and division that granted it (setBase)
		public int division = HDDataSetDef.NONDIVISION;
		public DivisionData divTo;
		public List<UnitData> unitsTo;

		public void setBase( object div, object divTo, object unit, object[] unitsTo, int count, int power )
		{
			this.unitIndex = ((UnitData)unit).index;
			this.division = ((DivisionData)div).index;
			this.divTo = divTo as DivisionData;
			this.unitsTo = unitsTo.OfType<UnitData>().ToList();
			this.count = count;
			this.power = power;
		}
		public void SetDominion( int dominion ) { this.dominion = dominion; }
		public void SetTiming( SkillTiming timing ) { this.timing = timing; }
		public void SetAttribute( int attribute ) { this.attribute = attribute; }
		public void SetTarget( string target ) { this.target = target; }

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}

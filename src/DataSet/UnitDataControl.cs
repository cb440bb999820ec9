/*
 * Holds the player-side and enemy-side UnitData lists and runs bulk work across them: deep
 * copying, resyncing units and their equipment against the master UnitDataSet and item lists,
 * index lookups, skill resets, healing and experience at turn end, hiring figures, ranking tables
 * and battle HP resets. Most player-side operations act only on units whose barrack is 0 or 1, and
 * the "2" variants also skip IsStandBy units. Difficulty, turn, divisions and per-turn resource
 * amounts are read from GameDatas.Instance.userData when each method runs. That data must be
 * loaded before UpdateSet, RestoreSkills, HealEnemy or TurnEnd is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataSet
{
    [Serializable]
    public class UnitDataControl : ICloneable, IHealControl
    {
        #region 非公開変数
        [SerializeField]
        private List<UnitData> _player;
        [SerializeField]
        private List<UnitData> _enemy;
        #endregion

        public UnitDataControl()
        {
            _player = new List<UnitData>();
            _enemy = new List<UnitData>();
        }
        /// <summary>
        /// Copy constructor that deep-copies through Set, so dat and its two raw lists must be
        /// non-null.
        /// </summary>
        public UnitDataControl(UnitDataControl dat)
        {
            Set(dat);
        }

        #region 公開変数
        #region 配列
        public List<UnitData> player
        {
            // A null backing list is replaced with an empty one and kept, so callers can add to
            // the returned list. Set, Clone, UpdateSet and the dictionary builders read _player
            // and _enemy directly and bypass this fallback.
            get { _player = _player == null ? new List<UnitData>() : _player; return _player; }
            set { _player = value; }
        }
        public List<UnitData> enemy
        {
            get { _enemy = _enemy == null ? new List<UnitData>() : _enemy; return _enemy; }
            set { _enemy = value; }
        }
        #endregion
        #endregion
        #region 公開メソッド
        /// <summary>
        /// Replaces both lists with new lists of cloned units, so later edits to either control
        /// stay separate. It reads dat's raw fields, not its properties, so those lists must be
        /// non-null.
        /// </summary>
        public void Set(UnitDataControl dat)
        {
            _player = new List<UnitData>();
            foreach (UnitData ur in dat._player)
            {
                _player.Add((UnitData)ur.Clone());
            }
            _enemy = new List<UnitData>();
            foreach (UnitData ur in dat._enemy)
            {
                _enemy.Add((UnitData)ur.Clone());
            }
        }
        /// <summary>
        /// Makes the same deep copy as Set, but into a new control; the empty lists made by the
        /// default constructor are replaced.
        /// </summary>
        public object Clone()
        {
            UnitDataControl dat = new UnitDataControl();
            dat._player = new List<UnitData>();
            foreach (UnitData ur in _player)
            {
                dat._player.Add((UnitData)ur.Clone());
            }
            dat._enemy = new List<UnitData>();
            foreach (UnitData ur in _enemy)
            {
                dat._enemy.Add((UnitData)ur.Clone());
            }
            return dat;
        }

        /// <summary>
        /// Re-applies master data to every unit whose id has a UnitDataSet entry, then checks each
        /// equip slot against the master's allowed equip id for that slot. Player and enemy units
        /// are handled the same except when an item does not match.
        /// </summary>
        public void UpdateSet()
        {
            // With no master list the whole resync is skipped and every unit stays as it is.
            if (GameDatas.Instance.userData.UnitDataSet != null)
            {
                foreach (UnitData unit in _player)
                {
                    // Matches on id; a unit with no master entry keeps its current data and
                    // equipment.
                    UnitDataSet uds = GameDatas.Instance.userData.UnitDataSet.Find((a) => { return a.id == unit.id; });
                    if (uds != null)
                    {
                        unit.UpdateSet(uds);
                        for (int i = 0; i < unit.equip.Count; i++)
                        {
                            // Only slots holding an item index above NONINDEX are looked up in the
                            // item list; a missing item is left alone.
                            if (unit.equip[i].index > HDDataSetDef.NONINDEX)
                            {
                                ItemDataSet tem = GameDatas.Instance.userData.itemDatas.Find((a) => { return a.index == unit.equip[i].index; });
                                if (tem != null)
                                {
                                    // A player unit whose equipped item's equipType.id differs
                                    // from the master's id for that slot has the item taken off
                                    // through RemoveEquip.
                                    if (tem.equipType.id != uds.equipID[i])
                                    {
                                        unit.RemoveEquip(i);
                                    }
                                }
                            }
                            // The slot's equipID is overwritten from the master whether or not the
                            // slot holds an item, so uds.equipID needs at least unit.equip.Count
                            // entries.
                            unit.equip[i].equipID = uds.equipID[i];
                        }
                    }
                }
                foreach (UnitData unit in _enemy)
                {
                    UnitDataSet uds = GameDatas.Instance.userData.UnitDataSet.Find((a) => { return a.id == unit.id; });
                    if (uds != null)
                    {
                        unit.UpdateSet(uds);
                        for (int i = 0; i < unit.equip.Count; i++)
                        {
                            if (unit.equip[i].index > HDDataSetDef.NONINDEX)
                            {
                                ItemDataSet tem = GameDatas.Instance.userData.itemDatas.Find((a) => { return a.index == unit.equip[i].index; });
                                if (tem != null)
                                {
                                    if (tem.equipType.id != uds.equipID[i])
                                    {
                                        // Where the player loop calls RemoveEquip on a mismatch,
                                        // the enemy loop calls SetEquip with the found item.
                                        unit.SetEquip(i, tem);
                                    }
                                }
                            }
                            unit.equip[i].equipID = uds.equipID[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys by unit.index. If two units share an index, the later one in the list wins, so the
        /// dictionary can hold fewer entries than the list.
        /// </summary>
        public Dictionary<int, UnitData> GetPlayerDic()
        {
            Dictionary<int, UnitData> dic = new Dictionary<int, UnitData>();
            foreach (UnitData unit in _player)
            {
                dic[unit.index] = unit;
            }
            return dic;
        }
        public Dictionary<int, UnitData> GetEnemyDic()
        {
            Dictionary<int, UnitData> dic = new Dictionary<int, UnitData>();
            foreach (UnitData unit in _enemy)
            {
                dic[unit.index] = unit;
            }
            return dic;
        }
        /// <summary>
        /// Only n == 1 selects the player side; any other value, such as 0 or 2, returns the enemy
        /// dictionary.
        /// </summary>
        public Dictionary<int, UnitData> GetDic(int n)
        {
            if (n == 1)
            {
                return GetPlayerDic();
            }
            return GetEnemyDic();
        }

        /// <summary>
        /// Player units get 0 as the second SetBaseSkill argument. Enemy units get their division's
        /// dominion, or 1 when division is not below the enemy division count.
        /// </summary>
        public void RestoreSkills()
        {
            foreach (UnitData ud in player)
            {
                ud.SetBaseSkill(ud.unitDatas, 0);
            }
            foreach (UnitData ud in enemy)
            {
                ud.SetBaseSkill(ud.unitDatas, ud.division < GameDatas.Instance.userData.Divisions.enemy.Count ? GameDatas.Instance.userData.Divisions.enemy[ud.division].dominion : 1);
            }
        }
        #region IHealControl
        /// <summary>
        /// Sums each active (barrack 0 or 1) player unit's health cost for the given rate; with no
        /// such units it returns 0.
        /// </summary>
        public int GetHealthCost(float per)
        {
            int result = 0;
            foreach (UnitData ud in player)
            {
                if (ud.barrack == 0 || ud.barrack == 1)
                {
                    result += ud.GetHealthCost(per);
                }
            }
            return result;
        }
        /// <summary>
        /// Same sum as GetHealthCost, but also leaves out IsStandBy units, so it never exceeds
        /// GetHealthCost for the same rate, provided each unit's cost is non-negative.
        /// </summary>
        public int GetHealthCost2(float per)
        {
            int result = 0;
            foreach (UnitData ud in player)
            {
                if (ud.barrack == 0 || ud.barrack == 1)
                {
                    if (!ud.IsStandBy)
                    {
                        result += ud.GetHealthCost(per);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Heals active player units by the rate; Heal2 applies the same healing but skips standby
        /// units, matching GetHealthCost2.
        /// </summary>
        public void Heal(float per)
        {
            foreach (UnitData ud in player)
            {
                if (ud.barrack == 0 || ud.barrack == 1)
                {
                    ud.Heal(per);
                }
            }
        }
        public void Heal2(float per)
        {
            foreach (UnitData ud in player)
            {
                if (ud.barrack == 0 || ud.barrack == 1)
                {
                    if (!ud.IsStandBy)
                    {
                        ud.Heal(per);
                    }
                }
            }
        }
        private DivisionDataControl divisions
        {
            get { return GameDatas.Instance.userData.Divisions; }
        }

        /// <summary>
        /// Adds hpadd through Heal and expadd straight to exp on every active player unit; units in
        /// other barracks get nothing.
        /// </summary>
        public void HealExp(int hpadd, int expadd)
        {
            foreach (UnitData ud in player)
            {
                if (ud.barrack == 0 || ud.barrack == 1)
                {
                    ud.Heal(hpadd);
                    ud.exp += expadd;
                }
            }
        }
        /// <summary>
        /// Heals every enemy unit by the same amount, with no barrack or standby filter.
        /// </summary>
        public void HealE(int add)
        {

            foreach (UnitData ud in enemy)
            {
                ud.Heal(add);
            }
        }
        private GameData gamedata
        {
            get { return GameDatas.Instance.userData.gameData; }
        }
        private int Diff
        {
            // Sum of the two difficulty settings, used as the multiplier in HealEnemy.
            get { return gamedata.difficulty + gamedata.difficulty2; }
        }
        public int HealEnemy
        {
            get
            {
                Double turn = (Double)(float)gamedata.turn;
                // Per-turn enemy heal: (Diff + 1) * 10 plus turn.Sqrt scaled by Diff and
                // truncated. With Diff 0 it is always 10 whatever the turn. With Diff 2 it is 30
                // plus the truncated value of twice turn.Sqrt.
                return (Diff + 1) * 10 + (int)(turn.Sqrt * Diff);
            }
        }
        private ForceData forcedata
        {
            get { return GameDatas.Instance.userData.forceData; }
        }
        /// <summary>
        /// Heals and grants experience to the player side from forceData resource entries 4 and 5,
        /// then heals the enemy side by HealEnemy. The resource list needs at least six entries.
        /// </summary>
        public void TurnEnd()
        {
            HealExp(forcedata.resource[4].add, forcedata.resource[5].add);
            HealE(HealEnemy);
        }
        #endregion

        /// <summary>
        /// Returns [count, average level] over active player units.
        /// </summary>
        public List<int> GetEmploy()
        {
            List<int> sums = HDDataSetDef.SetInitialize<int>(2, 0);
            foreach (UnitData ud in player)
            {
                if (ud.barrack != 0 && ud.barrack != 1) continue;
                sums[0]++;
                sums[1] += ud.level;
            }
            // Integer average: levels 3, 4 and 6 give 13 / 3 = 4. With no active units the count
            // stays 0 and the division is skipped, returning 0.
            sums[1] = sums[0] > 0 ? sums[1] / sums[0] : 0;

            return sums;
        }

        /// <summary>
        /// Builds a flat ranking table of (job, unique, score) triples for player units, sorted by
        /// the chosen statistic.
        /// </summary>
        public List<string> UnitRankingSort(HDDataSetDef.ENUMUNITRANKING typ)
        {
            List<UnitData> sortlist = new List<UnitData>();
            foreach (UnitData unit in player)
            {
                // This filter is wider than the barrack 0/1 filter used elsewhere: any barrack of
                // 0 or more is ranked.
                if (unit.barrack > -1)
                {

                    sortlist.Add(new UnitData(unit));
                }
            }
            if (typ == HDDataSetDef.ENUMUNITRANKING.攻撃ダメージ)
            {
                // The comparer b - a sorts in descending order, so the highest attack comes first.
                // List.Sort is unstable, so units with equal scores can come out in any order.
                sortlist.Sort((a, b) => { return b.ranking.attack - a.ranking.attack; });
            }
            else if (typ == HDDataSetDef.ENUMUNITRANKING.反撃ダメージ)
            {
                sortlist.Sort((a, b) => { return b.ranking.strike - a.ranking.strike; });
            }
            else
            {
                sortlist.Sort((a, b) => { return b.ranking.kill - a.ranking.kill; });
            }

            // Slots with no unit to fill them keep HDDataSetDef.NULL.
            List<string> result = HDDataSetDef.SetInitialize<string>(HDDataSetDef.RANKINGCOUNT, HDDataSetDef.NULL);
            // Caps the filled length at RANKINGCOUNT. For example, two ranked units give max 6
            // whenever RANKINGCOUNT is at least 6, so the loop writes slots 0 to 5.
            int max = sortlist.Count * 3 < HDDataSetDef.RANKINGCOUNT ? sortlist.Count * 3 : HDDataSetDef.RANKINGCOUNT;
            for (int i = 0; i * 3 < max; i++)
            {
                result[i * 3 + 0] = sortlist[i].job.ToString();
                result[i * 3 + 1] = sortlist[i].unique;
                // The score column matches the sort key: attack, strike, or kill for any other
                // ranking type.
                result[i * 3 + 2] = typ == HDDataSetDef.ENUMUNITRANKING.攻撃ダメージ ? sortlist[i].ranking.attack.ToString() : typ == HDDataSetDef.ENUMUNITRANKING.反撃ダメージ ? sortlist[i].ranking.strike.ToString() : sortlist[i].ranking.kill.ToString();
            }
            return result;
        }

        /// <summary>
        /// Clears battle HP on both sides, active or not.
        /// </summary>
        public void InitBattleHP()
        {
            foreach (UnitData ud in player)
            {
                ud.ClearBattleHP();
            }
            foreach (UnitData ud in enemy)
            {
                ud.ClearBattleHP();
            }
        }
        /// <summary>
        /// Counts every player unit whose NoEntry flag is set, in any barrack.
        /// </summary>
        public int UnregisteredPlayer()
        {
            int c = 0;
            foreach (UnitData ud in player)
            {
                if (ud.NoEntry)
                {
                    c++;
                }
            }

            return c;
        }
        /// <summary>
        /// Calls hp.SetNow1 only on active player units whose DEATH flag is set; living units keep
        /// their HP.
        /// </summary>
        public void EventBattleHP1()
        {
            foreach (UnitData ud in player)
            {
                if (ud.barrack == 0 || ud.barrack == 1)
                {
                    if (ud.DEATH)
                    {
                        ud.hp.SetNow1();
                    }
                }
            }
        }

        /// <summary>
        /// Refills HP through hp.Full for active player units only.
        /// </summary>
        public void Transfers()
        {
            foreach (UnitData ud in player)
            {
                if (ud.barrack == 0 || ud.barrack == 1)
                {
                    ud.hp.Full();
                }
            }
        }
        #endregion
    }
}

/*
 * Keeps a position in a repeating cycle as a week and a time value, each clamped by its getter
 * into HDDataSetDef's ranges. It steps that position forward or back with wraparound at both ends,
 * and every move or set returns the new state as a two-element double array, week then time.
 * GetWeekCorrection turns a list of divine values into a modifier that starts at 100 and depends
 * on the current week.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DataSet
{
    [Serializable]
    public class WeekTime : ICloneable
    {
        #region 非公開変数
        [SerializeField]
        private int _week;
        [SerializeField]
        private int _time;
        #endregion

        public WeekTime()
        {
            _week = HDDataSetDef.MINWEEK;
            _time = HDDataSetDef.MINTIME;
        }
        /// <summary>
        /// Stores raw values without checks; the getters clamp them on first read.
        /// </summary>
        public WeekTime(int wk, int tm)
        {
            _week = wk;
            _time = tm;
        }
        public WeekTime(WeekTime dat)
        {
            Set(dat);
        }

        #region 公開変数
        public int week { get { return _week = Math.Min(HDDataSetDef.MAXWEEK, Math.Max(HDDataSetDef.MINWEEK, _week)); } set { _week = value; } }
        public int time { get { return _time = Math.Min(HDDataSetDef.MAXTIME, Math.Max(HDDataSetDef.MINTIME, _time)); } set { _time = value; } }
        #endregion
        #region 公開メソッド
        public void Set(WeekTime dat)
        {
            _week = dat.week;
            _time = dat.time;
        }
        /// <summary>
        /// Steps back. From MINTIME it wraps to MAXTIME of the previous week, and MINWEEK wraps to
        /// MAXWEEK. Any time above MINTIME goes straight to MINTIME instead of down by one.
        /// </summary>
        public double[] Dec()
        {
            if (time == HDDataSetDef.MINTIME)
            {
                time = HDDataSetDef.MAXTIME;
                if (week == HDDataSetDef.MINWEEK)
                {
                    week = HDDataSetDef.MAXWEEK;
                }
                else
                {
                    week--;
                }
            }
            else
            {
                time = HDDataSetDef.MINTIME;
            }
            return GetTime;
        }
        /// <summary>
        /// Each read returns a new array, so changing it does not affect the instance.
        /// </summary>
        public double[] GetTime { get { return new double[] { week, time }; } }
        public double[] SetTime(WeekTime wktm)
        {
            return SetTime(wktm.week, wktm.time);
        }
        public double[] SetTime<T>(T[] wktm)
        {
            return SetTime<T>(wktm[0], wktm[1]);
        }
        /// <summary>
        /// Converts through ToString and int.Parse, so any T whose text is an integer works. A
        /// value such as 1.5 throws FormatException. Out-of-range numbers are clamped on the next
        /// read.
        /// </summary>
        public double[] SetTime<T>(T wk, T tm)
        {
            week = int.Parse(wk.ToString());
            time = int.Parse(tm.ToString());
            return GetTime;
        }
        /// <summary>
        /// Steps forward. When time passes MAXTIME it resets to MINTIME and the week advances, and
        /// a week past MAXWEEK wraps to MINWEEK. For example, from (MAXWEEK, MAXTIME) the result is
        /// (MINWEEK, MINTIME).
        /// </summary>
        public double[] IncTime()
        {
            if (++time > HDDataSetDef.MAXTIME)
            {
                time = HDDataSetDef.MINTIME;
                if (++week > HDDataSetDef.MAXWEEK)
                {
                    week = HDDataSetDef.MINWEEK;
                }
            }
            return GetTime;
        }
        public string GetTag()
        {
            return GetTag(5);
        }
        /// <summary>
        /// Builds a tag string holding the given value and the current week and time; the overload
        /// without arguments passes 5.
        /// </summary>
        public string GetTag(int val)
        {
            return "round value=" + val + " week=" + week + " time=" + time;
        }
        /// <summary>
        /// Each divine value other than NONDIVINE adds 25 in its own week and subtracts 25 in its
        /// paired week: 火/水 over weeks 0 and 1, 風/土 over 2 and 3, 光/闇 over 4 and 5. For example,
        /// {火, 火} in week 0 gives 150, while {火, 水} in week 0 gives 100. Values with no matching
        /// case change nothing.
        /// </summary>
        public int GetWeekCorrection(List<int> divine)
        {
            int result = 100;
            int cor = 25;
            foreach (int di in divine)
            {
                if (di == HDDataSetDef.NONDIVINE)
                {
                    continue;
                }
                switch ((HDDataSetDef.ENUMWEEK)di)
                {
                    case HDDataSetDef.ENUMWEEK.火:
                        if (week == 0)
                        {
                            result += cor;
                        }
                        else if (week == 1)
                        {
                            result -= cor;
                        }
                        break;
                    case HDDataSetDef.ENUMWEEK.水:
                        if (week == 1)
                        {
                            result += cor;
                        }
                        else if (week == 0)
                        {
                            result -= cor;
                        }
                        break;
                    case HDDataSetDef.ENUMWEEK.風:
                        if (week == 2)
                        {
                            result += cor;
                        }
                        else if (week == 3)
                        {
                            result -= cor;
                        }
                        break;
                    case HDDataSetDef.ENUMWEEK.土:
                        if (week == 3)
                        {
                            result += cor;
                        }
                        else if (week == 2)
                        {
                            result -= cor;
                        }
                        break;
                    case HDDataSetDef.ENUMWEEK.光:
                        if (week == 4)
                        {
                            result += cor;
                        }
                        else if (week == 5)
                        {
                            result -= cor;
                        }
                        break;
                    case HDDataSetDef.ENUMWEEK.闇:
                        if (week == 5)
                        {
                            result += cor;
                        }
                        else if (week == 4)
                        {
                            result -= cor;
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// A shallow copy is enough because both fields are ints.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using DataSet;

/// <summary>
/// 文字列チェック。複数の値はカンマ区切り（例 "人,夜"）
/// </summary>
public static class MyStringExtensions
{
	/// <summary>
	/// Keeps the entries of s found in list. With multi false, s must itself be one entry of list.
	/// Nothing left gives NULL.
	/// </summary>
	public static string NTCheckStr(string s, string[] list, bool multi = true)
	{
		if (string.IsNullOrEmpty(s))
		{
			return HDDataSetDef.NULL;
		}
		if (!multi)
		{
			return Array.IndexOf(list, s) >= 0 ? s : HDDataSetDef.NULL;
		}
		List<string> result = new List<string>();
		foreach (string str in s.Split(','))
		{
			if (Array.IndexOf(list, str) >= 0)
			{
				result.Add(str);
			}
		}
		return result.Count > 0 ? string.Join(",", result) : HDDataSetDef.NULL;
	}

	/// <summary>
	/// True when one of the entries of s is in list.
	/// </summary>
	public static bool NTCompareStr(string s, string[] list)
	{
		if (string.IsNullOrEmpty(s))
		{
			return false;
		}
		foreach (string str in s.Split(','))
		{
			if (Array.IndexOf(list, str) >= 0)
			{
				return true;
			}
		}
		return false;
	}

	public static bool NTSearchStrList(this string s, List<string> list)
	{
		return list.Contains(s);
	}
}

/*
 * Serializable screen settings whose string flags act as a set: adding skips duplicates, and a
 * null list is replaced after deserialization.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DefaultScreenSet
{
  public int toBarrack;
  public bool toAutoMedalBuy;
  public List<string> screenFlag;

  public DefaultScreenSet()
  {
    toBarrack = 0;
    toAutoMedalBuy = false;
    screenFlag = new List<string>();
  }

  [System.Runtime.Serialization.OnDeserialized]
  internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
  {
    // A payload without the list can leave it null, and Contains would then throw.
    screenFlag = screenFlag ?? new List<string>();
  }

  public bool IsScreenFlag(string s)
  {
    return screenFlag.Contains(s);
  }

  public void AddScreenFlag(string s)
  {
    if (!screenFlag.Contains(s))
    {
      screenFlag.Add(s);
    }
  }
}

/*
 * Three option values that both the constructor and ResetValue set to their defaults: 0.5 for each
 * speed and skipReadOnly true.
 */
using System;

/// <summary>
/// 会話パートの設定
/// </summary>
[Serializable]
public class AvgOptionDataSet : IOptionDataSetBase
{
	public float textSpeed;
	public float autoSpeed;
	public bool skipReadOnly;

	public AvgOptionDataSet()
	{
		ResetValue();
	}

	public void ResetValue()
	{
		textSpeed = 0.5f;
		autoSpeed = 0.5f;
		skipReadOnly = true;
	}
}

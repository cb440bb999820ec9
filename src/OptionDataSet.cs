/*
 * Serializable option settings, grouped into general, AVG, audio, battle and dungeon sections that
 * OptionDataSet creates together. The shown section classes implement IOptionDataSetBase and call
 * ResetValue from their constructors. As a result, a new instance already holds the default
 * values, and ResetValue can restore them later.
 */
using System;

	[Serializable]
	public class OptionDataSet
	{
		public DefaultDataSet defaultOption;
		public AvgOptionDataSet avgOption;
		public AudioDataSet audioOption;
		public BattleOptionDataSet battleOption;
    public DungeonOptionDataSet dungeonOption;

		/// <summary>
		/// Each section is created here so that a new OptionDataSet has every shown section in its
		/// default state rather than null.
		/// </summary>
		public OptionDataSet()
		{
		  defaultOption = new DefaultDataSet();
		avgOption = new AvgOptionDataSet();
		 audioOption = new AudioDataSet();
		 battleOption = new BattleOptionDataSet();
      dungeonOption = new DungeonOptionDataSet();
	}
}

	[Serializable]
	public class DefaultDataSet : IOptionDataSetBase
	{
	public bool quitDialog;
	public bool quickSaveDialog;
	public bool quickLoadDialog;
	public bool sleepDialog;
	public bool battleStartDialog;
	public int windowSize;
	public bool[] Dialogs;
	public int controlerMode;
	public float movespeed;
	public int targetFrameRate;

	public DefaultDataSet()
		{
			ResetValue();
		}

		public void ResetValue()
		{
			quitDialog = true;
			quickSaveDialog = true;
			quickLoadDialog = true;
			sleepDialog = true;
			battleStartDialog = true;
			windowSize = 0;
			// A new array of ten true values is created on each reset, replacing any array a
			// caller was holding.
			Dialogs = new[] { true, true, true, true, true, true, true, true, true, true };
			controlerMode = 0;
			movespeed = 0.3f;
			targetFrameRate = 1;
		}
	}

	[Serializable]
	public class AudioDataSet : IOptionDataSetBase
	{
		public float MasterVolume;
		public float BgmVolume;
		public float SystemVolume;
		public float FxVolume;
		public float VoiceVolume;
		public bool MasterVolumeMute;
		public bool BgmVolumeMute;
		public bool SystemVolumeMute;
		public bool FxVolumeMute;
		public bool VoiceVolumeMute;

		/// <summary>
		/// The field initializer runs before the constructor body, so the 20-slot array already
		/// exists when ResetValue fills it.
		/// </summary>
		public float[] subVoiceVolume = new float[20];

		public AudioDataSet()
		{
			ResetValue();
		}

		public void ResetValue()
		{
			MasterVolume = 0.7f;
			BgmVolume = 0.7f;
			SystemVolume = 1f;
			FxVolume = 1f;
			VoiceVolume = 1f;
			// The loop bound of 20 matches the array length set at the field declaration.
			for (var i = 0; i < 20; i++)
			{
				subVoiceVolume[i] = 1f;
			}
		}
	}

	[Serializable]
	public class BattleOptionDataSet : IOptionDataSetBase
	{
		public bool clickWait;
	public float batttleSpeed;
	public float batttleMoved;
	public bool voice;
	public bool particle;
	public bool cutIn;
	public int script;

	public BattleOptionDataSet()
		{
			ResetValue();
		}

		/// <summary>
		/// The constructor calls this method, so these values are also the defaults for a new
		/// instance.
		/// </summary>
		public void ResetValue()
		{
			clickWait = true;
			batttleSpeed = 1.5f;
			batttleMoved = 1.5f;
			voice = true;
			particle = true;
			cutIn = true;
			script = 0;
	}
}

[Serializable]
public class DungeonOptionDataSet : IOptionDataSetBase
{
  public bool moveSpeed;
  public bool RootSearch;

  public DungeonOptionDataSet()
  {
    ResetValue();
  }

  /// <summary>
  /// Both dungeon options default to true here and in the constructor.
  /// </summary>
  public void ResetValue()
  {
    moveSpeed = true;
    RootSearch = true;
  }
}

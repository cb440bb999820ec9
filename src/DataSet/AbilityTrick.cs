/*
 * Holds unclamped stat and hp adjustments as public fields that start at zero, with add and divide
 * helpers applied directly to the fields.
 */
using System;
using UnityEngine;

namespace DataSet
{
	/// <summary>
	/// キャラトリック情報
	/// </summary>
	[Serializable]
	public class AbilityTrick
	{
		[SerializeField]
		public	int	pow;	//戦闘力
		[SerializeField]
		public	int	def;	//守備力
		[SerializeField]
		public	int	spd;	//敏捷性
		[SerializeField]
		public	int	wis;	//知力
		[SerializeField]
		public	int	hp;	//HP

		/// <summary>
		/// Zero defaults mean a new instance changes nothing when passed to the Add methods.
		/// </summary>
		public AbilityTrick()
		{
			pow = 0;
			def = 0;
			spd = 0;
			wis = 0;
			hp = 0;
		}
		public AbilityTrick( AbilityTrick dat ) 
		{
			Set( dat );
		}

		public void Set( AbilityTrick dat )
		{
			pow = dat.pow;
			def = dat.def;
			spd = dat.spd;
			wis = dat.wis;
			hp = dat.hp;
		}

		/// <summary>
		/// 足し算
		/// </summary>
		/// <param name="dat"></param>
		public void Add( AbilityTrick dat )
		{
			// Only the four stats are added here. hp is left unchanged, unlike the five-argument
			// AddAll.
			AddPow( dat.pow );
			AddDef( dat.def );
			AddSpd( dat.spd );
			AddWis( dat.wis );
		}
		public void Add( int pw, int df, int sd, int ws )
		{
			AddPow( pw );
			AddDef( df );
			AddSpd( sd );
			AddWis( ws );
		}
		public void AddAll( int val )
		{
			AddPow( val );
			AddDef( val );
			AddSpd( val );
			AddWis( val );
		}

		public void AddPow( int val ) { pow += val; }
		public void AddDef( int val ) { def += val; }
		public void AddSpd( int val ) { spd += val; }
		public void AddWis( int val ) { wis += val; }

		public void AddAll( int p, int d, int s, int w, int h )
		{
			pow += p;
			def += d;
			spd += s;
			wis += w;
			hp += h;
		}

		/// <summary>
		/// 根拠不明の除算処理…過去のやつをそのまま使ってるだけ
		/// </summary>
		/// <param name="val"></param>
		public void DivAll( int val )
		{
			// Integer division truncates toward zero, e.g. 7 / 2 gives 3 and -7 / 2 gives -3. All
			// five fields are divided, hp included.
			pow /= val;
			def /= val;
			spd /= val;
			wis /= val;
			hp /= val;
		}
	}
}

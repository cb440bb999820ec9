/*
 * Holds a character's identifiers, status flags, progress values, and related-id and image lists.
 * Index, tame, friend, love and moved clamp on read and save the clamped value, and the list
 * getters rebuild or repair their contents. The remaining ints and flags are stored as given. Set
 * copies through these getters, so copied values arrive already corrected, and Clone gives the
 * copy its own image list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using DataSet;

namespace DataSet
{
	/// <summary>
	/// キャラクター起点の情報
	/// </summary>
	[Serializable]
	public class CharacterData : System.ICloneable
	{
		[SerializeField]
		private	int	_index;	// プレイヤー識別idのようなもの
		[SerializeField]
		private	string _id;//キャラid
		[SerializeField]
		private	bool _open;	//開示フラグ
		[SerializeField]
		private	bool _captured; //捕獲済みフラグ
		[SerializeField]
		private	bool _end; //最終フラグ
		[SerializeField]
		private	int	_metamorphosis;	//変身値
		[SerializeField]
		private	int	_intensification;	//強化値
		[SerializeField]
		private	bool _fix;	//固定配置フラグ
		[SerializeField]
		private	int	_dig; //解析状況ステータス
		[SerializeField]
		private	int	_exChanged;//交戦状況ステータス
		[SerializeField]
		private	List<int>	_exID; //関連キャラid
		[SerializeField]
		private	int	_tame; //捕獲状態ステータス
		[SerializeField]
		private	int	_friend;//友好度ステータス
		[SerializeField]
		private	int	_love;	//好感度ステータス
		[SerializeField]
		private	int	_moved;//移動距離ステータス
		[SerializeField]
		private	List<string> _image;

		public CharacterData()
		{
			_index = HDDataSetDef.MINCHARADATAINDEX;
			_id = HDDataSetDef.NULL;
			_open = false;
			_captured = false;
			_end = false;
			_metamorphosis = HDDataSetDef.NONINT;
			_intensification = HDDataSetDef.NONINT;
			_fix = false;
			_dig = HDDataSetDef.NONINT;
			_exChanged = HDDataSetDef.NONINT;
			// _exID starts filled with MINID, while its getter clamps entries to the
			// character-index range.
			_exID = HDDataSetDef.SetInitialize<int>( HDDataSetDef.CHARACTERDATA_EXID, HDDataSetDef.MINID );
			_tame = HDDataSetDef.MINTAME;
			_friend = HDDataSetDef.MINFRIEND;
			_love = HDDataSetDef.MINLOVE;
			_moved = HDDataSetDef.MINMOVED;
			_image = HDDataSetDef.SetInitialize<string>( HDDataSetDef.CHARACTERDATA_IMAGE, HDDataSetDef.NULL );
		}
		public CharacterData( CharacterData dat ) 
		{
			Set( dat );
		}
		public int index
		{
			// For example, a value below MINCHARADATAINDEX reads back as MINCHARADATAINDEX and is
			// saved.
			get { return	_index = Math.Min(HDDataSetDef.MAXCHARADATAINDEX, Math.Max(HDDataSetDef.MINCHARADATAINDEX, _index)); }
			set { _index = value; }
		}
		public string id
		{
			get { return _id = _id == null ? HDDataSetDef.NULL : _id; }
			set { _id = value; }
		}
		public bool open
		{
			get { return	_open;	}
			set { _open = value; }
		}
		public bool captured
		{
			get { return	_captured; }
			set { _captured = value; }
		}
		public bool end
		{
			get { return	_end; }
			set { _end = value; }
		}
		/// <summary>
		/// This and the plain ints that follow are not clamped, so any value set is returned and
		/// copied unchanged.
		/// </summary>
		public int metamorphosis
		{
			get { return	_metamorphosis; }
			set { _metamorphosis = value; }
		}
		public int intensification
		{
			get { return	_intensification; }
			set { _intensification = value; }
		}
		public bool fix
		{
			get { return	_fix; }
			set { _fix = value; }
		}
		public int dig
		{
			get { return	_dig; }
			set { _dig = value; }
		}
		public int exChanged
		{
			get { return	_exChanged; }
			set { _exChanged = value; }
		}
		/// <summary>
		/// This property is private, so it is reached only inside this class, for example from Set.
		/// </summary>
		private	List<int> exID
		{
			get
			{
				if ( _exID != null )
				{
					for ( int i = 0; i < _exID.Count; i++ )
					{
						// Clamps every entry in place, e.g. an entry above MAXCHARADATAINDEX
						// becomes MAXCHARADATAINDEX.
						_exID[ i ] = Math.Min( HDDataSetDef.MAXCHARADATAINDEX, Math.Max( HDDataSetDef.MINCHARADATAINDEX, _exID[ i ] ) );
					}
				}
				else
				{
					// A null list is rebuilt with SetInitialize, as in the constructor.
					_exID = HDDataSetDef.SetInitialize<int>( HDDataSetDef.CHARACTERDATA_EXID, HDDataSetDef.MINID );
				}
				return	_exID;
			}
			set { _exID = value; }
		}
		public int tame
		{
			get { return _tame = Math.Min(HDDataSetDef.MAXTAME, Math.Max(HDDataSetDef.MINTAME, _tame)); }
			set { _tame = value; }
		}
		public int friend
		{
			get { return _friend = Math.Min(HDDataSetDef.MAXFRIEND, Math.Max(HDDataSetDef.MINFRIEND, _friend)); }
			set { _friend = value; }
		}
		public int love
		{
			get { return _love = Math.Min(HDDataSetDef.MAXLOVE, Math.Max(HDDataSetDef.MINLOVE, _love)); }
			set { _love = value; }
		}
		public int moved
		{
			get { return _moved = Math.Min(HDDataSetDef.MAXMOVED, Math.Max(HDDataSetDef.MINMOVED, _moved)); }
			set { _moved = value; }
		}
		public List<string> image
		{
			get
			{
				if ( _image != null )
				{
					for ( int i = 0; i < _image.Count; i++ )
					{
						// Null entries become HDDataSetDef.NULL, so callers never see a null
						// element. Non-null entries are left as they are.
						_image[ i ] = _image[ i ] == null ? HDDataSetDef.NULL : _image[ i ];
					}
				}
				else
				{
					_image = HDDataSetDef.SetInitialize<string>( HDDataSetDef.CHARACTERDATA_IMAGE, HDDataSetDef.NULL );
				}
				return	_image;
			}
			set { _image = value; }
		}

		public void Set( CharacterData dat )
		{
			// Because Set reads dat's properties, dat itself has its clamped fields rewritten
			// during the copy.
			_index = dat.index;
			_id = dat.id;
			_open = dat.open;
			_captured = dat.captured;
			_end = dat.end;
			_metamorphosis = dat.metamorphosis;
			_intensification = dat.intensification;
			_fix = dat.fix;
			_dig = dat.dig;
			_exChanged = dat.exChanged;
			// Read through dat's getter, which clamps dat's entries in place before they are
			// assigned here.
			_exID = dat.exID;
			_tame = dat.tame;
			_friend = dat.friend;
			_love = dat.love;
			_moved = dat.moved;
			// Copies the repaired image list into a new list owned by this object.
			_image = new List<string>( dat.image );
		}
		public object Clone()
		{
			CharacterData ret = (CharacterData)this.MemberwiseClone();
			// MemberwiseClone copies the value fields and strings. The image list is then
			// duplicated, so edits to the copy's images leave the source alone.
			ret._image = new List<string>(this._image);
			return	ret;
		}
	}
}

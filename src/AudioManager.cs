/*
 * Plays background music on one looping AudioSource and sound effects over four more, used in
 * turn, finding clips by name in mClips. Awake keeps only the first instance across scenes and
 * loads the two master volumes from PlayerPrefs; the volume setters store them back. A BGM plays
 * at its own volume times the master BGM volume.
 */
using UnityEngine;

/// <summary>
/// BGM・SEの再生と音量の管理
/// 音量はPlayerPrefsに保存し、起動時に読み込む
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	private const string SAVE_BGM_VOLUME = "SAVE_BGM_VOLUME";
	private const string SAVE_SE_VOLUME = "SAVE_SE_VOLUME";
	private const int SE_CHANNEL_NUM = 4;	// SEの同時再生数

	public AudioClip[] mClips;	// 再生する音（名前で探す）

	private AudioSource mBgmSource;
	private AudioSource[] mSeSources;
	private int mSeChannel = 0;		// 次に使うSEのチャンネル
	private float mBgmVolume = 1f;	// BGM全体の音量
	private float mSeVolume = 1f;	// SE全体の音量
	private float mBgmClipVolume = 1f;	// PlayBGMで指定された音量

	private void Awake()
	{
		// A second copy, for example from reloading the title, destroys itself.
		if( this != Instance )
		{
			Destroy( gameObject );
			return;
		}
		// Kept across scene loads, so the sources and loaded volumes last for the whole run.
		DontDestroyOnLoad( gameObject );

		mBgmVolume = PlayerPrefs.GetFloat( SAVE_BGM_VOLUME, 1f );
		mSeVolume = PlayerPrefs.GetFloat( SAVE_SE_VOLUME, 1f );

		mBgmSource = gameObject.AddComponent<AudioSource>();
		mBgmSource.loop = true;
		mSeSources = new AudioSource[ SE_CHANNEL_NUM ];
		for( int i=0 ; i<SE_CHANNEL_NUM ; i++ )
		{
			mSeSources[i] = gameObject.AddComponent<AudioSource>();
		}
	}

	private AudioClip FindClip( string _name )
	{
		foreach( AudioClip clip in mClips )
		{
			// The first clip with a matching name wins; on no match the caller returns without
			// playing.
			if( clip.name == _name ) return clip;
		}
		Debug.LogWarning( "AudioClip not found: " + _name );
		return null;
	}

	/// <summary>
	/// BGM再生。同じ曲が鳴っていればそのまま続ける
	/// </summary>
	public void PlayBGM( string _name, float _volume = 1f, float _delay = 0f )
	{
		AudioClip clip = FindClip( _name );
		if( clip == null ) return;

		mBgmClipVolume = _volume;
		mBgmSource.volume = mBgmClipVolume * mBgmVolume;
		// The volume is applied first, so asking again for the playing song only changes its
		// volume.
		if( mBgmSource.clip == clip && mBgmSource.isPlaying ) return;

		mBgmSource.clip = clip;
		mBgmSource.PlayDelayed( _delay );
	}

	public void StopBGM()
	{
		mBgmSource.Stop();
	}

	/// <summary>
	/// SE再生。チャンネルを順番に使う
	/// </summary>
	public void PlaySE( string _name, float _delay = 0f )
	{
		AudioClip clip = FindClip( _name );
		if( clip == null ) return;

		AudioSource source = mSeSources[ mSeChannel ];
		// Channels go 0, 1, 2, 3, 0: a fifth effect replaces the one started four calls earlier,
		// even if it is still playing.
		mSeChannel = ( mSeChannel + 1 ) % SE_CHANNEL_NUM;
		source.clip = clip;
		// Effects take only the master SE volume; a new SE volume reaches a source at its next
		// PlaySE.
		source.volume = mSeVolume;
		source.PlayDelayed( _delay );
	}

	// BGMの音量が0より大きいか
	public bool isBgmVolume()
	{
		return mBgmVolume > 0;
	}

	public float GetBGMVolume()
	{
		return mBgmVolume;
	}

	public void ChangeBGMVolume( float _volume )
	{
		mBgmVolume = _volume;
		// E.g. clip volume 0.5 with master 0.8 plays at 0.4.
		mBgmSource.volume = mBgmClipVolume * mBgmVolume;
		PlayerPrefs.SetFloat( SAVE_BGM_VOLUME, mBgmVolume );
	}

	public void ChangeVolume( float _bgm, float _se )
	{
		ChangeBGMVolume( _bgm );
		mSeVolume = _se;
		PlayerPrefs.SetFloat( SAVE_SE_VOLUME, mSeVolume );
	}
}

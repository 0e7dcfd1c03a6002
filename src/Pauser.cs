/*
 * Pauses the objects that carry a Pauser, without touching Time. Each Pauser joins a shared static
 * list in Awake and leaves it in OnDestroy; Pause disables every enabled script in its hierarchy
 * and makes its Rigidbodies kinematic after saving their velocities, and Resume puts both back.
 * pauseBehavs being non-null marks a paused object, so repeated Pause or Resume calls change
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ポーズの対象にするオブジェクトに付ける
/// Pauseで子も含めたスクリプトとRigidbodyを止め、Resumeで戻す（Timeは止めない）
/// </summary>
public class Pauser : MonoBehaviour
{
	private static List<Pauser> targets = new List<Pauser>();	// ポーズ対象

	public static bool isPause { get; private set; }

	private MonoBehaviour[] pauseBehavs = null;	// 止めたスクリプト
	private Rigidbody[] rgBodies = null;
	private Vector3[] rgBodyVels = null;
	private Vector3[] rgBodyAVels = null;
	private bool[] rgBodyKinematics = null;

	void Awake()
	{
		targets.Add( this );
	}

	void OnDestroy()
	{
		targets.Remove( this );
	}

	void OnPause()
	{
		if( pauseBehavs != null ) return;

		// 有効なスクリプトを止める（Pauser自身は除く）
		pauseBehavs = System.Array.FindAll( GetComponentsInChildren<MonoBehaviour>(), ( obj ) => obj.enabled && !( obj is Pauser ) );
		foreach( MonoBehaviour com in pauseBehavs )
		{
			com.enabled = false;
		}

		// Rigidbodyは速度を覚えてから止める
		rgBodies = GetComponentsInChildren<Rigidbody>();
		rgBodyVels = new Vector3[ rgBodies.Length ];
		rgBodyAVels = new Vector3[ rgBodies.Length ];
		rgBodyKinematics = new bool[ rgBodies.Length ];
		for( int i=0 ; i<rgBodies.Length ; i++ )
		{
			rgBodyVels[i] = rgBodies[i].velocity;
			rgBodyAVels[i] = rgBodies[i].angularVelocity;
			rgBodyKinematics[i] = rgBodies[i].isKinematic;
			// Whether each body was kinematic is saved first, so bodies that already were stay
			// kinematic after Resume.
			rgBodies[i].isKinematic = true;
		}
	}

	void OnResume()
	{
		if( pauseBehavs == null ) return;

		foreach( MonoBehaviour com in pauseBehavs )
		{
			com.enabled = true;
		}
		for( int i=0 ; i<rgBodies.Length ; i++ )
		{
			rgBodies[i].isKinematic = rgBodyKinematics[i];
			rgBodies[i].velocity = rgBodyVels[i];
			rgBodies[i].angularVelocity = rgBodyAVels[i];
			rgBodies[i].WakeUp();
		}
		pauseBehavs = null;
		rgBodies = null;
	}

	public static void Pause()
	{
		isPause = true;
		foreach( Pauser obj in targets )
		{
			// Entries whose object is already gone are skipped.
			if( obj != null ) obj.OnPause();
		}
	}

	public static void Resume()
	{
		isPause = false;
		foreach( Pauser obj in targets )
		{
			if( obj != null ) obj.OnResume();
		}
	}

	// 登録されたポーズ対象を忘れる（シーンやテーブルの切り替え時）
	public static void PauseObjClear()
	{
		// Objects paused before a clear drop out of the list, so a later Resume no longer reaches
		// them.
		targets.Clear();
	}
}

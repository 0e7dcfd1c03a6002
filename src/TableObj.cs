/*
 * Drives one object on the table while the cloth is pulled. Update runs a step about 30 times a
 * second. Each step classifies the object against the cloth mesh points of whichever scene is set
 * (mainScene first, otherwise endlessScene), applies queued pushes, and checks for a topple. A
 * topple of a breakable object, or any object touching the floor, reports game over to the scene.
 * The scene reads the classification through IsClothCollision, queues pushes with AddVelocityVec,
 * and stops the loop with SetGameOver.
 */
using UnityEngine;

public class TableObj : MonoBehaviour
{
	#region flag

	/// <summary>
	/// The step runs once timeCnt exceeds FRAME_TIME (1/30, about 0.033 s). timeCnt is then reset
	/// to 0, so any time beyond FRAME_TIME is dropped rather than carried over.
	/// </summary>
	private const int FPS = 30;                 // アニメーション更新時間(30fps)
    private const float FRAME_TIME = 1.0f / FPS; // 更新間隔(秒)
    private float timeCnt;                      // 経過時間
    private bool isGameOver;
	private bool isSePlay;
	private bool isCol = false;
	private bool isPull = false;
	private bool isEnable = false;

	[Header("フォークやナイフ")]
	public bool isTableCutlery = false;

	private Vector3 toPos;
	private Vector3 fromPos;

	private Vector3 mAnchorPos;
	#endregion

	private Vector3 addVec = new Vector3 (0, 0, 0);

	private readonly float FALL_ROT = 50.0f;
	private readonly float SE_VELOCITY_MAGNITUDE = 3.0f;
	/// <summary>
	/// Only the first 15 entries of the scene's meshPos are read, so meshPos must hold at least
	/// that many.
	/// </summary>
	private readonly int CLOTH_MAX_INDEX = 15;

	public Vector3 ranVec;
	public MainScene mainScene;
	public EndlessScene endlessScene;

	public float mRadian = 0.5f;

	private float ranSpeed = 10;
	public enum SeList
	{
		None,
		GlassBreak,
		DishBreak,
		WineBreak,
	}
	public SeList mSeList;

	// Use this for initialization
	void Start ()
	{
		isEnable = true;
		// A fixed random sideways offset, each of x and z between -10 and 10, is added to every
		// push applied in AddForce.
		ranVec = new Vector3(Random.Range(-ranSpeed,ranSpeed),0,Random.Range(-ranSpeed,ranSpeed));

		mAnchorPos = transform.position;
	}

	// Update is called once per frame
	void Update ()
	{
		if(!isEnable)
			return;

		if(endlessScene != null)
		{
			// In endless mode nothing happens until the scene reports it is initialised.
			if(!endlessScene.isInit)
				return;
		}

		// 30FPSでアニメーションを再生
        if (timeCnt > FRAME_TIME)
		{
			ClothColCheck();
			AddForce();

			// 経過時間リセット
			timeCnt = 0;

			// Once game over is set, FallCheck is skipped, so this path reports game over only
			// once.
			if (isGameOver)
				return;
	
			FallCheck();
		}

		// 経過時間を加算
		timeCnt += Time.deltaTime;
	}

	void ClothColCheck()
	{
		// The body is woken every step so the physics keeps simulating even while it is at rest.
		rigidbody.WakeUp();
	
		int maxMeshPosIndex = 0;
		int minMeshPosIndex = 0;
		if(mainScene != null)
		{
			// Finds the nearest and farthest cloth points along z. Being behind both then means z
			// is below the minimum, and being in front of both means z is above the maximum.
			for(int i = 0;i < CLOTH_MAX_INDEX;i++)
			{
				if(mainScene.meshPos[maxMeshPosIndex].z < mainScene.meshPos[i].z)
					maxMeshPosIndex = i;
	
				if(mainScene.meshPos[minMeshPosIndex].z > mainScene.meshPos[i].z)
					minMeshPosIndex = i;
			}

			isPull = false;
			isCol = false;
			if(transform.position.z < mainScene.meshPos[maxMeshPosIndex].z &&
				transform.position.z < mainScene.meshPos[minMeshPosIndex].z) // 布の後ろ
			{
				isPull = false;
				// isCol is true only when the object sits at or below local y 0.
				isCol = transform.localPosition.y > 0 ? false : true;
			}
			else if(transform.position.z > mainScene.meshPos[maxMeshPosIndex].z &&
				transform.position.z > mainScene.meshPos[minMeshPosIndex].z) // 布の手前
			{
				isPull = true;
				isCol = false;
			}
			else // 布の間
			{
				// Between the extremes, the first cloth point within mRadian in the x-z plane that
				// lies farther along z than the object marks it as resting on the cloth. If no
				// point matches, isPull and isCol both stay false. clothPos.y holds that point's
				// z.
				for(int i = 0;i < CLOTH_MAX_INDEX;i++)
				{
					Vector2 clothPos = new Vector2(mainScene.meshPos[i].x,mainScene.meshPos[i].z);
					Vector2 objPos = new Vector2(transform.position.x,transform.position.z);
					float dis = Vector2.Distance(clothPos,objPos);

					if(mRadian > dis)
					{
						if(clothPos.y > transform.position.z)
						{
							isPull = false;
							isCol = transform.localPosition.y > 0 ? false : true;
							break;
						}
					}
				}
			}
		}
		else if(endlessScene != null)
		{
			for(int i = 0;i < CLOTH_MAX_INDEX;i++)
			{
				if(endlessScene.meshPos[maxMeshPosIndex].z < endlessScene.meshPos[i].z)
					maxMeshPosIndex = i;
	
				if(endlessScene.meshPos[minMeshPosIndex].z > endlessScene.meshPos[i].z)
					minMeshPosIndex = i;
			}

			isPull = false;
			isCol = false;
			if(transform.position.z < endlessScene.meshPos[maxMeshPosIndex].z &&
				transform.position.z < endlessScene.meshPos[minMeshPosIndex].z) // 布の後ろ
			{
				isPull = false;
				isCol = transform.localPosition.y > 0 ? false : true;
			}
			else if(transform.position.z > endlessScene.meshPos[maxMeshPosIndex].z &&
				transform.position.z > endlessScene.meshPos[minMeshPosIndex].z) // 布の手前
			{
				isPull = true;
				isCol = false;
			}
			else // 布の間
			{
				Debug.Log("布は間");
				for(int i = 0;i < CLOTH_MAX_INDEX;i++)
				{
					Vector2 clothPos = new Vector2(endlessScene.meshPos[i].x,endlessScene.meshPos[i].z);
					Vector2 objPos = new Vector2(transform.position.x,transform.position.z);
					float dis = Vector2.Distance(clothPos,objPos);

					if(mRadian > dis)
					{
						if(clothPos.y > transform.position.z)
						{
							isPull = false;
							isCol = transform.localPosition.y > 0 ? false : true;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws the mRadian circle used by the between-cloth check, so the radius can be tuned in the
	/// editor.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, mRadian);
	}

	public void SetGameOver()
	{
		// Clearing isEnable makes Update return at once, so no further forces, cloth checks or
		// fall checks run.
		isEnable = false;
	}

	// 落ちたかどうか
	public bool FallCheck()
	{
		// A tilt between 50 and 310 degrees on x or z counts as a fall. Cutlery never ends the
		// game here and makes the method return false.
		if((transform.GetNegativeNumberRotation().x >= FALL_ROT && transform.GetNegativeNumberRotation().x <= 360 - FALL_ROT) ||
			(transform.GetNegativeNumberRotation().z >= FALL_ROT && transform.GetNegativeNumberRotation().z <= 360 - FALL_ROT))
		{
			// 落とすと壊れるオブジェクト
			if(!isTableCutlery)
			{
				if(mainScene != null)
				{
					mainScene.StateGameOver();
				}
				else
				{
					// When mainScene is null, endlessScene is assumed to be set.
					endlessScene.StateGameOver();
				}
				isGameOver = true;
				return true;
			}
		}
		return false;
	}

	// どのぐらい傾いているか
	public bool TiltCheck()
	{
		if((transform.GetNegativeNumberRotation().x >= 20 && transform.GetNegativeNumberRotation().x <= 340) ||
			(transform.GetNegativeNumberRotation().z >= 20 && transform.GetNegativeNumberRotation().z <= 340))
		{
			return true;
		}
		return false;
	}

	void OnCollisionEnter (Collision col)
	{
		if(col.gameObject.tag == "Floor")
		{
			// SendGameOver runs before isGameOver is set, because it returns early once the flag
			// is true. isSePlay keeps the break sound to a single play, and None plays nothing.
			SendGameOver();
			isGameOver = true;
			if(!isSePlay)
			{
				isSePlay = true;
				switch(mSeList)
				{
				case SeList.DishBreak:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("dish_crash_03"); 
					break;
				case SeList.GlassBreak:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("glass_crash_02"); 	
					break;
				case SeList.WineBreak:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("wine_crash_01"); 
					break;
				}
			}
		}
		else if(col.gameObject.tag == "Table")
		{
			// A landing sound plays only when the impact speed is above 3. WineBreak uses the same
			// sound as GlassBreak.
			if(col.relativeVelocity.magnitude > SE_VELOCITY_MAGNITUDE)
			{
				switch(mSeList)
				{
				case SeList.DishBreak:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("dish_down_01"); 
					break;
				case SeList.GlassBreak:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("glass_down_01"); 	
					break;
				case SeList.WineBreak:
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("glass_down_01"); 
					break;
				}
			}
		}
	}

	/// <summary>
	/// Pushes add up until the next step, where AddForce applies their sum once and clears it.
	/// </summary>
	public void AddVelocityVec( Vector3 _vec )
	{
		addVec += _vec;
	}

	void AddForce()
	{
		if(addVec != Vector3.zero)
		{
			// The force acts 0.5 units above the object's position. The random offset is applied
			// only when some push was queued, so ranVec alone never moves the object.
			rigidbody.AddForceAtPosition(addVec + ranVec,transform.position + new Vector3(0,0.5f,0));
		}
		addVec = Vector3.zero;
	}
	
	void SendGameOver()
	{
		if(isGameOver)
			return;

		if(mainScene != null)
		{
			mainScene.StateGameOver();
		}
		else
		{
			endlessScene.StateGameOver();
		}
	}

	/// <summary>
	/// With isCheckGameOver the result is isPull for every object. Without it, cutlery returns
	/// false and other objects return isCol.
	/// </summary>
	public bool IsClothCollision( bool isCheckGameOver = false )
	{
		if(isTableCutlery)
		{
			if(isCheckGameOver)
			{
				return isPull;
			}

			return false;
		}

		if(isCheckGameOver)
		{
			return isPull;
		}
		return isCol;
	}

	public bool isNotFirstPosMove()
	{
		float dis = Vector3.Distance(transform.position,mAnchorPos);

		// Returns true while the object is still within 0.5 units of where it started.
		return (dis < 0.5f ? true : false);
	}
}

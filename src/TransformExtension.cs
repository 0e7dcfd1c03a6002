/*
 * Sets one component of a local position by copying it, changing the copy and assigning it back,
 * and wraps world euler angles into 0 to 360.
 */
using UnityEngine;

/// <summary>
/// Transformの拡張メソッド
/// </summary>
public static class TransformExtension
{
	public static void SetLocalPositionX( this Transform _transform, float _x )
	{
		Vector3 pos = _transform.localPosition;
		pos.x = _x;
		_transform.localPosition = pos;
	}

	public static void SetLocalPositionY( this Transform _transform, float _y )
	{
		Vector3 pos = _transform.localPosition;
		pos.y = _y;
		_transform.localPosition = pos;
	}

	/// <summary>
	/// ワールドの回転角を0～360度で取得（負の角度は360を足して返す）
	/// </summary>
	public static Vector3 GetNegativeNumberRotation( this Transform _transform )
	{
		Vector3 rot = _transform.eulerAngles;
		// E.g. -30 gives 330 and 400 gives 40.
		rot.x = ( rot.x % 360f + 360f ) % 360f;
		rot.y = ( rot.y % 360f + 360f ) % 360f;
		rot.z = ( rot.z % 360f + 360f ) % 360f;
		return rot;
	}
}

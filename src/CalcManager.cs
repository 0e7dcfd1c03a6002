using UnityEngine;

/// <summary>
/// 計算用の作業領域
/// </summary>
public static class CalcManager
{
	public static Vector3 mCalcVector3;	// 計算用ベクトル
}

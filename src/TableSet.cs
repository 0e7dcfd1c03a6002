/*
 * Activates the table, then shows each chair with a 50% chance. Chairs that are already active are
 * left on.
 */
using UnityEngine;

public class TableSet : MonoBehaviour {

	public GameObject[] chair;

	// テーブル使うときにセットするやつ
	public void SetChair()
	{
		gameObject.SetActive(true);

		for(int i = 0;i < chair.Length;i++)
		{
			if(Random.value > 0.5f)
			{
				chair[i].SetActive(true);
			}
		}
	}
}

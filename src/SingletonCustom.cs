using UnityEngine;

/// <summary>
/// シングルトン（無ければ作る）
/// </summary>
public class SingletonCustom<T> : MonoBehaviour where T : MonoBehaviour
{
	static private T instance;

	static public T Instance {
		get
		{
			// Searched again whenever the cache is null or destroyed; made on its own object when
			// none exists.
			if( instance == null ) instance = ( T )FindObjectOfType( typeof( T ) );
			if( instance == null ) instance = new GameObject( typeof( T ).Name ).AddComponent<T>();

			return instance;
		}
	}
}

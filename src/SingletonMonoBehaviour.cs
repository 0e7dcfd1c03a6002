/*
 * Lazily finds the first loaded object of type T on first access and caches it.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourをシングルトンにするクラス
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	
	static private T instance;
	
	static public T Instance {
		get
		{
			if( instance == null ) instance = ( T )FindObjectOfType( typeof( T ) );
			
			return instance;
		}
	}
}

/*
 * Component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class TitleIntensiveLine : MonoBehaviour {
    void Start ()
    {
        
    }
    
    void Update ()
    {
	
	}
}

/*
 * Keeps its object across scene loads and can switch it off once it has started.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour {
	public bool isStartDisable;

	void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}
	
    void Start()
    {		    
        if (isStartDisable){
			gameObject.SetActive(false);
		}
    }    
}

/*
 * Scrolls the background down 1.26 units a second and jumps it back to local y 19.2 once y reaches
 * zero, so it loops.
 */
using UnityEngine;

public class BGMove : MonoBehaviour {
    private Transform tranform_Cache;
    
	void Awake(){
        tranform_Cache = gameObject.transform;
	}

	void Start () {
	
	}
	
	void Update () {
        tranform_Cache.Translate (Vector3.down * 1.26f * Time.deltaTime);

        if (tranform_Cache.localPosition.y <= 0)
        {
            tranform_Cache.localPosition = new Vector3(0, 19.2f, 10);
        }

    }
}

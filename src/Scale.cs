/*
 * At Start, stretches this object's x scale and x position by (480 × screen width) / (320 × screen
 * height); 1920×1080 gives about 2.67. Z scale is forced to 0.1 and z position to 0.
 */
using UnityEngine;

public class Scale : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int layoutWidth=480;
		int layoutHeight=320;

			float scaleFactorX=((float)layoutWidth*Screen.width/(layoutHeight*Screen.height));
			float scaleX=transform.localScale.x*scaleFactorX;
			float posX=transform.localPosition.x*scaleFactorX;
			transform.localScale=new Vector3(scaleX,transform.localScale.y,0.1f);
			
			transform.localPosition=new Vector3(posX,transform.localPosition.y,0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

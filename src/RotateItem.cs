/*
 * Spins an item about z at a rate chosen once in Awake from the inspector's typeItem, in degrees
 * per second scaled by deltaTime: 86 for hearts and 88888 for bullets, applied as a negative
 * angle.
 */
using UnityEngine;

public enum TypeItemRotate
{
	heart,
	bullet,
}

public class RotateItem : MonoBehaviour {
	public TypeItemRotate typeItem;
	
	private float speedRotare;
	private Transform trans_Cache;
	
	void Awake(){
		if(typeItem==TypeItemRotate.heart){
			speedRotare=86;
		}else if(typeItem==TypeItemRotate.bullet){
			speedRotare=88888;
		}
		
		trans_Cache=transform;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		trans_Cache.Rotate(0,0,-speedRotare*Time.deltaTime);  
	}
}

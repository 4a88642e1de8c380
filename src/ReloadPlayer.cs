/*
 * Spawns the player ship as a child of this object and moves it by drag. Start picks the ship
 * prefab in level bands of 20 and spawns it after 0.6 s. After a death, PlayerController sets
 * playerDied and calls StartRealoadPlayer, which respawns the ship after 1 s. The mouse handlers
 * need this object's collider; they move the current ship and clamp it.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;

public class ReloadPlayer : MonoBehaviour {
	private GameObject playerUse;
	
	public float playerSpeed=8;
	
	private bool isClick=false;
	/// <summary>
	/// Starts true, so drags are ignored until the first spawn clears it.
	/// </summary>
	public bool playerDied=true;
	private GameObject playerInsComplete;
	private Transform playerInsComplete_Transform;
	private float posMaxMoveLeft;
	private float posMaxMoveRight;
	
	public tk2dCamera tk2dCameraMain;
	
	private Camera cmr;
	private Vector3 screenPoint;
	private Vector3 offset;


	// Use this for initialization
	void Start () {
		// Levels 1 to 20 use ship 1, 21 to 40 ship 2, and so on; 101 and above use ship 6. Level
		// 45 gets ship 3.
		if(CacheGame.GetCurrentLevel()<=20){
			playerUse=MainScene.Instance.player1Prefab;
		}else if(CacheGame.GetCurrentLevel()<=40){
			playerUse=MainScene.Instance.player2Prefab;
		}else if(CacheGame.GetCurrentLevel()<=60){
			playerUse=MainScene.Instance.player3Prefab;
		}else if(CacheGame.GetCurrentLevel()<=80){
			playerUse=MainScene.Instance.player4Prefab;
		}else if(CacheGame.GetCurrentLevel()<=100){
			playerUse=MainScene.Instance.player5Prefab;
		}else{
			playerUse=MainScene.Instance.player6Prefab;
		}
		
		cmr =tk2dCameraMain.GetComponent<Camera>();
		
		// The drag limits sit 0.26 inside the screen edges cached by MainScene.
		posMaxMoveLeft=MainScene.Instance.posLeftX_Cache+0.26f;
		posMaxMoveRight=MainScene.Instance.posRightX_Cache-0.26f;
		
		Invoke("PlayerStart",0.6f);
	}
	
	void PlayerStart(){
		GameObject player=(GameObject)Instantiate(playerUse, Vector3.zero,Quaternion.identity);
		player.transform.parent=this.gameObject.transform;
		player.transform.localPosition=new Vector3(0,-3.9f,0);
		playerInsComplete=player;
		playerInsComplete_Transform=player.transform;
		playerDied=false;

			MainScene.Instance.tk2dClippedHpPlayer.ClipRect=new Rect(0,0,1,1);
			MainScene.Instance.lHpPlayer.text="100%";
	}
	
	public void StartRealoadPlayer(){
		StartCoroutine("PlayerReload");
	}
	
	IEnumerator PlayerReload(){
		yield return new WaitForSeconds(1);
		GameObject player=(GameObject)Instantiate(playerUse, Vector3.zero,Quaternion.identity);
		player.transform.parent=this.gameObject.transform;
		player.transform.localPosition=new Vector3(0,-3.9f,0);
		
		// Re-enables this object's BoxCollider, which the OnMouse handlers depend on.
		this.gameObject.GetComponent<BoxCollider>().enabled=true;

			MainScene.Instance.lHpPlayer.text="100%";

		playerInsComplete=player;
		playerInsComplete_Transform=player.transform;
		playerDied=false;

			MainScene.Instance.tk2dClippedHpPlayer.ClipRect=new Rect(0,0,1,1);
			MainScene.Instance.lHpPlayer.text="100%";
	}
	
	void OnMouseDown(){
		if(!playerDied){
			// Stores the ship-to-pointer offset at this object's depth, so the ship keeps its
			// distance from the finger instead of jumping under it.
			screenPoint = cmr.WorldToScreenPoint(gameObject.transform.position);
			offset = playerInsComplete_Transform.position - cmr.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		}
	}
	
	void OnMouseUp () {
		if(!playerDied){
		}
	}
	
	
	/// <summary>
	/// Y is clamped to between -4.2 and 2 and x to the inset limits; each clamped write sets z to
	/// 0.
	/// </summary>
	void OnMouseDrag () {
		if(!playerDied){
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
			Vector3 curPosition = cmr.ScreenToWorldPoint(curScreenPoint) + offset;
			playerInsComplete_Transform.position = curPosition;
			
			if(playerInsComplete_Transform.position.y>2){
				playerInsComplete_Transform.position=new Vector3(playerInsComplete_Transform.position.x,2,0);
			}else if(playerInsComplete_Transform.position.y<-4.2f){
				playerInsComplete_Transform.position=new Vector3(playerInsComplete_Transform.position.x,-4.2f,0);
			}
			
			if(playerInsComplete_Transform.position.x>posMaxMoveRight){
				playerInsComplete_Transform.position=new Vector3(posMaxMoveRight,playerInsComplete_Transform.position.y,0);
			}else if(playerInsComplete_Transform.position.x<posMaxMoveLeft){
				playerInsComplete_Transform.position=new Vector3(posMaxMoveLeft,playerInsComplete_Transform.position.y,0);
			}
		}
	}
}

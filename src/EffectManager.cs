using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// A pooled effect; StartHide despawns it to the "Pools" pool after timeHide seconds.
/// </summary>
public class EffectManager : MonoBehaviour 
{
	public float timeHide;
	
	public void StartHide()
	{
		StartCoroutine("Hide");
	}
	
	IEnumerator Hide()
	{
		yield return new WaitForSeconds(timeHide);
		PoolManager.Pools["Pools"].Despawn(transform);
	}
}

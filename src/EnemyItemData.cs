/*
 * JSON data shape: an array of entries, each pairing an item_name with a numEnemy count.
 */
using UnityEngine;
using JsonFx.Json;

public class EnemyItemData {
	
	public EnemyItem[] listEnemyItem;
	
	public class EnemyItem{
		public string item_name;
		public int numEnemy;
	}
}

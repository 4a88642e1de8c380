/*
 * Level JSON shape: enemy entries with name, time, start path and number.
 */
using UnityEngine;
using JsonFx.Json;

public class LevelData {
	public Enemy[] enemies;
	public class Enemy{
		public string enemy_name;
		public float time;
        public string pathStart;
		public string number;
	}
}

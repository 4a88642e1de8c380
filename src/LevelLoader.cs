/*
 * JsonFx helpers that deserialize a Resources text asset or a JSON string into T, or serialize T
 * back to a string.
 */
using UnityEngine;
using JsonFx.Json;

public class LevelLoader : MonoBehaviour {

	public static T ParserDataFromTxtFile<T>(string from_file_txt){
		// A path with no TextAsset gives null here, and the next line throws.
		TextAsset loadedText = Resources.Load (from_file_txt, typeof(TextAsset)) as TextAsset;
        T result = JsonReader.Deserialize<T>(loadedText.text);
		return result;
	}

	public static string ExportDataString<T>(T inputDataObj){
		return JsonWriter.Serialize(inputDataObj);
	}

	public static T ParserDataFromJsonString<T>(string json){
		T result = JsonReader.Deserialize<T>(json);
		return result;
	}
}

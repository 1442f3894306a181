/*
 * Loads a JSON text asset from Resources, parses it with MiniJSON into a dictionary, logs every
 * key and value, and returns the dictionary; it returns null when the asset is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CloudBuildManifest
{

    public static Dictionary<string, object> Load()
    {
        var jsonFile = Resources.Load<TextAsset>("UnityCloudBuildManifest.json");
        if (jsonFile == null)
        {
            return null;
        }

        var json = MiniJSON.Json.Deserialize(jsonFile.text) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> kvp in json)
        {
            // Null values are logged as empty text.
            string val = kvp.Value != null ? kvp.Value.ToString() : String.Empty;
            Debug.Log(String.Format("Key: {0}, Value: {1}", kvp.Key, val));
        }

        return json;
    }
}

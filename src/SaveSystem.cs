/*
 * Keeps one JSON file per player name under Application.persistentDataPath, named
 * player<name>.jbt. LoadPlayer logs an error and returns null when the file is missing or cannot
 * be parsed. PlayfabManager treats null as meaning there is no save yet.
 */
using System.IO;
using UnityEngine;

public static class SaveSystem {
    public static void SavePlayer(float recordTime, string name){
        string path = Application.persistentDataPath + "/player" + name + ".jbt";

        PlayerData data = new PlayerData(recordTime, name);

        // Overwrites any existing file for that name.
        File.WriteAllText(path, JsonUtility.ToJson(data));
        Debug.Log("Player: " + name + " Record: " + recordTime + " saved");
    }

    public static PlayerData LoadPlayer(string name){
        string path = Application.persistentDataPath + "/player" + name + ".jbt";
        if(File.Exists(path)){
            PlayerData data;
            try{
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(path));
            }
            catch(System.ArgumentException){
                data = null;
            }
            if(data == null){
                Debug.LogError("Save file could not be read in" + path);
                return null;
            }
            Debug.Log("Player: " + data.name + " Record: " + data.recordTime + " loaded");
            return data;
        }
        else{
            Debug.LogError("Save file not found in" + path);
            return null;
        }
    }
}

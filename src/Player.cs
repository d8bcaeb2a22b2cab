/*
 * Forwards a record and a name to SaveSystem.SavePlayer for local saving.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public string name;
    public float record;
    public void SavePlayer(float record, string nam){
        SaveSystem.SavePlayer(record, nam);
    }
}

/// <summary>
/// The name and best time saved as JSON; a recordTime of -1 means no time is recorded.
/// </summary>
[System.Serializable]
public class PlayerData{
    
    public float recordTime;
    public string name;

    public PlayerData(float recordTime, string name){
        this.recordTime = recordTime;
        this.name = name;
    }

}

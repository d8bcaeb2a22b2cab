/*
 * Counts checkpoints through one shared static tally: each checkpoint adds itself on Start, and
 * removes itself and plays the check sound the first time a Player-tagged collider enters.
 */
using UnityEngine;

public class CheckpointMechanism : MonoBehaviour
{
    public bool hit;
    public static int unhitcheckpoints;
    // Start is called before the first frame update
    void Start()
    {
        unhitcheckpoints++;
        hit = false;
    }

    void OnTriggerEnter(Collider obj){
        if(obj.gameObject.CompareTag("Player") && !hit){
            Debug.Log("CHECKPOINT " + unhitcheckpoints);
            hit = true;
            FindObjectOfType<SoundManager>().PlayCheckSound();
            --unhitcheckpoints;
        }
    }
}

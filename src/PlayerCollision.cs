/*
 * On hitting a collider tagged Moveoff, plays the hit sound, stops the engine sound, disables
 * movement, and sets the static engineOff flag that GameManager resets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerCollision : MonoBehaviour
{
    public PlayerMovement movement;
    public static bool engineOff;

    void OnCollisionEnter(Collision collisioninfo){
        if (collisioninfo.collider.CompareTag("Moveoff")){
            FindObjectOfType<SoundManager>().PlayHitSound();
            FindObjectOfType<SoundManager>().StopEngineSound();
            movement.enabled = false;
            engineOff = true;
            Debug.Log("Power OFF");
        }
    }

}

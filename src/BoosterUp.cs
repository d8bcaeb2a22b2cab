/*
 * A trigger zone that, while a Player-tagged collider is inside, gives its boosterspeed to the
 * linked PlayerMovement and calls BoostOff when that collider leaves.
 */
using UnityEngine;

public class BoosterUp : MonoBehaviour
{
    public PlayerMovement movement;
    public int boosterspeed;

    void OnTriggerEnter(Collider obj){
        if(obj.CompareTag("Player")){
            movement.BoostOn(boosterspeed);
            Debug.Log("Boost On");
        }
    }
    void OnTriggerExit(Collider obj){
        if(obj.CompareTag("Player")){
            movement.BoostOff();
            Debug.Log("Boost Off");
        }
    }
}

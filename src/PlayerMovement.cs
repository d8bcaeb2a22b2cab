/*
 * Update reads the keyboard into boolean flags, and FixedUpdate applies the matching forces at the
 * physics step. Update also ends the game when the player falls below y = -30 or presses R,
 * returns to the menu on Escape, and starts or stops the engine sound on thrust key presses.
 * BoosterUp switches an extra upward force on and off through BoostOn and BoostOff.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    public Rigidbody rb;
    public int forwardspeed;
    public int backspeed;
    public int rotationspeed;
    public int jumpspeed;
    public int heightlimit;
    public int downspeed;
    int boosterspeed;

    bool up, forward, backward, left, right, booster, restart;


    void Start()
    {
        up = false;
        left = false;
        right = false;
        forward = false;
        backward = false;
        boosterspeed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // EndGame returns early while a restart is pending, so this per-frame call schedules only
        // one restart.
        if(transform.position.y < -30){
            FindObjectOfType<GameManager>().EndGame();
        }
        if(Input.GetKey("space")){
            up = true;
        }
        else{
            up = false;
            
        }
        if(Input.GetKey("w") || Input.GetKey(KeyCode.UpArrow)){
            forward = true;

        }
        else{
            forward = false;
        }
        if(Input.GetKey("s") || Input.GetKey(KeyCode.DownArrow)){
            backward = true;
        }
        else{
            backward = false;
        }
        if(Input.GetKey("d") || Input.GetKey(KeyCode.RightArrow)){
            right = true;
        }
        else{
            right = false;
        }
        if(Input.GetKey("a") || Input.GetKey(KeyCode.LeftArrow)){
            left = true;
        }
        else{
            left = false;
        }
        if(Input.GetKey("r")){
            FindObjectOfType<GameManager>().EndGame();
        }
        if(Input.GetKey(KeyCode.Escape)){
            FindObjectOfType<GameManager>().Escape();
        }
        if(Input.GetKeyDown("w") || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown("space")){
            FindObjectOfType<SoundManager>().PlayEngineSound();
        }
        if(Input.GetKeyUp("w") || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp("space")){
            FindObjectOfType<SoundManager>().StopEngineSound();
        }
    }

    void FixedUpdate() {
        // A downward impulse on every physics step, scaled by downspeed and applied along the
        // body's own up axis.
        rb.AddForce(rb.transform.up * -downspeed, ForceMode.Impulse);
        if(forward){
            // Inside FixedUpdate, Time.deltaTime equals the fixed step, for example 0.02 at the
            // default 50 Hz, so every force here scales by that step.
            rb.AddForce(rb.transform.forward * forwardspeed * Time.deltaTime, ForceMode.Acceleration);
        }

        if(backward){
            rb.AddForce(rb.transform.forward * -backspeed * Time.deltaTime, ForceMode.Acceleration);
        }

        if(right){
            rb.AddTorque(0,rotationspeed * Time.deltaTime, 0, ForceMode.Impulse);
        }

        if(left){
            rb.AddTorque(0, -rotationspeed * Time.deltaTime, 0, ForceMode.Impulse);
        }

        // Lift applies only below heightlimit; VelocityChange ignores mass, so each step adds
        // jumpspeed times the step to the vertical speed.
        if(up && rb.position.y < heightlimit){
            rb.AddForce(0, jumpspeed * Time.deltaTime, 0, ForceMode.VelocityChange);
        }

        if(booster){
            rb.AddForce(0, boosterspeed * Time.deltaTime, 0, ForceMode.Impulse);
        }
    }

    public void BoostOn(int boosterspd){
        booster = true;
        FindObjectOfType<SoundManager>().PlayBoostSound();
        boosterspeed = boosterspd;
    }

    public void BoostOff(){
        booster = true;
        boosterspeed = 0;
    }
}

/*
 * Each frame, places the camera 5 units behind the player along its forward axis and 1 unit up,
 * then aims it at the player.
 */
using UnityEngine;

public class camerafollow : MonoBehaviour
{
    public Transform player;

    // Update is called once per frame
    void Update()
    {
        transform.position = player.position - player.forward.normalized * 5f + new Vector3(0, 1, 0) * 1f;
        Vector3 relativePos = player.position - transform.position;
        transform.rotation = Quaternion.LookRotation(relativePos);
    }
}

/*
 * Each frame, keeps the camera at a fixed world-space offset from the player and turns it to look
 * at the player.
 */
using UnityEngine;

public class Camerafollow2 : MonoBehaviour
{
    public Transform player;

    public Vector3 offset;

    void Update()
    {
        transform.position = player.position + offset;
        Vector3 relativePos = player.position - transform.position;
        transform.rotation = Quaternion.LookRotation(relativePos);
    }
}

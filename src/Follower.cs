/*
 * Trails a Leader once it is active: each physics step it moves toward the leader at Speed,
 * facing it, and stops Gap short of it. A hit (CollisionManager) stops it until the next enable,
 * which also puts it back in the pose it had on first use.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
    public Leader Leader;
    public float Speed = 20f;
    public float Gap = 2f;

    bool initialized;
    bool hit;
    Vector3 startPos;
    Quaternion startRotation;

    void OnEnable()
    {
        if (!initialized)
        {
            initialized = true;
            startPos = transform.localPosition;
            startRotation = transform.localRotation;
        }
        transform.localPosition = startPos;
        transform.localRotation = startRotation;
        hit = false;
    }

    void FixedUpdate()
    {
        if (hit || Leader == null || !Leader.Active) return;

        var toLeader = Leader.transform.position - transform.position;
        var distance = toLeader.magnitude;
        if (distance <= Gap) return;

        transform.rotation = Quaternion.LookRotation(toLeader);
        transform.position += toLeader / distance * Mathf.Min(Speed * Time.fixedDeltaTime, distance - Gap);
    }

    public void HitObstacle(GameObject obstacle)
    {
        hit = true;
    }
}

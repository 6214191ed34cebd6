/*
 * Heads a line of Followers: they start trailing it once Activate runs (EnemyCoin activates the
 * Leader on its object when it wakes). Every enable makes it dormant again.
 */
using UnityEngine;

public class Leader : MonoBehaviour
{
    public bool Active { get; private set; }

    void OnEnable()
    {
        Active = false;
    }

    public void Activate()
    {
        Active = true;
    }
}

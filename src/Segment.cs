/*
 * Marks a track piece's entry and exit anchors, which SegmentHolder uses to join pieces end to
 * end.
 */
using UnityEngine;

public class Segment : MonoBehaviour
{
    public Transform StartPos;
    public Transform EndPos;
}

/*
 * Keeps a rolling window of up to MaxSegmentCount track pieces ahead of the player. Each new piece
 * is placed so its StartPos anchor lands on the previous piece's EndPos, and the oldest piece goes
 * back to the pool once the player is DestroyDist past its end. Reset must run before Update so
 * SegmentList is not empty when it is indexed.
 */
using System;
using System.Collections.Generic;
using CoinRush.Enums;
using HyperCasual.Extensions;
using UnityEngine;
using Object = UnityEngine.Object;

public class SegmentHolder : MonoBehaviour
{
    public GameObject StartSegment;
    public Vector3 startSegmentPos;
    Vector3 nextSegmentPos;
    public List<GameObject> SegmentPrefabList = new List<GameObject>();
    [HideInInspector]
    public List<Segment> SegmentList = new List<Segment>();
    public Transform PlayerTransform;
    public static SegmentHolder Inst;

    public int MaxSegmentCount = 10;
    public float DestroyDist = 10;

    public GameObject TestSegment;

    public List<GameObject> AvailableSegments;
    public EndlessGeneratorType GeneratorType;

    void Awake()
    {
        Inst = this;
    }

    void Update()
    {
        UpdateStep();
    }
    public void Reset()
    {
        Utils.DespawnList(SegmentList);
        nextSegmentPos = startSegmentPos;
        AddSegment(StartSegment);
        AvailableSegments = SegmentPrefabList.GetShuffledClone();
        // Each UpdateSegments call adds at most one piece, so MaxSegmentCount-1 calls after the
        // start piece fill the window.
        for(int i=1;i<MaxSegmentCount;i++)
        {


            UpdateSegments();
        }
    }

    void UpdateStep()
    {
        if (GameStateManager.gameStateManager.state == EGameState.State_Game)
        {
            UpdateSegments();
        }
    }

    void UpdateSegments()
    {
        switch (GeneratorType)
        {
            case EndlessGeneratorType.FromPrefabList:
                FromPrefabList();
                break;
            case EndlessGeneratorType.FromShuffledList:
                FromShuffledList();
                break;
            default:
                throw new NotImplementedException("unknown generator type requested");
        }
        

        // At most one piece is removed per call; list order is spawn order, so index 0 is always
        // the piece farthest behind.
        if (SegmentList[0].EndPos.position.z + DestroyDist < PlayerTransform.position.z)
        {
            RemoveSegment(SegmentList[0]);
        }
    }

    void FromShuffledList()
    {

        if (SegmentList.Count >= MaxSegmentCount)
        {
            return;
        }

        // The shuffled list is rebuilt when it runs out, so every prefab is used once before any
        // repeats.
        AvailableSegments = AvailableSegments.IsEmpty() ? SegmentPrefabList.GetShuffledClone() : AvailableSegments;

        // A set TestSegment replaces the random pick in both generators.
        var prefab = TestSegment == null ? AvailableSegments.PopRandom() : TestSegment;

        
        AddSegment(prefab);
    }

    void FromPrefabList()
    {

        if (SegmentList.Count < MaxSegmentCount)
        {
            int r = UnityEngine.Random.Range(0, SegmentPrefabList.Count);
            var prefab = SegmentPrefabList[r];
            if (TestSegment != null) prefab = TestSegment;
            AddSegment(prefab);
        }
    }

    void RemoveSegment(Segment segment)
    {
        SimplePool.Despawn(segment.gameObject);
        SegmentList.Remove(segment);

    }

    void AddSegment(GameObject prefab)
    {
        var seg = Utils.SpawnObject(prefab, transform).GetComponent<Segment>();
        // Offsets the root by the start anchor's local position: with StartPos at (0,0,-5) and
        // nextSegmentPos (0,0,20), an unrotated, unscaled piece sits at (0,0,25), putting its
        // entry exactly on 20.
        seg.transform.position = nextSegmentPos - seg.StartPos.localPosition;
        nextSegmentPos = seg.EndPos.position;
        SegmentList.Add(seg);
    }


}

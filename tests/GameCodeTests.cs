/*
 * Checks three game components wired by hand: the endless track's window of pieces and how it
 * recycles them, the joystick's anchored sideways steering, and movers driven by a timer along a
 * curve. Each test resets the engine first, then steps it with Engine.Frame or Engine.Run and
 * asserts positions and state between steps.
 */
using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Enums;
using UnityEngine;
using Xunit;

public class GameCodeTests
{
    /// <summary>
    /// A 10-unit piece: StartPos at the root's origin and EndPos 10 along local z, which gives the
    /// 10-unit spacing the track asserts; the root itself is placed at y -100.
    /// </summary>
    static GameObject Piece()
    {
        var root = new GameObject("Piece");
        var segment = root.AddComponent<Segment>();
        segment.StartPos = new GameObject("StartPos").transform;
        segment.StartPos.SetParent(root.transform, false);
        segment.EndPos = new GameObject("EndPos").transform;
        segment.EndPos.SetParent(root.transform, false);
        segment.EndPos.localPosition = new Vector3(0, 0, 10);
        root.transform.position = new Vector3(0, -100, 0);
        return root;
    }

    [Fact]
    public void EndlessTrack_StartsRecyclesThePieceBehindAndEnds()
    {
        Engine.Reset();
        var coinObject = new GameObject("Coin");
        coinObject.AddComponent<Rigidbody>();
        var coin = coinObject.AddComponent<Coin>();
        coin.TrailRenderer = new GameObject("Trail");
        coinObject.SetActive(false);
        var gm = new GameObject("GM");
        gm.AddComponent<GM>();
        gm.AddComponent<Joystick>();
        var player = coinObject.transform;
        var track = new GameObject("Track").AddComponent<SegmentHolder>();
        var prefab = Piece();
        track.StartSegment = prefab;
        track.SegmentPrefabList.Add(prefab);
        track.PlayerTransform = player;
        track.MaxSegmentCount = 3;
        track.DestroyDist = 5;
        var states = new GameObject("States").AddComponent<GameStateManager>();

        // One frame starts the game and lays MaxSegmentCount 3 pieces end to end, at z 0, 10 and
        // 20.
        Engine.Frame();
        Assert.Equal(EGameState.State_Game, states.state);
        Assert.True(coin.alive);
        Assert.True(Joystick.Instance.Connected);
        var pieces = track.SegmentList;
        Assert.Equal(new[] { 0f, 10f, 20f }, pieces.ConvertAll(s => s.transform.position.z));

        var first = pieces[0].gameObject;
        // At z 16 the player is past the first piece, which spans 0 to 10, by more than
        // DestroyDist 5, so that piece is switched off this frame and moved to the front on the
        // next.
        player.position = new Vector3(0, 0, 16);
        Engine.Frame();
        Assert.False(first.activeSelf);
        Engine.Frame();
        Assert.Equal(3, pieces.Count);
        Assert.Same(first, pieces[2].gameObject);
        Assert.True(first.activeSelf);
        // The recycled piece returns after the one at 20, at 20 + 10 = 30.
        Assert.Equal(30f, first.transform.position.z, 3);

        GM.Inst.CoinFell();
        Assert.Equal(EGameState.State_GameOver, states.state);
        // Once the game is over, moving the player 100 along z recycles nothing, so the last piece
        // is unchanged.
        player.position = new Vector3(0, 0, 100);
        Engine.Run(0.1f);
        Assert.Same(first, pieces[2].gameObject);

        // The next game puts the coin back at its start, with a full window ahead of it.
        coin.alive = false;
        states.StartGame();
        Assert.True(coin.alive);
        Assert.Equal(gm.GetComponent<GM>().CoinStartPos, player.position);
        Assert.Equal(new[] { 0f, 10f, 20f }, pieces.ConvertAll(s => s.transform.position.z));
    }

    [Fact]
    public void Joystick_PressAnchors_SidewaysDragSteersUpToTheRadius()
    {
        Engine.Reset();
        var input = new GameObject("Input");
        input.AddComponent<InputListener>();
        var stick = input.AddComponent<Joystick>().Connect();
        float At(float x, bool down = true)
        {
            Engine.SetPointer(down, new Vector3(x, 500, 0));
            Engine.Frame();
            return stick.MoveVecNormal.x;
        }

        Assert.Equal(0f, At(300));
        // The press at 300 anchors the stick: 75 px right reads 0.5, so full deflection lies 150
        // px out, and 400 px right or 200 px left clamp to 1 and -1.
        Assert.Equal(0.5, At(375), 3);
        Assert.Equal(1f, At(700));
        Assert.Equal(-1f, At(100));
        Assert.Equal(0f, At(100, false));
        Assert.False(InputListener.mouseDown);
        // Releasing clears the vector, and the next press anchors anew at 800, so it reads 0; once
        // disconnected, any touch reads 0.
        Assert.Equal(0f, At(800));
        stick.Disconnect();
        Assert.Equal(0f, At(100));
    }

    static Mover NewMover(bool repeat)
    {
        var go = new GameObject("Mover");
        go.SetActive(false);
        var mover = go.AddComponent<Mover>();
        mover.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        mover.MoveEndPos = new Vector3(0, 2, 0);
        mover.MoveDuration = 1;
        mover.Repeat = repeat;
        // The fields are set while the object is inactive; it is switched on and its timer started
        // only afterwards.
        go.SetActive(true);
        mover.Activate();
        return mover;
    }

    [Fact]
    public void Timer_DrivesMoverByRatio_AndRepeatsOrHoldsTheEnd()
    {
        Engine.Reset();
        var once = NewMover(false);
        var looping = NewMover(true);
        Engine.Run(0.5f);
        Assert.InRange(once.transform.localPosition.y, 0.9f, 1.1f);
        Assert.InRange(looping.transform.localPosition.y, 0.9f, 1.1f);
        // At 1.5 s the one-shot mover holds its end at y 2, while the repeating one has wrapped to
        // ratio 0.5 of its linear curve, about y 1.
        Engine.Run(1f);
        Assert.Equal(2f, once.transform.localPosition.y, 3);
        Assert.InRange(looping.transform.localPosition.y, 0.9f, 1.1f);
    }
}

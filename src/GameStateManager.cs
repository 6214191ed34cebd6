/*
 * Runs the endless game's state. Start begins a game: the state becomes State_Game and ResetEvent
 * tells GM (coin) and, through it, SegmentHolder (track) to start afresh. EndGame ends it, which
 * stops SegmentHolder's updates; StartGame begins the next one.
 */
using System;
using CoinRush.Enums;
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    public static GameStateManager gameStateManager;
    public static event Action ResetEvent = delegate { };

    public EGameState state = EGameState.State_Idle;

    void Awake()
    {
        gameStateManager = this;
    }

    void Start()
    {
        StartGame();
    }

    public void StartGame()
    {
        Debug.Log("GameStateManager::Starting Game");
        state = EGameState.State_Game;
        ResetEvent();
    }

    public void EndGame()
    {
        Debug.Log("GameStateManager::Game Over");
        state = EGameState.State_GameOver;
    }
}

/*
 * The tests share static engine state, so the assembly runs them one at a time; the constructor
 * points standard error at log before resetting, and play sends each move to the game and returns
 * the screen after the last one, or the current screen if there are no moves.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, with no saved progress, the engine's log captured.</summary>
public abstract class GameTest
{
    protected ExampleGame game;
    protected StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetError(log);
        PlayerPrefs.DeleteAll();
        restart();
    }

    protected void restart()
    {
        EngineLoop.resetWorld();
        game = new ExampleGame();
    }

    protected string play(params string[] moves)
    {
        string screen = game.screen();
        foreach (string move in moves)
        {
            screen = game.move(move);
        }
        return screen;
    }
}

/*
 * Game state for the loading screen: it takes the Loading type, has no GUI substates and is never
 * kept in memory.
 */
using UnityEngine;
using System;

public class LoadingGameState : GameState
{
    // ----- CONSTRUCTORS -----
    public LoadingGameState() {
    }

    // ----- PUBLIC PROPERTIES -----

    public override bool KeepInMemory{
        get {
            return false;
        }
    }

    // ----- PROTECTED METHODS -----
    protected override void InitState() {
        SetType(Type.Loading);
    }

    protected override void InitSubstates() {
    }
}

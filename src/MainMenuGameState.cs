/*
 * Main menu game state with LoadGame, Options, Credits and None substates, which are added in
 * InitState; it is not kept in memory, so its scene objects are destroyed when it is left.
 */
using UnityEngine;
using System;

public class MainMenuGameState : GameState {

    // ----- CONSTRUCTORS -----
    public MainMenuGameState() {
    }

    // ----- PROTECTED METHODS -----
    protected override void InitState() {
        SetType(Type.MainMenu);

        AddState(new GUIState(GUIState.Type.LoadGame));
        AddState(new GUIState(GUIState.Type.Options));
        AddState(new GUIState(GUIState.Type.Credits));
        AddState(new GUIState(GUIState.Type.None));
    }

    protected override void InitSubstates() {}

    public override bool KeepInMemory{
        get {
            return false;
        }
    }
}

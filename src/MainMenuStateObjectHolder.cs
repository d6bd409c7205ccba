/*
 * Scene object holder for the main menu. Its initialisation only calls AppManager.Init, it adds no
 * units, and it returns null for every mediator request, so main menu models get no views.
 */
using UnityEngine;
using System;

public class MainMenuStateObjectHolder : StateObjectHolder {

    // ----- CONSTRUCTORS -----
    public MainMenuStateObjectHolder() {
    }

    public override GameState.Type CurrentGameState {
        get {
            return GameState.Type.MainMenu;
        }
    }

    protected override void AddUnits() {
    }

    protected override void InitObjectHolder() {
        AppManager.Init();
    }

    protected override IMediator CreateMediator(Fragment.IModel model) {
        return null;
    }

    public override IMediator GetMediator(Fragment.IModel model) {
        return null;
    }

    protected override void AfterInitActions() {
    }
}

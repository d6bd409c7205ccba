/*
 * Game state for level selection: it takes the LevelSelection type, has no GUI substates and is
 * never kept in memory, so its scene objects are destroyed when it is left.
 */
using UnityEngine;
using System;

namespace Fragment.Mobile {
    public class LevelSelectionState : GameState {

        // ----- CONSTRUCTORS -----
        public LevelSelectionState() {
            
        }

        // ----- PUBLIC PROPERTIES -----

        public override bool KeepInMemory {
            get {
                return false;
            }
        }

        // ----- PROTECTED METHODS -----
        protected override void InitState() {
            SetType(Type.LevelSelection);
        }

        protected override void InitSubstates() {}
    }
}

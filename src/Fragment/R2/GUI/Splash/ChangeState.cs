/*
 * A splash step that sets the game state to TypeToSet through the GameStateControl singleton. It
 * does so after TimeOut seconds, or sooner if the left mouse button or Escape is pressed.
 */
using Fragment.R2;
using UnityEngine;
using System.Collections;

namespace Fragment.R2.GUI.Splash {
    public class ChangeState : MonoBehaviour { 
        public GameState.Type TypeToSet;  
        public int TimeOut = 5;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(TimeOut);
            MonoSingleton<GameStateControl>.Instance.SetStateByType(TypeToSet);
        }

        void Update ()
        {
            if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape))
            {
                MonoSingleton<GameStateControl>.Instance.SetStateByType(TypeToSet);
            }
        }   
    }
}

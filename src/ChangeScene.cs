/*
 * Loads the scene chosen in Scene after TimeOut seconds. It loads it sooner if the left mouse
 * button or Escape is pressed.
 */
using UnityEngine;
using System.Collections;

public class ChangeScene : MonoBehaviour { 
    public SceneConfig.Scene Scene; 
    public int TimeOut = 5;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(TimeOut);
        Application.LoadLevel(SceneConfig.GetSceneName(Scene));
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(SceneConfig.GetSceneName(Scene));
        }
    }   
}

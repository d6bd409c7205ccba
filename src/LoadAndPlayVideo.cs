/*
 * After a two-second delay, shows the assigned MovieTexture on the required GUITexture and scales
 * it by the chosen ScalingMode. It then plays the movie together with its audio track through the
 * required AudioSource.
 */
using UnityEngine;
using System.Collections;
using Fragment.Utility;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(GUITexture))]
public class LoadAndPlayVideo : MonoBehaviour
{

    public MovieTexture path;
    public ScalingMode scaling;

    void Start()
    {
        StartCoroutine(WaitAndPlayVideo(2));
    }

    IEnumerator WaitAndPlayVideo(float waitTime = 1)
    {
        yield return new WaitForSeconds(waitTime);
        PlayVideo(path);
    }

    void PlayVideo(MovieTexture movieTexture)
    {
        guiTexture.texture = movieTexture;
        GUITextureScaling.Scale(guiTexture, scaling);
        audio.clip = movieTexture.audioClip;
        movieTexture.Play();
        audio.Play();
    }
}

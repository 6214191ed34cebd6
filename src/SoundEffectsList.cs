/*
 * Holds a list of named audio clips with volumes and finds entries by exact name with a linear
 * scan, returning the first match. A missing name logs an error, then returns null for a clip or
 * full volume 1 for a volume.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SoundFile
{
    public string soundName;
    public AudioClip audioClip;
    /// <summary>
    /// Defaults to full volume unless the asset sets another value.
    /// </summary>
    public float volume = 1f;
}

[CreateAssetMenu(fileName = "SoundEffectsList", menuName = "SoundEffectsList", order = 5)]
public class SoundEffectsList : ScriptableObject
{
    public List<SoundFile> soundsList;

    public AudioClip GetAudioClip(string name)
    {
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == name)
            {
                return soundsList[i].audioClip;
            }
        }

        Debug.LogError("SoundEffectsList - Audio Effect " + name + " missing!!!");
        return null; //place a default clip here if you have one
    }

    public AudioClip GetRandomAudioClip(string name, int randomMaxValue)
    {
        // The integer Random.Range excludes its upper bound, so a randomMaxValue of 4 picks suffix
        // 1, 2 or 3, giving names like step1 to step3.
        int randomizer = Random.Range(1, randomMaxValue);
        string soundNameToPass = name + randomizer;
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == soundNameToPass)
            {
                return soundsList[i].audioClip;
            }
        }

        Debug.LogError("SoundEffectsList - Audio Effect " + name + " missing!!!");
        return null; //place a default clip here if you have one
    }

    public float GetVolumeValue(string name)
    {
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == name)
            {
                return soundsList[i].volume;
            }
        }

        Debug.LogError("SoundEffectsList - Audio Effect " + name + " missing!!!");
        return 1f;
    }
}

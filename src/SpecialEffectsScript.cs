/*
 * Spawns smash effect prefabs at given positions and parents them under one SpecialEffects
 * container. It reuses the container from the scene or creates an empty one. Good and great
 * smashes hide their child sprite 0.3 seconds later through a coroutine. The special smash reuses
 * the great prefab with that sprite hidden at once. Each spawn method returns the new instance to
 * its caller.
 */
using UnityEngine;
using System.Collections;

public class SpecialEffectsScript : MonoBehaviour
{
    private EggManagerScript eggManager;

    public GameObject badSmashPrefab;
    public GameObject goodSmashPrefab;
    public GameObject greatSmashPrefab;
    public GameObject gainEggPrefab;
    public GameObject mainEggCrack;

    private Transform specialEffectsContainer;

    void Awake()
    {
        eggManager = GameObject.Find("Scripts").GetComponent<EggManagerScript>();

        // Looking up the container first lets several effects share one parent instead of creating
        // a new SpecialEffects object each time.
        if (GameObject.Find("SpecialEffects") != null)
        {
            specialEffectsContainer = GameObject.Find("SpecialEffects").transform;
        }
        else
        {
            specialEffectsContainer = new GameObject("SpecialEffects").transform;
        }

    }

    public GameObject BadSmashEffect(Vector3 position, EggColor color)
    {
        GameObject badSmashInstance = (GameObject)Instantiate(badSmashPrefab, position, Quaternion.identity);
        badSmashInstance.transform.parent = specialEffectsContainer;
        return badSmashInstance;
    }

    public GameObject GreatSmashEffect(Vector3 position)
    {
        // Moves the effect 1 unit lower on z than the given position, for example from 0 to -1;
        // Vector3 is a struct, so the caller's value is unchanged.
        position.z -= 1f;
        GameObject greatSmashInstance = (GameObject)Instantiate(greatSmashPrefab, position, Quaternion.identity);
        // The string overload passes the instance as the coroutine's single argument.
        StartCoroutine("RemoveNumber", greatSmashInstance);
        greatSmashInstance.transform.parent = specialEffectsContainer;
        return greatSmashInstance;
    }

    public GameObject SpecialSmashEffect(Vector3 position)
    {
        position.z -= 1f;
        GameObject specialSmashInstance = (GameObject)Instantiate(greatSmashPrefab, position, Quaternion.identity);
        // Hides the child sprite immediately instead of after the delay used for good and great
        // smashes.
        specialSmashInstance.GetComponentInChildren<SpriteRenderer>().enabled = false;
        specialSmashInstance.transform.parent = specialEffectsContainer;
        return specialSmashInstance;
    }

    public GameObject GoodSmashEffect(Vector3 position)
    {
        position.z -= 1f;
        GameObject goodSmashInstance = (GameObject)Instantiate(goodSmashPrefab, position, Quaternion.identity);
        StartCoroutine("RemoveNumber", goodSmashInstance);
        goodSmashInstance.transform.parent = specialEffectsContainer;
        return goodSmashInstance;
    }

    /// <summary>
    /// Acts on the Animator of the referenced gainEggPrefab object directly; nothing is
    /// instantiated here.
    /// </summary>
    public void GainEntryAnimation()
    {
        gainEggPrefab.GetComponent<Animator>().SetTrigger("gainEntry");

    }

    IEnumerator RemoveNumber(GameObject smashInstance)
    {
        yield return new WaitForSeconds(0.3f);
        // The effect may be destroyed during the wait; Unity's bool check on the object is then
        // false, so the sprite is touched only if it still exists.
        if (smashInstance)
        {
            smashInstance.GetComponentInChildren<SpriteRenderer>().enabled = false;
        }
    }

}

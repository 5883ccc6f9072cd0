/*
 * Watches every ParticleSystem on this object and its active children, checking every 0.2 seconds
 * from Awake. Once none is playing, it either deactivates or destroys the object, as
 * _endActionType says. Awake runs once per object, so after a Deactive end the watcher does not
 * start again if the object is re-enabled.
 */
using UnityEngine;
using System.Collections;

public class FX_DestroyAfterParticle : MonoBehaviour
{
    public enum EndAction
    {
        Deactive,
        Destroy,
    }

    public EndAction _endActionType = EndAction.Deactive;

    void Awake()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        StartCoroutine(WaitForParticles(particles));
    }

    IEnumerator WaitForParticles(ParticleSystem[] particles)
    {
        WaitForSeconds waitForSeconds = new WaitForSeconds(0.2f);

        while (true)
        {
            bool isPlaying = false;

            // Any one playing system keeps the object alive. With an empty array the loop ends on
            // the first pass, and the end action fires in the same frame as Awake.
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].isPlaying)
                {
                    isPlaying = true;
                    break;
                }
            }

            if (isPlaying == false)
                break;

            yield return waitForSeconds;

        }

        if (_endActionType == EndAction.Deactive)
        {
            gameObject.SetActive(false);
        }
        else if (_endActionType == EndAction.Destroy)
        {
            DestroyObject();
        }
    }

    void DestroyObject()
    {
        GameObject.Destroy(gameObject);
    }
}

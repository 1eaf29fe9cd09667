/*
 * Plays pooled reward effects and a camera shake from one object kept alive across scenes. Each
 * particle call moves the next child to a position and plays it, cycling through the child
 * particle systems in turn.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EffectsRewardHandler : MonoBehaviour
{
    private ParticleSystem[] simpleParticles;
    public static EffectsRewardHandler instance;
    private Animation cameraShake;
    int _alternator ;
    /// <summary>
    /// Index of the next particle to use; values at or past the array length, or below zero, reset
    /// to 0, so with three systems it runs 0, 1, 2, 0.
    /// </summary>
    int alternator {
        get {
            return _alternator;
        }
        set {
            if (value >= simpleParticles.Length)
            {
                _alternator = 0;
            }
            else if (value < 0)
            {
                _alternator = 0;
            }
            else
            {
                _alternator = value;
            }
        }
    }

    private void Start() {

        instance = this;
        simpleParticles = GetComponentsInChildren<ParticleSystem>();
        DontDestroyOnLoad(gameObject);
        // Camera.main can differ from scene to scene, so the shake Animation is looked up again
        // after each load.
        SceneManager.sceneLoaded += (a,b)=>
        {
            cameraShake = Camera.main.GetComponent<Animation>();
        };
        cameraShake = Camera.main.GetComponent<Animation>();
    }

    public void PlayCameraShakeOnce()
    {
        cameraShake.Play("CameraShake");
    }

    public void PlayParticleOnce() {
        // Uses the same index for the child transform and simpleParticles, relying on both
        // following the same order.
        transform.GetChild(alternator).transform.position = Vector3.zero;
        simpleParticles[alternator].Play();
        alternator++;
    }
    public void PlayParticleOnce(Vector3 pos)
    {
        transform.GetChild(alternator).transform.position = pos;
        simpleParticles[alternator].Play();
        alternator++;
    }
}

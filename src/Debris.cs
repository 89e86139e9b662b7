/*
 * Plays this object's particle system whenever any trigger is entered, except in the Menu scene,
 * where it does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Debris : MonoBehaviour
{
    private ParticleSystem partSystem;
    void Awake()
    {
        if(SceneManager.GetActiveScene().name == "Menu")
            return;

        partSystem = GetComponent<ParticleSystem>();
    }

    void OnTriggerEnter()
    {
        if(SceneManager.GetActiveScene().name == "Menu")
            return;

        partSystem.Play();
    }
}

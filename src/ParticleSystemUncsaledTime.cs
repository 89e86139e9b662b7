/*
 * Keeps a particle system animating while the game is paused by simulating it with unscaled time.
 */
using UnityEngine;

public class ParticleSystemUncsaledTime : MonoBehaviour
{
    private ParticleSystem ps;
    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if (ps && Time.timeScale < 0.01f)
        {
            ps.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}

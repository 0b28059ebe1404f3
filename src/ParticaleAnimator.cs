/*
 * Steps the attached particle system by real elapsed time, so it keeps animating when
 * Time.timeScale is zero.
 */
using UnityEngine;

public class ParticaleAnimator : MonoBehaviour
{
    private double lastTime;
    private ParticleSystem particle;
    private void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
        // Passing restart false continues the existing simulation by deltaTime.
        particle.Simulate(deltaTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}

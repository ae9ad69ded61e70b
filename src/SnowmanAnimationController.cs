/*
 * Charge and Discharge start every particle system in their arrays, while Melt calls
 * SetActive(true) on the puddle and then plays its animation.
 */
using UnityEngine;
using drataVio.core;

public class SnowmanAnimationController : MonoBehaviour
{
    public ParticleSystem[] chargeParticles;
    public ParticleSystem[] shootParticles;
    public Animation puddle;
	
	void Charge ()	
	{
        foreach (ParticleSystem par in chargeParticles)
        {
            par.Play();
        }
	}

    void Discharge()
    {
        foreach (ParticleSystem par in shootParticles)
        {
            par.Play();
        }
    }

    void Melt()
    {
        puddle.SetActive(true);
        puddle.Play();
    }
}

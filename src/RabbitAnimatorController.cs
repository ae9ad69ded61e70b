/*
 * Charge, TakeOff and Landing each start every particle system in their own array, so the effects
 * of one phase can be changed by editing that serialized array alone.
 */
using UnityEngine;

public class RabbitAnimatorController : MonoBehaviour
{
    public ParticleSystem[] chargeParticles;
    public ParticleSystem[] takeOffParticles;
    public ParticleSystem[] landingParticles;
    public GameObject imageFader;

	void Charge()	
	{
        foreach (ParticleSystem par in chargeParticles)
        {
            par.Play();
        }
	}

    void TakeOff()
    {
        foreach (ParticleSystem par in takeOffParticles)
        {
            par.Play();
        }
    }

    void Landing()
    {
        foreach (ParticleSystem par in landingParticles)
        {
            par.Play();
        }
    }

}

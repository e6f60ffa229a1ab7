/*
 * Keeps one instance of a prefab on each live particle of the ParticleSystem on this object. Each
 * LateUpdate reads the current particles and adds instances until there is at least one per
 * particle. It then places the first num instances on their particles and deactivates the rest, so
 * instances are reused and never destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ParticleSystem))]
public class AttachGameObjectsToParticles : MonoBehaviour
{
    //The GameObject to attach
    public GameObject m_Prefab;

    //The ParticleSystem's Particle array
    private ParticleSystem.Particle[] m_Particles;

    //A list of objects attached to the ParticleSystem
    private List<GameObject> m_Instances = new List<GameObject>();

    //The attached ParticleSystem
    private ParticleSystem m_ParticleSystem;

    void Start()
    {
        //Set the ParticleSystem and its Particle array
        m_ParticleSystem = GetComponent<ParticleSystem>();
        // Sized to the system's max particle count so that GetParticles can copy every live
        // particle in one call.
        m_Particles = new ParticleSystem.Particle[m_ParticleSystem.main.maxParticles];
    }

    void LateUpdate()
    {
        //Get current particles
        var num = m_ParticleSystem.GetParticles(m_Particles);

        //Fill up m_Instances list as needed
        while (m_Instances.Count < num)
            m_Instances.Add(Instantiate(m_Prefab, m_ParticleSystem.transform));

        // Particle positions are either world positions or relative to the system, so this picks
        // position or localPosition below.
        var worldSpace = m_ParticleSystem.main.simulationSpace == ParticleSystemSimulationSpace.World;

        for (var i = 0; i < m_Instances.Count; i++)
        {
            if (i < num)
            {
                //Set GameObject's position/enable if it's in use
                if (worldSpace)
                    m_Instances[i].transform.position = m_Particles[i].position;
                else
                    m_Instances[i].transform.localPosition = m_Particles[i].position;

                m_Instances[i].SetActive(true);
            }
            else
            {
                //Otherwise disable it 
                m_Instances[i].SetActive(false);
            }
        }
    }
}

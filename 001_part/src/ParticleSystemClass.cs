/*
 * Serializable data holder grouping a particle system, its transform, NewParticleData and a size
 * flag.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleSystemClass
{
	public ParticleSystemClass()
	{
	}
	
	public ParticleSystem myEmitter;
	
	public Transform myTF;
	
	public NewParticleData switchNewPS;
	
	public bool ApplySize;
}

/*
 * Each time the object is enabled, a coroutine polls every second and destroys it once its
 * particles die.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class UbhAutoDespawnParticle : UbhMonoBehaviour
{
	void OnEnable()
	{
		StartCoroutine( CheckIfAliveCoroutine() );
	}
	
	IEnumerator CheckIfAliveCoroutine()
	{
		ParticleSystem pSystem = GetComponent< ParticleSystem >();
		
		while( true )
		{
			yield return new WaitForSeconds( 1f );
			
			// Passing true also counts child particle systems.
			if( !pSystem.IsAlive( true ) )
			{
				Destroy( this.gameObject );
			}
		}
	}
}

using UnityEngine;

namespace Obvivan.SuperPlaftormer2D{
	public class DestroyFinishedParticles : MonoBehaviour {

		private ParticleSystem thisParticleSystem;

		// Use this for initialization
		void Start () {
			thisParticleSystem = GetComponent<ParticleSystem>();
		}
		
		// Update is called once per frame
		void Update () {
			// This check returns in both cases, so Update has no effect.
			if (thisParticleSystem.isPlaying){
				return;
			}
		}

		/// <summary>
		/// Empty handler; becoming invisible triggers nothing.
		/// </summary>
		void OnBecameInvisible(){
		}

	}
}

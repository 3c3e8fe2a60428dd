/*
 * Reacts to fire notifications on this GameObject's particle system. OPEN_FIRE plays it and
 * CLOSE_FIRE stops it. ADD_FIRE and REDUCE_FIRE widen or narrow its emission shape radius by 0.5
 * each. The handlers register in Awake and unregister in OnDestroy.
 */
using UnityEngine;

public class Fry_OpenFire : MonoBehaviour {

	/// <summary>
	/// A Unity particle module struct refers back to its system, so setting radius on this cached
	/// copy changes the live particle system.
	/// </summary>
	private ParticleSystem.ShapeModule shapeModule;

	void Awake()
	{
		MyNotificationCenter.GetInstance ().RegisterObserver ("OPEN_FIRE", OpenFire);
		MyNotificationCenter.GetInstance ().RegisterObserver ("CLOSE_FIRE", CloseFire);
		MyNotificationCenter.GetInstance ().RegisterObserver ("ADD_FIRE", AddFire);
		MyNotificationCenter.GetInstance ().RegisterObserver ("REDUCE_FIRE", RecudeFire);
		shapeModule = GetComponent<ParticleSystem> ().shape;
	}

	void OnDestroy()
	{
		MyNotificationCenter.GetInstance ().RemoveObserver ("OPEN_FIRE", OpenFire);
		MyNotificationCenter.GetInstance ().RemoveObserver ("CLOSE_FIRE", CloseFire);
		MyNotificationCenter.GetInstance ().RemoveObserver ("ADD_FIRE", AddFire);
		MyNotificationCenter.GetInstance ().RemoveObserver ("REDUCE_FIRE", RecudeFire);
	}

	void OpenFire(NotifyEvent evt)
	{
		GetComponent<ParticleSystem> ().Play ();
	}

	void CloseFire(NotifyEvent evt)
	{
		GetComponent<ParticleSystem>().Stop();
	}

	void AddFire(NotifyEvent evt)
	{
		shapeModule.radius += 0.5f;
	}

	void RecudeFire(NotifyEvent evt)
	{
		shapeModule.radius -= 0.5f;
	}
}

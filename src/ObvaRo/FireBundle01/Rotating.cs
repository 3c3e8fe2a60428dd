using UnityEngine;

namespace ObvaRo.FireBundle01
{
	public class Rotating : MonoBehaviour 
	{
		/// <summary>
		/// Degrees per second on each axis; the default of zero means no rotation.
		/// </summary>
		public Vector3 rotationSpeed = Vector3.zero;
		public Space relativeTo = Space.Self;
		
		/// <summary>
		/// Update the rotation by the given speed
		/// </summary>
		protected virtual void Update () 
		{
			this.transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
		}
		
		/// <summary>
		/// Updates the rotation by the given speed * time
		/// </summary>
		/// <param name='time'>
		/// Time.
		/// </param>
		public virtual void ForcedRotation(float time)
		{
			this.transform.Rotate(rotationSpeed*time, relativeTo);
		}
		
	} // class Rotating
} // namespace ObvaRo.FireBundle01

/*
 * Component whose Start and Update have empty bodies, so it adds no behaviour and holds no state.
 */
using UnityEngine;

public class CutApple_Creator : MonoBehaviour
{
	private void Start()
	{
		
	}

	private void Update()
	{
		
	}
}

/*
 * Replaces itself at Start with one prefab picked at random from prefApples, then destroys its own
 * object.
 */
using UnityEngine;

public class CutApple_Apple : MonoBehaviour
{
	public GameObject[] prefApples;

	private void Start()
	{
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
		// be chosen.
		GameObject go = Instantiate(prefApples[Random.Range(0, prefApples.Length)]);
		DestroyObject(gameObject);
	}

	private void Update()
	{
		
	}
}

/*
 * On Appear it shows a finger hint at its own position, and on Disappear it has the parent
 * PeelFood destroy itself.
 */
using UnityEngine;

public class PeelFood_Animator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void Appear()
    {
        Singleton<Tips_Touch>.Instance.ShowFinger(transform.position, 0f);
    }

    void Disappear()
    {
        transform.parent.GetComponent<PeelFood>().FinishedCut();
    }
}

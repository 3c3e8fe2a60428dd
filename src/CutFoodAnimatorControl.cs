using UnityEngine;

public class CutFoodAnimatorControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Animation event; starts the first phase when the appear clip fires.
    /// </summary>
    void Appear()
    {
        transform.parent.GetComponent<CutFood>().Init();
    }

    /// <summary>
    /// Animation event; destroys the food object at the end of the disappear clip.
    /// </summary>
    void Disappear()
    {
        transform.parent.GetComponent<CutFood>().FinishedCut();
    }
}

using UnityEngine;
using DG.Tweening;

public class Test : MonoBehaviour {
	
	[SerializeField] private Transform _tran;

	// Use this for initialization
	void Start () {
        // Shakes scale for 0.8 s with strength 1, 10 vibrations and 90 randomness.
        _tran.DOShakeScale(0.8f, 1, 10, 90);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

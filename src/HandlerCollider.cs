/*
 * Counts the stains brushed away by this collider and, after the last one, fades the sprite in
 * over about a second and posts a notification named by postFinished, carrying this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandlerCollider : MonoBehaviour {

    public int stainCount = 0;
    private bool brushOver = false;
    public SpriteRenderer sr;
    public string postFinished = string.Empty;
    public bool hiddenOnOver = true;
	// Use this for initialization
	void Start () {
        // Starts fully transparent so the fade in Update begins from zero alpha.
        sr.material.color = new Color(1, 1, 1, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if (brushOver)
        {
            Color tempColor = sr.material.color;
            // Alpha rises by one per second of frame time, so the fade takes about one second.
            tempColor.a += Time.deltaTime;
            sr.material.color = tempColor;
            if (tempColor.a >= 1)
            {
                brushOver = false;
                if(hiddenOnOver)
                    sr.gameObject.SetActive(false);
                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postFinished, gameObject));
            }
        }
	}
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.gameObject.tag == "Stain")
        {
            stainCount--;
            collision.gameObject.SetActive(false);
            Singleton<Tips_Touch>.Instance.Close();
            Singleton<AudioManager>.Instance.PlayEffect("刷1");
            if (stainCount <= 0)
            {
                brushOver = true;
            }
        }
        
    }
}

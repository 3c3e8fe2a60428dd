/*
 * Drives one ball for the Li_ scenes, following the same score, fail and reset path through
 * Li_Level and Li_Brush. It adds sound effects through the AudioManager singleton and picks a
 * random look from the first three picture sprites. A second hoop tag, "Hoop1", scores like "Hoop"
 * but plays its own entry animation from lq. When a ball falls out, a particle object chosen by
 * the ball's sprite name plays at its position and the ball is deactivated.
 */
using UnityEngine;

public class Li_Basketball : MonoBehaviour
{
    float time;
    bool b;
    Collider2D collider2d;
    public int maxballcount = 1;
    Rigidbody2D rb;
    public float AddForceX;
    public float AddForceY;
    Vector2 coordinate;
    public ParticleSystem tx;
    public Li_Level level;
    SpriteRenderer s;
    int ballcount;
    Li_Brush line;
    public bool boolPlayer=true;
    /// <summary>
    /// 进球动画
    /// </summary>
    public DragonBones.UnityArmatureComponent[] lq;
    public Sprite[] picture;

    GameObject _ps;
    void Awake()
    {

        line = GameObject.Find("画笔").GetComponent<Li_Brush>();
        
        coordinate = transform.position;
        s = GetComponent<SpriteRenderer>();
        collider2d = GetComponent<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(new Vector2(AddForceX, AddForceY));
       // Random.Range(0,3) picks index 0, 1 or 2; Again repeats the pick on each retry.
       s.sprite= picture[Random.Range(0,3)];
    }
    void Start()
    {


    }
    // Update is called once per frame

    void Update()
    {

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag=="Wall"){
            // boolPlayer chooses which of the two bounce effects plays on a wall hit.
            if(boolPlayer){
                Singleton<AudioManager>.Instance.PlayEffect("反弹", false);
            }else{
                 Singleton<AudioManager>.Instance.PlayEffect("炸弹反弹", false);
            }

        }
        if (collision.gameObject.tag == "bomb")
        {

       // The ball is shifted by 0.4 of the bomb's world position rather than moved onto it. For
       // example, a ball at (1, 1) hit by a bomb at (2, 0) ends at (1.8, 1).
       transform.position+=collision.transform.position * 0.4f;
            //爆炸粒子
            var temp =
                collision.transform.Find("FlyDeadEffect").GetComponent<ParticleSystem>();
            var obj = Instantiate(temp, collision.transform.position, Quaternion.identity).gameObject;
            obj.gameObject.SetActive(true);
		   Singleton<AudioManager>.Instance.PlayEffect("爆炸", false);
            Destroy(collision.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        
        if (collider.gameObject.tag == "Hoop")
        {

            if(gameObject.tag=="bomb")
            {
                
                Debug.Log("进炸弹了");
                s.color = new Color(s.color.r, s.color.g, s.color.b,1);
                ballcount=0; 
                rb.simulated = false;
                level.AgainLevelUI();  
                return;            
            }
            if (lq != null)
            {
                lq[0].animation.Play("newAnimation", 1);
            }
            Debug.Log("进球了");
            Singleton<AudioManager>.Instance.PlayEffect("闪亮1", false);
            // Only the ball whose score makes the shared total equal its maxballcount starts the
            // win sequence.
            ballcount = level.Addcount();
            rb.simulated = false;
            s.color = new Color(s.color.r, s.color.g, s.color.b,0.2f);
            time = 0;
            b = false;
            if (ballcount == maxballcount)
            {
             
                line.Number();
                Instantiate(tx, transform.position, Quaternion.identity);
                Invoke("NextLevelUI", 2f);
            }
        }
        // Repeats the scoring steps for the second hoop, with lq[1] and without the score sound.
        if (collider.gameObject.tag == "Hoop1")
        {
            if (gameObject.tag == "bomb")
            {

                Debug.Log("进炸弹了");
                s.color = new Color(s.color.r, s.color.g, s.color.b, 1);
                ballcount = 0;
                rb.simulated = false;
                level.AgainLevelUI();
                return;
            }
            if (lq != null)
            {
                lq[1].animation.Play("newAnimation", 1);
            }
            Debug.Log("进球了");
            ballcount = level.Addcount();
            rb.simulated = false;
            s.color = new Color(s.color.r, s.color.g, s.color.b, 0.2f);
            time = 0;
            b = false;
            if (ballcount == maxballcount)
            {
                line.Number();
                Instantiate(tx, transform.position, Quaternion.identity);
                Invoke("NextLevelUI", 2f);
            }
        }
        if (collider.gameObject.tag == "downwall")
        {
            if (gameObject.tag == "bomb")
            {
                return;
            }
            s.color = new Color(s.color.r, s.color.g, s.color.b, 1);
            ballcount = 0;
            Debug.Log("gameover");
            rb.simulated = false;
            level.AgainLevelUI();
           
            Singleton<AudioManager>.Instance.PlayEffect("完成", false);
            // The sprite name picks which particle object to move. Because _ps is a field, a name
            // outside the three cases reuses the object found on an earlier fall.
            switch (s.sprite.name)
            {
                case "竹篮_2":
                    _ps = GameObject.Find("OrangeParticle");
                    break;
                case "竹篮_5":
                    _ps = GameObject.Find("RedParticle");
                    break;
                case "竹篮_7":
                    _ps = GameObject.Find("YellowParticle");
                    break;
                default:
                    break;
            }
          
            _ps.transform.localPosition = gameObject.transform.position;
            _ps.GetComponent<ParticleSystem>().Play();
            // The ball itself is hidden, leaving only the particle effect at the point where it
            // fell.
            gameObject.SetActive(false);
        }
    }
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.gameObject.tag == "Wind")
        {
            rb.AddForce(new Vector2(25, 0));
        }
    }

    public void NextLevelUI()
    {
        ballcount = 0;
        level.NextLevelUI();
    }
    /// <summary>
    /// Does the same retry reset as Basketball.Again, plus a new random sprite, so each attempt may
    /// look different.
    /// </summary>
    public void Again(int index)
    {
        if (s == null)
        {
            s = GetComponent<SpriteRenderer>();
        }
        s.color = new Color(s.color.r, s.color.g, s.color.b, 1f);
        s.sprite = picture[Random.Range(0, 3)];
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
        if (rb.simulated != true)
        {

            rb.simulated = true;
        }
        rb.velocity = new Vector2(0, 0);
        transform.position = coordinate;
        if (index == 0)
        {
            rb.simulated = false;
            line.TeachLevel1();
        }

        rb.AddForce(new Vector2(AddForceX, AddForceY));

    }
}

/*
 * Drives one ball in a level. Awake records its start point and gives it an initial push. Trigger
 * callbacks then either score the ball through the shared Level counter or end the attempt, and
 * Level later calls Again to put it back. A score that brings the Level count to maxballcount
 * tells the brush to stop its failure countdown and opens the next-level panel two seconds later.
 * A fall onto "downwall" opens the retry panel instead.
 */
using UnityEngine;

public class Basketball : MonoBehaviour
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
    public Level level;
    SpriteRenderer s;
    int ballcount;
   private  Brush line;

    void Awake(){
      
        line=GameObject.Find("画笔").GetComponent<Brush>(); 
        // Saved so Again can return the ball here; the push below is applied again on each retry.
        coordinate=transform.position;
        s = GetComponent<SpriteRenderer>();
        collider2d = GetComponent<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(new Vector2(AddForceX, AddForceY));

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
        if (collision.gameObject.tag == "bomb")
        {
         

               transform.position=collision.transform.position;
            Destroy(collision.gameObject);
            Debug.Log("爆炸");
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
      
        if (collider.gameObject.tag == "Hoop")
        {
            // An object tagged "bomb" that carries this script ends the attempt when it enters the
            // hoop, instead of scoring.
            if(gameObject.tag=="bomb")
            {
                  s.color = new Color(s.color.r, s.color.g, s.color.b,1);
                Debug.Log("进炸弹了");
                ballcount=0; 
                Debug.Log("gameover");     
                rb.simulated = false;
                level.AgainLevelUI();  
                return;            
            }
            Debug.Log("进球了");
            // Addcount returns the level-wide total, so with two balls and a maxballcount of 2 the
            // second score starts the win. Alpha 0.2 with physics off marks a ball that has
            // scored.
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
        if(collider.gameObject.tag=="downwall"){
              // Bomb objects that fall out are ignored; only balls fail the level here.
              if(gameObject.tag=="bomb"){
                return;
              }
            s.color = new Color(s.color.r, s.color.g, s.color.b,1);
            ballcount=0; 
            Debug.Log("gameover");     
            rb.simulated = false;
            level.AgainLevelUI();
        }
    }
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.gameObject.tag == "Wind")
        {
            // Added on each physics step while the ball overlaps the wind zone, so a longer stay
            // gives a larger push.
            rb.AddForce(new Vector2(40, 0));
        }
    }

    public void NextLevelUI()
    {
        ballcount = 0;
        level.NextLevelUI();
    }
    /// <summary>
    /// Resets the ball for a retry: full alpha, physics on, velocity zeroed, back at the Awake
    /// position, then the launch force again. On level 0 the ball is instead frozen and the brush
    /// starts its demo stroke.
    /// </summary>
    public void Again(int index)
    {
        if (s == null)
        {
            s = GetComponent<SpriteRenderer>();
        }
        s.color = new Color(s.color.r, s.color.g, s.color.b, 1f);
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
        if (rb.simulated !=true)
        {
           
            rb.simulated = true; 
        }
        rb.velocity = new Vector2(0, 0);
        transform.position = coordinate;
        if(index==0){
            rb.simulated = false; 
            line.TeachLevel1();
        }
        rb.AddForce(new Vector2(AddForceX,AddForceY));

    }
}

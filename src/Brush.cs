/*
 * Turns mouse drags into physical lines. Each press clones the target prefab under this object,
 * each held frame appends the cursor's world point to its LineRenderer, and AddCollider lays a
 * thin rotated BoxCollider2D over each new segment. A level allows three strokes. Once they are
 * spent, a countdown in time opens Level's retry panel unless Number has cancelled it after a win.
 * On level 0, TeachLevel animates a demo stroke while bb blocks real drawing.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Brush : MonoBehaviour
{
    int i;
    int j;
    int k;
    int l;
    GameObject clone;
    public GameObject target;
    LineRenderer line;
    float dis;
    int number = 3;
    public ParticleSystem TX;
    bool b = true;
    public Rigidbody2D basketballrb;
    bool bb;
    float point = 4.24f;
    float point1 = 1.88f;
    float time = 1;
    bool pause;

    public Level level;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (level.index==0){
            TeachLevel();
        }
        // pause only stops new strokes from starting; a stroke already being held keeps drawing.
        if (number > 0 && pause != true)
        {
            if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            {
                TX.Play();
                if (line != null)
                {
                    line.positionCount = 0;
                }
                SetTeachLevel(false);
                // Starts the failure countdown at 10, so after the third stroke the retry panel
                // opens when time reaches 2, about 8 seconds later.
                time = 10;
                number--;
                if (basketballrb != null)
                {
                    basketballrb.simulated = true;
                }
                clone = Instantiate(target, target.transform.position, Quaternion.identity);
                line = clone.GetComponent<LineRenderer>();
                clone.transform.parent = gameObject.transform;
                line.startWidth = 0.2f;
                line.endWidth = 0.15f;
                i = 0;
                j = 0;

                k = 1;
                dis = 0;
                b = true;
            }
        }
        if (line != null && bb != true)
        {
            // dis sums the collider lengths, so one stroke stops growing once its segments cover
            // 6.5 world units. The z of 15 is the distance from the camera at which the point is
            // placed.
            if (Input.GetMouseButton(0) && dis < 6.5)
            {

                i++;
                line.positionCount = i;
                line.SetPosition(i - 1, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 15)));
                AddCollider();

                TX.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

            }
            if (Input.GetMouseButtonUp(0))
            {

                // On release, j is moved to the second-to-last point for one final segment check.
                j = line.positionCount - 2;
                AddCollider();
                line = null;
                TX.Stop();

            }
        }
        if (number == 0)
        {
            if (time > 2f) time -= Time.deltaTime;

            // This stays true every frame while time is at or below 2, so the retry panel is
            // activated again on each frame until DestoryMeChild restores the stroke count.
            if (time <= 2) level.AgainLevelUI();
        }
    }

    public void AddCollider()
    {

        // j is the start of the pending segment and k its candidate end. Points closer than 0.2 to
        // j are skipped by advancing k, so each collider spans at least 0.2 units.
        if (line.positionCount > 2)
        {
            Vector2 p1 = clone.GetComponent<LineRenderer>().GetPosition(j);
            Vector2 p2 = clone.GetComponent<LineRenderer>().GetPosition(k);
            float d = Vector2.Distance(p1, p2);
            if (d < 0.2f)
            {
                k++;
                b = false;
            }
            else
            {
                b = true;
            }
            if (b)
            {
                BoxCollider2D the = new GameObject("Collider").AddComponent<BoxCollider2D>();
                the.gameObject.AddComponent<Line>();
                the.transform.parent = clone.transform;
                dis = dis + d;
                if (d == 0)
                {
                    d = 0.05f;
                    b = false;
                }
                the.size = new Vector2(d, 0.15f);

                Vector2 center = (p1 + p2) / 2;
                the.transform.position = center;
                // e is the slope's size, negated for segments with negative slope, then converted
                // from radians to degrees. For example, p1 (0, 0) and p2 (1, 1) give 45 degrees,
                // while p1 (1, 0) and p2 (0, 1) give -45.
                float e = Mathf.Abs(p1.y - p2.y) / Mathf.Abs(p1.x - p2.x);
                if (p1.y < p2.y && p1.x > p2.x || p2.y < p1.y && p2.x > p1.x)
                {
                    //1,3限
                    e = (-1) * e;
                }
                e = 57.29578f * Mathf.Atan(e);
                // Coincident points give 0/0 and a NaN angle, which is skipped. Equal x with
                // different y gives infinity, which becomes a 90 degree turn.
                if (e.ToString() != "NaN")
                {
                    the.transform.Rotate(0, 0, e);
                }
                j = k;
                k++;
            }
        }

    }
    public void Number()
    {

        // -1 stops the number==0 countdown from running after a win and leaves no stroke to start.
        number = -1;
        time = 1.5f;
    }

    public void PauseGame(bool b)
    {
        pause = b;
    }
    public void SetTeachLevel(bool p)
    {
        bb = p;
    }
    public void TeachLevel()
    {
        if (bb)
            time -= Time.deltaTime;
        // Plots one demo point every 0.15 seconds after a 1 second wait, stepping from (4.24,
        // 1.88) by (-0.45, -0.15). l resets at 19, so the last point is (-3.86, -0.82) before the
        // line shrinks back to one point.
        if (time < 0.1f && l < 20)
        {
            if(line ==null){
                TeachLevel1();
            }
            line.positionCount = l + 1;
            line.SetPosition(l, new Vector3(point, point1, 2));
            point -= 0.45f;
            point1 -= 0.15f;
            l++;
            time = 0.15f;

        }

        if (l == 19)
        {
            time = 1;
            l = 0;
            point = 4.24f;
            point1 = 1.88f;

        }

    }
    public void TeachLevel1()
    {
        clone = Instantiate(target, target.transform.position, Quaternion.identity);
        line = clone.GetComponent<LineRenderer>();
        clone.transform.parent = gameObject.transform;
        line.startWidth = 0.2f;
        line.endWidth = 0.15f;
        l = 0;
        bb = true;
        time = 1f;
        point = 4.24f;
        point1 = 1.88f;
    
    }
    public void DestoryMeChild()
    {
        // Destroy takes effect after the frame, so GetChild(i) still indexes the full child list
        // during the loop.
        number = 3;
        int a = transform.childCount;
        for (int i = 0; i < a; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

    }
}

/*
 * Turns mouse drags into physical strokes for the Li_ scenes. A press clones the target prefab
 * under this object, held frames append cursor points, and AddCollider covers each new segment
 * with a BoxCollider2D that carries Li_Line. Three strokes are allowed per attempt. After the last
 * one, the shared time field counts down and asks Li_Level for the retry panel once, unless Number
 * cancelled it after a win. On level 0, TeachLevel plays a demo stroke while bb blocks drawing.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Li_Brush : MonoBehaviour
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

    public Li_Level level;
    bool _isFail;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (level.index == 0)
        {
            TeachLevel();
        }
        

                // A press starts a stroke only when it is off the UI, strokes remain and the game
                // is not paused. pause does not stop a stroke already being drawn.
                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()
                && number > 0 && !pause)
                {
                    TX.Play();
                    if (line != null)
                    {
                        line.positionCount = 0;
                    }
                    SetTeachLevel(false);
                    // 10 seconds minus the 2-second threshold leaves about 8 seconds after the
                    // third stroke before failure.
                    time = 10;
                    number--;
                    if (basketballrb != null)
                    {
                        basketballrb.simulated = true;
                    }
                    // 绘制框框粗细
                    clone = Instantiate(target, target.transform.position, Quaternion.identity);
                    line = clone.GetComponent<LineRenderer>();
                    clone.transform.parent = gameObject.transform;
                    // Only the start width is set here, so the end width keeps the prefab's value.
                    line.startWidth = 0.3f;
                    i = 0;
                    j = 0;

                    k = 1;
                    dis = 0;
                    b = true;
                }
            if (line != null && bb != true)
            {
                // Points are placed 15 units from the camera, and the stroke stops growing once
                // its colliders total 6.5 units.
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

                    // On release, j is re-anchored at the second-to-last point for one last
                    // segment check.
                    j = line.positionCount - 2;
                    AddCollider();
                    line = null;
                    TX.Stop();

                }
            }
            if (number == 0)
            {
                if (time > 2f)
                {
                    time -= Time.deltaTime;

                    // Cleared while the countdown is still above 2, so each new countdown can
                    // raise the panel again.
                    if (_isFail)
                        _isFail = false;
                }

                // Setting _isFail makes the retry panel get requested once rather than on every
                // frame.
                if (time <= 2 && !_isFail)
                {
                    level.AgainLevelUI();
                    _isFail = true;
                }
            }
        

    }

    public void AddCollider()
    {

        if (line.positionCount > 2)
        {
            Vector2 p1 = clone.GetComponent<LineRenderer>().GetPosition(j);
            Vector2 p2 = clone.GetComponent<LineRenderer>().GetPosition(k);
            float d = Vector2.Distance(p1, p2);
            // Points within 0.2 of the anchor j are skipped by advancing k. A farther point closes
            // the segment and becomes the next anchor.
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
                the.gameObject.AddComponent<Li_Line>();
                the.transform.parent = clone.transform;
                dis = dis + d;
                if (d == 0)
                {
                    d = 0.05f;
                    b = false;
                }
                the.size = new Vector2(d, 0.2f);

                Vector2 center = (p1 + p2) / 2;
                the.transform.position = center;
                // The slope's size is negated for segments with negative slope, then converted to
                // degrees. For example, p1 (0, 0) and p2 (2, 1) give atan(0.5), about 26.6
                // degrees. Coincident points make 0/0 and a NaN angle, so no rotation is applied.
                float e = Mathf.Abs(p1.y - p2.y) / Mathf.Abs(p1.x - p2.x);
                if (p1.y < p2.y && p1.x > p2.x || p2.y < p1.y && p2.x > p1.x)
                {
                    //1,3限
                    e = (-1) * e;
                }
                e = 57.29578f * Mathf.Atan(e);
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

        // -1 leaves no strokes and keeps the number==0 countdown from running after a win.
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
        // Adds a demo point every 0.15 seconds after the first 1 second wait. l resets at 19, so
        // 19 points from (4.24, 1.88) to (-3.86, -0.82) are drawn before the line starts over.
        if (time < 0.1f && l < 20)
        {
            if (line == null)
            {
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
        // Restores three strokes. Children are destroyed at the end of the frame, so indexing by i
        // stays valid inside the loop.
        number = 3;
        int a = transform.childCount;
        for (int i = 0; i < a; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

    }
}

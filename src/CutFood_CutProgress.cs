/*
 * Shows a row of progress icons that start gray and light one at a time on each LIGHT_ICON
 * notification. After each step it posts a per-phase event, and once every icon is lit it posts a
 * completion event.
 */
using UnityEngine;

public class CutFood_CutProgress : MonoBehaviour {

    public string postEachPhaseEvent;                //完成每个阶段内容的事件
    public string postNotifyEventType;               //抛出的通知事件
    public SpriteRenderer[] sr;


    private void Awake() {
        MyNotificationCenter.GetInstance().RegisterObserver("LIGHT_ICON",LightIcon);
    }

    void Start () {
        for (int i = 0; i < sr.Length; i++) {
            sr[i].color = Color.gray;
        }
    }

    private void OnDestroy() {
        MyNotificationCenter.GetInstance().RemoveObserver("LIGHT_ICON", LightIcon);
    }

    void LightIcon(NotifyEvent evt) {
        int dis = 0;

        for (int i = 0; i < sr.Length; i++) {
            // Only the first icon that is still gray is lit per call.
            if(sr[i].color == Color.gray) {
                sr[i].color = Color.white;
                break;
            }
        }

        for (int i = 0; i < sr.Length; i++) {
            if (sr[i].color != Color.gray) {
                dis++;
            }
        }

        Singleton<AudioManager>.Instance.PlayEffect("闪亮1", false);

        // With 3 icons, the first two calls post postEachPhaseEvent and the third posts
        // postNotifyEventType. Later calls find no gray icon and post completion again, and an
        // empty array completes on the first call.
        if (dis >= sr.Length) {
            Debug.Log("完成");
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEventType, this.gameObject));
        }
        else {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postEachPhaseEvent, this.gameObject));
        }
    }
}

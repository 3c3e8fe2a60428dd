/*
 * Plays DragonBones animations in response to notifications and posts a follow-up notification
 * once each one should have finished. Awake subscribes Play to every entry's listen event and
 * OnDestroy unsubscribes them. Play runs the first matching entry's animation and sound, then
 * schedules the follow-up.
 */
using DragonBones;
using System;
using UnityEngine;

/// <summary>
/// One listen-to-post rule, serializable so its fields can be set per entry in the inspector.
/// </summary>
[Serializable]
public class BonePlayData {
    public UnityArmatureComponent bone;                    //骨骼动画
    public string listenNotifyEvent;                       //监听的通知事件
    public string postNotifyEvent;                         //发送的通知事件
    public string animationName;                           //动画内容
    public string audioName;                               //音效名字
    public bool destroyOnPost;                             //发送事件后是否销毁
    public int playTimes = 1;                              //播放次数(0为循环播放)
}


public class Bone_ListenAndPost : MonoBehaviour {

    public BonePlayData[] playData;

    void Awake () {
        foreach (BonePlayData bpd in playData) {
            MyNotificationCenter.GetInstance().RegisterObserver(bpd.listenNotifyEvent, Play);
        }
    }
    private void OnDestroy() {
        foreach (BonePlayData bpd in playData) {
            MyNotificationCenter.GetInstance().RemoveObserver(bpd.listenNotifyEvent, Play);
        }
    }
    void Start () {
        
    }
    
    void Update () {
		
	}

    void Play(NotifyEvent evt) {
        foreach (BonePlayData bpd in playData) {
            if (evt.Type == bpd.listenNotifyEvent) {
                // The follow-up waits totalTime times playTimes, or one clip length when playTimes
                // is 0 (looping). For example, totalTime 2s with playTimes 3 waits 6s, and with
                // playTimes 0 waits 2s.
                var curAnimation = bpd.bone.animation.Play(bpd.animationName, bpd.playTimes);

                //播放音效
                Singleton<AudioManager>.Instance.PlayEffect(bpd.audioName, false);

                //骨骼动画结束后发送通知事件
                Singleton<WaitToDoSomething>.Instance.DoThis(curAnimation.totalTime * (bpd.playTimes > 0 ? bpd.playTimes : 1),
                    () => {
                    if (bpd.destroyOnPost) {
                        //先销毁该物体及其监听
                        GameObject.DestroyObject(this.gameObject);
                        // Unity defers Destroy until the end of the frame, so this.gameObject can
                        // still be sent as the sender of the notification below.
                        OnDestroy();
                    }

                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(bpd.postNotifyEvent, this.gameObject));
                });
                
                // Only the first entry whose listen event matches is played, even if others share
                // it.
                break;
            }
        }
    }
}

/*
 * Runs one closing presentation. Start fades and shakes the title, and when that tween finishes
 * the left animation begins; the left armature's first completion starts the right side and sets
 * both looping. Update watches VoiceManager's finish flag and goes back to the entry scene when
 * the voice sequence started by GameEnd ends. The skip button makes the same scene change at once
 * and also stops pending voices.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;
public class Game_Animations : MonoBehaviour
{

    public UnityEngine.Animation animationLeft;
    public UnityEngine.Animation animationRight;
    public Image[] imgs;
    public string audioNameRight;
    public string audioNameLeft;

    [SerializeField] private Button _btnSkip;
    [SerializeField] private Text _txtTitle;

    private UnityArmatureComponent _leftBone;
    private UnityArmatureComponent _rightBone;

    // Use this for initialization
    void Start ()
    {
        _btnSkip.onClick.AddListener(OnBtnSkipClick);
        _leftBone = animationLeft.gameObject.GetComponent<UnityArmatureComponent>();
        _rightBone = animationRight.gameObject.GetComponent<UnityArmatureComponent>();
        _txtTitle.gameObject.SetActive(true);
        _txtTitle.DOFade(1,0.5f);
        // The title tween's completion is what starts the left animation; nothing else does.
        _txtTitle.transform.DOShakeScale(0.8f, 1, 10, 90).OnComplete(OnDoTextComplete);
        _leftBone.AddDBEventListener(EventObject.COMPLETE, OnLeftBoneAnimComplete);
        _rightBone.AddDBEventListener(EventObject.COMPLETE, OnRightBoneAnimComplete);
    }
    //上下文字动画播放完毕后播放动画
    private void OnDoTextComplete()
    {
        animationLeft.gameObject.SetActive(true);
        animationLeft.Play();
        // Plays once (1). The clip names are checked in order, Step first and then Step1; if
        // neither exists, only the legacy Animation runs.
        if(_leftBone.animation.animationNames.Contains("Step"))
        {
            _leftBone.animation.Play("Step",1);
        }else if(_leftBone.animation.animationNames.Contains("Step1"))
        {
            _leftBone.animation.Play("Step1",1);
        }
    }
    private void Update()
    {
        //当播放的声音播放完毕后，加载页面
        if(VoiceManager.Instance.IsFinishEffect)
        {
            SceneManager.LoadScene("游戏入口");
            // Cleared at once so the flag, held by the persistent VoiceManager, does not trigger
            // the load again.
            VoiceManager.Instance.IsFinishEffect = false;
        }
    }
    //动画播放完毕后的操作
    private void OnLeftBoneAnimComplete(string type, EventObject eventObject)
    {
        animationRight.gameObject.SetActive(true);
        animationRight.Play();
        // After its single pass the left armature loops the clip it played endlessly (-1).
        _leftBone.animation.Play(_leftBone.animation.lastAnimationName, -1);
        // The right armature loops (-1) whichever of Step or newAnimation it has, checked in that
        // order.
        if(_rightBone.animation.animationNames.Contains("Step"))
        {
            _rightBone.animation.Play("Step",-1);
        }else if(_rightBone.animation.animationNames.Contains("newAnimation"))
        {
            _rightBone.animation.Play("newAnimation",-1);
        }
    }

    private void OnRightBoneAnimComplete(string type, EventObject eventObject)
    {

    }

    //跳过按钮事件
    private void OnBtnSkipClick()
    {
        SceneManager.LoadScene("游戏入口");
        VoiceManager.Instance.StopDelayCallVoices();
    }

    //改变颜色
	public void SetColor(Color color)
	{
		foreach(var img in imgs)
		{
			img.color = color;
		}
	}

	public void SetBtnColor(Color color)
	{
		_btnSkip.gameObject.GetComponent<Image>().color = color;
	}
}

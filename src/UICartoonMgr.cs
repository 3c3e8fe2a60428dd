/*
 * Plays the opening cartoon once. Start tints the skip button with a random color, plays the child
 * armature's Step clip a single time and starts the greeting voice sequence. Either the clip's
 * completion or the skip button hides this canvas, shows the two main canvases and starts role
 * creation; skipping also stops the pending voices.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

public class UICartoonMgr : MonoBehaviour {

   [SerializeField] private GameObject _tgCanvas;
   [SerializeField] private GameObject _xyCanvas;
   [SerializeField] private Button _btnSkip;
   [SerializeField] private Title_RoleCreator _roleCreator;
   [SerializeField] private Color[] _colors;

   private UnityArmatureComponent _bone;
    // Use this for initialization
    void Start () {
        // Random.Range with ints excludes the upper bound, so the index stays inside _colors.
        int index = Random.Range(0, _colors.Length);
        _btnSkip.gameObject.GetComponent<Image>().color = _colors[index];
        _btnSkip.onClick.AddListener(OnBtnSkipClick);

        _bone = GetComponentInChildren<UnityArmatureComponent>();
        _bone.animation.Play("Step",1);

        _bone.AddDBEventListener(EventObject.COMPLETE,OnAnimComplete);

        VoiceManager.Instance.PlayVoices("入口_大家好","入口1","入口2","入口3");
    }

    private void OnBtnSkipClick()
    {
        VoiceManager.Instance.StopDelayCallVoices();
        _btnSkip.gameObject.SetActive(false);
        gameObject.SetActive(false);
        _tgCanvas.SetActive(true);
        _xyCanvas.SetActive(true);
        _roleCreator.StartCreateRole();
    }
    
    private void OnAnimComplete(string type,EventObject eventObject)
    {
        _btnSkip.gameObject.SetActive(false);
        gameObject.SetActive(false);
        _tgCanvas.SetActive(true);
        _xyCanvas.SetActive(true);
        _roleCreator.StartCreateRole();
    }
}

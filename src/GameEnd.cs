/*
 * Spawns the closing animation for a finished dish. The dish name picks a prefab index and a voice
 * sequence, and the instance is parented under this transform. Random colors from the inspector
 * arrays then tint its images and skip button through Game_Animations.
 */
using UnityEngine;

public class GameEnd : MonoBehaviour
{
    public Color[] colors;
	public Color[] BtnColors;
	//分别是汉堡，肉丸，意面，苹果派
    public GameObject[] prefAnimations;
	private GameObject _obj;

	void Awake()
	{
		
	}

	void OnDestroy()
	{
		
	}

	public void PlayDishAnim(string dishName)
	{
		switch(dishName)
		{
			case"汉堡":
				_obj = Instantiate(prefAnimations[0]);
                VoiceManager.Instance.PlayVoices("汉堡的营养价值","汉堡_1","汉堡_2");
				break;
			case"肉丸":
				_obj = Instantiate(prefAnimations[1]);
                VoiceManager.Instance.PlayVoices("肉丸文化","肉丸_1","肉丸_2");
				break;
			case"意粉":
				_obj = Instantiate(prefAnimations[2]);
                VoiceManager.Instance.PlayVoices("热量是什么","热量_1","热量_2");
				break;
			case"苹果派":
				_obj = Instantiate(prefAnimations[3]);
                VoiceManager.Instance.PlayVoices("关于维生素","维生素_1","维生素_2");
				break;
			default:
				// An unknown name returns before anything is spawned, so _obj keeps its previous
				// value.
				return;
		}

		_obj.transform.SetParent(transform,false);
		//根据颜色随机
		int iColor = Random.Range(0,colors.Length);
		int iBtnColor = Random.Range(0,BtnColors.Length);
		if(colors.Length != 0)
			_obj.GetComponent<Game_Animations>().SetColor(colors[iColor]);
		if(BtnColors.Length != 0)
			_obj.GetComponent<Game_Animations>().SetBtnColor(BtnColors[iBtnColor]);
	}
}

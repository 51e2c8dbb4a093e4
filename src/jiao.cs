/*
 * Each frame, shows sprite state[1] and sets ti while Space or a touch press is held; otherwise it
 * shows state[0] and clears ti, so state needs at least two sprites. A touch press lapses on its
 * own 0.1 s later through a DOTween sequence. The score helpers write score into text fields.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class jiao : MonoBehaviour {
	public List<Sprite> state;    
	public bool ti;
	public float score;
	public Text EndScore;
	public Text highscore;
	public float CDTIME=0.3f;
	public float cd=0.3f;
	public GameObject showscore;
	public AudioCenter AC;
	public bool Touchpress;

	public void ShowScore()
	{
		Instantiate(showscore);
	}
	public void SetScore()
	{
		highscore.text="分数:"+score.ToString();
	}

    void Update ()
    {
		if (Input.GetKey(KeyCode.Space)||Touchpress)
		{
			GetComponent<SpriteRenderer>().sprite = state[1];
			ti = true;
		}
		else
		{
			ti = false;
			GetComponent<SpriteRenderer>().sprite = state[0];
		}
        
    }

	public void PressDown()
	{
		Touchpress = true;
		Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval(0.1f);
		sequence.AppendCallback(()=>Touchpress = false);
	}

	public void PressUp()
	{
		Touchpress = false;
	}
}

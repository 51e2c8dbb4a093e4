/*
 * Drives three child panels from Update. Holding Escape opens child 0 and freezes time. Clearing
 * Gameover opens child 1 on the next frame. Clearing GamePass opens child 2 after a one-second
 * interval. Each panel shows DataBase.GC.GameTime in its text. Restart, Continue and Escape set
 * Time.timeScale back to 1 before closing a panel or loading a scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class BaseUi : MonoBehaviour
{
    public bool Gameover;
    public bool GamePass;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            this.transform.GetChild(0).gameObject.SetActive(true);
            this.transform.GetChild(0).transform.GetChild(3).GetChild(0).GetComponent<Text>().text = DataBase.GC.GameTime.ToString();
            Time.timeScale = 0;
        }
        if (!Gameover)
        {
            Sequence s = DOTween.Sequence();
            s.AppendCallback(() =>
            {
                Time.timeScale = 0;
                this.transform.GetChild(1).gameObject.SetActive(true);
                this.transform.GetChild(1).transform.GetChild(2).GetChild(0).GetComponent<Text>().text = DataBase.GC.GameTime.ToString();
            });
            // Set back to true right after queuing, so each clear of the flag schedules the panel
            // once.
            Gameover = true;
        }
        if (!GamePass)
        {
            Sequence s = DOTween.Sequence();
            s.AppendInterval(1.0f);//1s跳出
            s.AppendCallback(() =>
            {
                Time.timeScale = 0;
                this.transform.GetChild(2).gameObject.SetActive(true);
                this.transform.GetChild(2).transform.GetChild(2).GetChild(0).GetComponent<Text>().text = DataBase.GC.GameTime.ToString();
            });
            GamePass = true;
        }
    }
    public void Restart()
    {
        Time.timeScale = 1;
        // Time.timeScale persists across scene loads, which is why it is reset to 1 first.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void Continue()
    {
        this.transform.GetChild(0).gameObject.SetActive(false);
        Time.timeScale = 1;
    }
    public void Escape()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Select");
    }
}

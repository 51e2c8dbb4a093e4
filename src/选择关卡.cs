/*
 * Sets the frame rate to 60 at start. Each public method loads one scene by name: "begin", "第二关",
 * "twopass" or "第四关".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class 选择关卡 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
    }
    public void 第一关()
    {
        SceneManager.LoadScene("begin");
    }
    public void 第二关()
    {
        SceneManager.LoadScene("第二关");
    }
    public void 第三关()
    {
        SceneManager.LoadScene("twopass");
    }
    public void 第四关()
    {
        SceneManager.LoadScene("第四关");
    }
}

/*
 * Waits three seconds after the scene starts, then loads the scene "第三关".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 进入正式关 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(进入());
    }

    private IEnumerator 进入()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("第三关");
    }

}

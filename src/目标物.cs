/*
 * 破坏 spawns the broken version offset by -3.11 on z, destroys this object, and may activate 屏粪.
 */
using UnityEngine;

public class 目标物 : MonoBehaviour
{
    public bool isdestroy;

    public GameObject 破坏的样子;
    public GameObject 屏粪;

    public void 破坏()
    {
       GameObject dest = Instantiate(破坏的样子);
        dest.transform.position = transform.position + new Vector3(0,0,-3.11f);
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this name check still runs.
        if (gameObject.name.Contains("牛粪"))
        {
            屏粪.SetActive(true);
        }
    }
    
}

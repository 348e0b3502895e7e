/*
 * Calls FrontendManager's Load on Start, then destroys its own game object.
 */
using UnityEngine;

public class FrontendStarter : MonoBehaviour
{
    void Start()
    {
        SingletonGameObject<FrontendManager>.Instance().Load();
        Destroy(gameObject);
    }
}

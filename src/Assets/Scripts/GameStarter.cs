/*
 * Fetches the GameManager singleton instance at start, then destroys its own GameObject.
 */
using UnityEngine;

public class GameStarter : MonoBehaviour
{
    void Start()
    {
        GameManager inst = SingletonGameObject<GameManager>.Instance();
        Destroy(gameObject);
    }    
}

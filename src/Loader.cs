/*
 * Creates the GameManager prefab on wake unless an instance already exists.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManager;


    void Awake()
    {
        if(GameManager.instance == null)
        {
            Instantiate(gameManager);
        }
    }

    void Update()
    {
        
    }

   
}

/*
 * Removes the game object this component is attached to from the scene after a given delay in
 * seconds.
 */
using UnityEngine;

public class Anima_Active : MonoBehaviour
{
    Sound Sound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Destroy(float time)
    {
        // The two-argument call binds to Unity's Object.Destroy rather than this method, so it
        // does not recurse.
        Destroy(gameObject, time);
    }

    void SupSound(float time)
    {
    }
}

/*
 * Destroys its GameObject once destroyTime seconds of scaled time have elapsed.
 */
using UnityEngine;

public class SimpleSuicide : MonoBehaviour
{
    public float destroyTime;
    public void Update(){
        destroyTime -= Time.deltaTime;
        if(destroyTime <= 0)
            Destroy (gameObject);
    }
}

using UnityEngine;

public class GemCollider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any trigger or physical contact destroys the gem, whichever the collider setup produces.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Triggered Gem!");
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Collided with Gem!");
        Destroy(gameObject);
    }
}

using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    private float rotationSpeed = 100.0f;
    
    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime so rotationSpeed is degrees per second: 100 gives one turn in 3.6 s.
        transform.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
    }
}

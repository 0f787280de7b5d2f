using UnityEngine;

public class DecayController : MonoBehaviour
{
    public float decayTime = 8.0f;
    private float timeToDecay;

    // Start is called before the first frame update
    void Start()
    {
        // Decay time is fixed once as an absolute moment, e.g. a start at 3 s with decayTime 8 is
        // destroyed at 11 s.
        timeToDecay = Time.time + decayTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (CanDecay())
        {
            Decay();
        }
    }

    bool CanDecay()
    {
        return Time.time >= timeToDecay;
    }

    void Decay()
    {
        Destroy(gameObject);
    }
}

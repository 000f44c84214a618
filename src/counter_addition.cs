using UnityEngine;

public class counter_addition : MonoBehaviour
{
    public int count;
    public static counter_addition instance;
    // Start is called before the first frame update
    void Start()
    {
        if (instance == null) {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void counter () {
        // Water_Collision compares count against exact per-level targets, then resets it to zero.
        count = count + 1;
    }
}

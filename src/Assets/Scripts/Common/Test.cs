using UnityEngine;

public class Test : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<Animation>().Play("Run");
        // Play defaults to StopSameLayer, so Skill stops the Run clip.
        GetComponent<Animation>().Play("Skill");
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Animation>().Play("Run");
    }
}

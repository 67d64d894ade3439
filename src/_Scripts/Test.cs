using UnityEngine;

public class Test : MonoBehaviour
{
    private int timeSec;

    // Use this for initialization
    void Start ()
    {
        InvokeRepeating("Repeat", 0.5f, 1f);
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void Repeat()
    {
        ++timeSec;

        Debug.Log(timeSec);
    }
}

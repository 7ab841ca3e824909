using UnityEngine;


public class Menu : MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
       
    }

    // Update is called once per frame
    void Update () {
        // Any key press loads the "world1" scene.
        if (Input.anyKeyDown)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("world1");
        }
    }
}

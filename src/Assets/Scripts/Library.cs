/*
 * Shared game settings, reachable through the static Data that Awake sets, so other scripts can
 * read it from their Start. On Start, it copies movement tuning and keys onto every Player's
 * MovmentControl and starts looping background music.
 */
using UnityEngine;

public class Library : MonoBehaviour
{
    /// <summary>
    /// The enum values index colorBoxSprites and colorLayers, so both arrays need six entries in
    /// this order.
    /// </summary>
    public enum BlockColor
    {
        Red, Green, Blue, RedGreen, RedBlue, GreenBlue
    };
    public static Library Data;

    public float moveSpeedSet;
    public float jumpHeightSet;
    public float moveAccSet;

    public KeyCode moveLeftKeySet;
    public KeyCode moveRightKeySet;
    public KeyCode jumpKeySet;
    public KeyCode actButtonKey;
    public string noColors;
    public Sprite[] colorBoxSprites;
    public string[] colorLayers;

    public AudioClip sound;

    void Awake()
    {
        Data = this;
    }

    // Use this for initialization
    void Start()
    {
        // set all players movment attributes
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            // MovmentControl.FixedUpdate rebuilds its KeyboardController from these key fields
            // every tick, so the keys take effect even if they are written after that script's
            // Start.
            player.GetComponent<MovmentControl>().moveSpeed = this.moveSpeedSet;
            player.GetComponent<MovmentControl>().jumpHeight = this.jumpHeightSet;
            player.GetComponent<MovmentControl>().moveAcc = this.moveAccSet;
            player.GetComponent<MovmentControl>().moveLeftKey = this.moveLeftKeySet;
            player.GetComponent<MovmentControl>().moveRightKey = this.moveRightKeySet;
            player.GetComponent<MovmentControl>().jumpKey = this.jumpKeySet;
        }

        // start playing music on repeat
        AudioSource audio = this.gameObject.AddComponent<AudioSource>();
        // The AudioSource is added at runtime and loops the single clip in sound for as long as
        // this object exists.
        audio.loop = true;
        audio.clip = this.sound;
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/*
 * Ends the level once all three coloured players have reached this point. Each frame until then,
 * every player must either contain this point in its collider bounds or be hit by a ray cast from
 * here toward it, within Radius, on that player's colour layer. When all three pass, isEnded
 * latches and myLevel.OnLevelEnd is called once.
 */
using UnityEngine;

public class EndPoint : MonoBehaviour
{

    public float Radius;
    private bool isEnded;
    public LevelControl myLevel;

    private GameObject PlayerR;
    private GameObject PlayerG;
    private GameObject PlayerB;
    private Collider2D PlayerGCol;
    private Collider2D PlayerRCol;
    private Collider2D PlayerBCol;

    // Use this for initialization
    void Start()
    {
        this.FindPlayers();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isEnded)
        {
            // RaycastAll with a one-layer mask reports only hits on that layer and does not stop
            // at the first hit, so objects on other layers in between don't block it. Any object
            // on the RedPlayer layer counts, not only PlayerR.
            if (PlayerRCol.bounds.Contains(transform.position) 
                || Physics2D.RaycastAll(transform.position, 
                    PlayerR.transform.position - transform.position, 
                    Radius, LayerMask.GetMask(new string[] { "RedPlayer" })).Length > 0)
            {
                // The checks are nested, so green is tested only when red passes, and blue only
                // when both pass.
                if (PlayerGCol.bounds.Contains(transform.position)
                    || Physics2D.RaycastAll(transform.position,
                        PlayerG.transform.position - transform.position,
                        Radius, LayerMask.GetMask(new string[] { "GreenPlayer" })).Length > 0)
                {
                    if (PlayerBCol.bounds.Contains(transform.position)
                        || Physics2D.RaycastAll(transform.position,
                            PlayerB.transform.position - transform.position,
                            Radius, LayerMask.GetMask(new string[] { "BluePlayer" })).Length > 0)
                    {
                        isEnded = true;
                        myLevel.OnLevelEnd();
                    }
                }
            }
        }
    }

    public void FindPlayers()
    {
        // Sorts Player-tagged objects by avaterColor. A colour with no player leaves its fields
        // null, and a repeated colour keeps the last player found.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            MovmentControl.PlayersLights color = player.GetComponent<MovmentControl>().avaterColor;
            switch(color)
            {
                case MovmentControl.PlayersLights.Blue:
                    PlayerB = player;
                    PlayerBCol = PlayerB.GetComponent<Collider2D>();
                    break;
                case MovmentControl.PlayersLights.Green:
                    PlayerG = player;
                    PlayerGCol = PlayerG.GetComponent<Collider2D>();
                    break;
                case MovmentControl.PlayersLights.Red:
                    PlayerR = player;
                    PlayerRCol = PlayerR.GetComponent<Collider2D>();
                    break;
            }
        }
    }
}

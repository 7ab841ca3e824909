/*
 * Starts a level once all three coloured players have gathered at this point, using the same test
 * as EndPoint. Each player must either contain this point in its collider bounds or be reached by
 * a ray from here within Radius on its colour layer. When all three pass, isStarted latches and
 * StartLevel runs once: it tells MainControl.TheGame the level has begun and fades every other
 * level to 0.3 alpha while this one stays at 1.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour
{
    public LevelControl myLevel;

    private GameObject PlayerR;
    private GameObject PlayerG;
    private GameObject PlayerB;
    private Collider2D PlayerGCol;
    private Collider2D PlayerRCol;
    private Collider2D PlayerBCol;
    private bool isStarted;
    public float Radius;

    // Use this for initialization
    void Start()
    {
        this.FindPlayers();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isStarted)
        {
            // The tests are nested in the order red, green, blue. A ray hits anything on that
            // player's layer, and objects on other layers between here and the player don't block
            // it.
            if (PlayerRCol.bounds.Contains(transform.position)
                || Physics2D.RaycastAll(transform.position,
                    PlayerR.transform.position - transform.position, Radius, 
                    LayerMask.GetMask(new string[] { "RedPlayer" })).Length > 0)
            {
                if (PlayerGCol.bounds.Contains(transform.position)
                    || Physics2D.RaycastAll(transform.position,
                        PlayerG.transform.position - transform.position, Radius, 
                        LayerMask.GetMask(new string[] { "GreenPlayer" })).Length > 0)
                {
                    if (PlayerBCol.bounds.Contains(transform.position)
                        || Physics2D.RaycastAll(transform.position,
                            PlayerB.transform.position - transform.position,
                            Radius, LayerMask.GetMask(new string[] { "BluePlayer" })).Length > 0)
                    {
                        isStarted = true;
                        this.StartLevel();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the "_Color" alpha on every Renderer under level, so each material's shader needs that
    /// property. LevelControl has a private copy of the same helper.
    /// </summary>
    public static void SetAlphaToLevel(GameObject level, float alpha)
    {
        Renderer[] renderers = level.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            Color c = r.material.GetColor("_Color");
            c.a = alpha;
            r.material.SetColor("_Color", c);
        }
    }

    public void StartLevel()
    {
        print("234");
        MainControl.TheGame.OnlevelStart();
        // The level is taken to be the direct parent of this object, so the StartPoint must sit
        // directly under its level's root object.
        GameObject levelStart = transform.parent.gameObject;
        GameObject[] levels = GameObject.FindGameObjectsWithTag("Level");
        foreach (GameObject level in levels)
        {
            // Each Level-tagged object is compared by reference with that parent. If the parent is
            // not tagged Level, every level, this one included, is dimmed to 0.3.
            if (level == levelStart)
            {
                SetAlphaToLevel(level, 1.0f);
            }
            else
            {
                SetAlphaToLevel(level, 0.3f);
            }
        }
    }

    public void FindPlayers()
    {
        // Sorts Player-tagged objects by avaterColor into the three slots. Update reads all three,
        // so each colour needs a player.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            MovmentControl.PlayersLights color = player.GetComponent<MovmentControl>().avaterColor;
            switch (color)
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

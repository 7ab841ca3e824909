/*
 * A floor button that, when an allowed player touches it, toggles a set of coloured blocks between
 * two colourings. It then waits until the allowed players have walked away before it can fire
 * again. Players are cached by colour index, isWalkAway acts as the re-arm latch, and each press
 * alternates between the changes and revert lists.
 */
using UnityEngine;

/// <summary>
/// One colour change: the block to recolour and the colour it takes.
/// </summary>
[System.Serializable]
public class ChangeLog
{
    public ChangingColor changeThis;
    public Library.BlockColor changeTo;
}

public class ButtonPuller : MonoBehaviour
{

    private GameObject[] playersKeeper;
    private Collider2D[] playerCols;

    public ChangeLog[] changes;
    public ChangeLog[] revert;
    private bool isReverted;

    private Collider2D myCollidor;

    /// <summary>
    /// Indexed by player colour (Red 0, Green 1, Blue 2), so it needs at least three entries.
    /// </summary>
    public bool[] isToActive;
    public float redius;
    private bool isWalkAway = true;

    // Use this for initialization
    void Start()
    {
        FindPlayers();
        myCollidor = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isWalkAway)
        {
            this.CalcAway();
        }
        else
        {
            for (int i = 0; i < 3; ++i)
            {
                print(playerCols.Length);
                // Players are checked in colour order. A touch by a player whose isToActive slot
                // is false is ignored.
                if (myCollidor.IsTouching(playerCols[i]))
                {
                    if (isToActive[i])
                    {
                        isWalkAway = false;
                        this.ActButton();
                    }
                }
            }
        }
    }

    private void ActButton()
    {
        if (isReverted)
        {
            foreach (ChangeLog a in revert)
            {
                a.changeThis.ChangeColor(a.changeTo);
            }
        }
        else
        {
            foreach (ChangeLog a in changes)
            {
                a.changeThis.ChangeColor(a.changeTo);
            }
        }
        // Flips after every press, so presses go changes, revert, changes, and so on.
        isReverted = !isReverted;
    }

    public void FindPlayers()
    {
        playersKeeper = new GameObject[3];
        playerCols = new Collider2D[3];

        // Expects at least three objects tagged Player. Each is stored at its avaterColor index,
        // so if two players share a colour, the later one overwrites the earlier.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < 3; ++i)
        {
            int ind = (int)players[i].GetComponent<MovmentControl>().avaterColor;
            playersKeeper[ind] = players[i];
            playerCols[ind] = players[i].GetComponent<Collider2D>();
        }
    }

    private void CalcAway()
    {
        float dis = float.MaxValue;
        for (int i = 0; i < 3; ++i)
        {
            if (isToActive[i])
            {
                // Only enabled players count. For example, with redius 2, red at 1.5 and blue at
                // 3, the minimum is 1.5 and the button stays latched. If no slot is enabled, dis
                // stays float.MaxValue and the button re-arms at once.
                dis = Mathf.Min(dis, Vector2.Distance(transform.position, playersKeeper[i].transform.position));
            }
        }
        if (dis > redius)
        {
            isWalkAway = true;
        }
    }
}

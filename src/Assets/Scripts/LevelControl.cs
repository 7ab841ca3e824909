/*
 * Holds one level's settings and its end-of-level sequence. OnLevelEnd, called from EndPoint,
 * hands control to MainControl.TheGame, closes this level and restores full opacity to every
 * object tagged Level, undoing the dimming from StartPoint.StartLevel. CloseLevel and LockLevel
 * switch the RemoveWhenEnd objects off and on, and the camera getters expose camaraSettings to
 * other code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Controls a level, checks if level ended and so forth.
public class LevelControl : MonoBehaviour
{

    public GameObject startPoint;
    private bool levelActive;
    private int levelNumber;
    public bool lastLevel;
    public bool startLevel;

    //Level start/end Handling
    private bool Ended;
    private GameObject PlayerR;
    private GameObject PlayerG;
    private GameObject PlayerB;
    private Collider2D PlayerRCol;
    private Collider2D PlayerGCol;
    private Collider2D PlayerBCol;
    private float StartEndTime;

    //Camara
    public float CameraMoveTime;
    public CamaraData camaraSettings;
    
    /// <summary>
    /// Deactivated by CloseLevel and reactivated by LockLevel.
    /// </summary>
    public List<GameObject> RemoveWhenEnd;
    /// <summary>
    /// Moved to the layer named by Library.Data.noColors when the level closes. LockLevel does not
    /// move them back.
    /// </summary>
    public List<GameObject> MakeUnwalkable;

    // Use this for initialization
    void Start()
    {
        // Caches each player and its collider by avaterColor. A colour with no player leaves its
        // fields null.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            MovmentControl.PlayersLights color = player.GetComponent<MovmentControl>().avaterColor;
            switch (color)
            {
                case MovmentControl.PlayersLights.Blue:
                    PlayerB = player;
                    PlayerBCol = player.GetComponent<Collider2D>();
                    break;
                case MovmentControl.PlayersLights.Green:
                    PlayerG = player;
                    PlayerGCol = player.GetComponent<Collider2D>();
                    break;
                case MovmentControl.PlayersLights.Red:
                    PlayerR = player;
                    PlayerRCol = player.GetComponent<Collider2D>();
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // set level number
    public int LevelNumber
    {
        // Write-only. The stored number is not read anywhere in this class.
        set
        {
            this.levelNumber = value;
        }
    }

    // Set the alpha of all objects in some level.
    private static void SetAlphaToLevel(GameObject level, float alpha)
    {
        // Sets the alpha of the "_Color" property on every Renderer under the level, so each
        // material's shader must have that property.
        Renderer[] renderers = level.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            Color c = r.material.GetColor("_Color");
            c.a = alpha;
            r.material.SetColor("_Color", c);
        }
    }

    // Called on end.
    public void OnLevelEnd()
    {
        // LoadScene does not return from this method, so the steps below still run after the menu
        // load is requested.
        if (lastLevel)
        {
            SceneManager.LoadScene("Menu");
        }
        // These run in order: FreeMovement and PutTogeder on the game, then this level's own
        // CloseLevel, then LevelChangeStart.
        MainControl.TheGame.FreeMovement();
        MainControl.TheGame.PutTogeder();
        this.CloseLevel();
        MainControl.TheGame.LevelChangeStart();

        // Every Level-tagged object gets alpha 1, reversing the 0.3 that StartPoint.StartLevel
        // gives to inactive levels.
        GameObject[] levels = GameObject.FindGameObjectsWithTag("Level");
        foreach (GameObject level in levels)
        {
            SetAlphaToLevel(level, 1.0f);
        }
    }

    public float CamSize
    {
        get
        {
            return this.camaraSettings.size;
        }
    }

    public Vector3 CamLoc
    {
        get
        {
            return this.camaraSettings.postion;
        }
    }

    public void CloseLevel()
    {
        //Remove objects
        foreach(GameObject a in RemoveWhenEnd)
        {
            // Objects are only deactivated, not destroyed, which is what lets LockLevel bring them
            // back.
            a.SetActive(false);
        }

        //Freeze platforms
        foreach (GameObject a in MakeUnwalkable)
        {
            a.layer = LayerMask.NameToLayer(Library.Data.noColors);
        }
    }

    public void LockLevel()
    {
        //Remove objects
        foreach (GameObject a in RemoveWhenEnd)
        {
            a.SetActive(true);
        }
    }
}

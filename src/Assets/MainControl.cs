/*
 * Runs the level sequence for three coloured players and the shared camera. Start fills the player
 * array by colour and picks the starting level from the 1-based LevelStart. LevelChangeStart sets
 * a flag that makes Update drive CameraMovement each frame; once that reports done, LevelChangeEnd
 * advances the level and re-enables movement. ResetLevel gathers and stops the players, moves them
 * to the level's start point and clears spike kill flags. currentLevel and currentLevelNumber must
 * stay in step, because the transition reads the level at currentLevelNumber + 1.
 */
using UnityEngine;



public class MainControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake to the instance in the scene, for other scripts to reach.
    /// </summary>
    public static MainControl TheGame;


    //level settings
    public LevelControl[] levels;
    private LevelControl currentLevel; 
    private int currentLevelNumber = 0;
    //camara settings
    public Camera mainCamera;

    //time controller
    private float startEndTime=0;
    private bool isCamaraMove=false;

    //get all players, and there colier
    private GameObject [] PlayersObjects;
    private Collider2D PlayerRCol;
    private Collider2D PlayerGCol;
    private Collider2D PlayerBCol;

    private Vector3 nextCamLoc = new Vector3(0,0,0);

    public int LevelStart;


    void Awake()
    {
        TheGame = this;
    }
    // Use this for initialization
    void Start ()
    {
        PlayersObjects = new GameObject[3];
        FindPlayers();
        //pass on the level number
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].LevelNumber = i;
        }
        //save sum calls by caching the current lvel
        if (levels.Length > 0)
        {
            // LevelStart is 1-based, so LevelStart 1 selects levels[0]; it must lie between 1 and
            // levels.Length.
            currentLevel = levels [LevelStart-1];
        }
        currentLevelNumber = LevelStart - 1;

        //for debahing set better settings of the camara and plaeyrs!!!
        if (LevelStart > 1)
        {
            // Starting past the first level moves the players and camera straight to that level's
            // start point and saved camera settings.
            TeleportPlayer (currentLevel.startPoint.transform.position);
            this.mainCamera.orthographicSize= currentLevel.camaraSettings.size;
           this.mainCamera.transform.position= currentLevel.camaraSettings.postion;
            
        }
    }

    // Update is called once per frame
    void Update () 
	{
        // CameraMovement runs only during a transition; the flag is cleared before LevelChangeEnd
        // so the level advances once.
        if (isCamaraMove && CameraMovement())
        {
            isCamaraMove = false;
            LevelChangeEnd();
        }
    }

    //make all nesery adjustments before transition
    public void  LevelChangeStart()
    {
        // The transition reads the next level, so it is not started from a level marked last.
        if (!currentLevel.lastLevel)
        {
            // start camra movment
            CamaraMoveSet();
        }
    }

    //animacion done, so change level!
    public void LevelChangeEnd()
    {
        currentLevel = levels[currentLevelNumber + 1];
        currentLevelNumber++;

        FreeMovement();
    }

    public void CamaraMoveSet()
    {
        isCamaraMove = true;
        // CameraMovement measures progress from this time in Time.fixedTime.
        startEndTime= Time.fixedTime;


    }

    //make the camara move with curve of y=2*x^2 for 0<x<0.5 and -2(x-1)^2+1
    public bool CameraMovement()
    {

        // Fraction of the move done: 0 at the start, 1 after CameraMoveTime seconds.
        float ratio = (Time.fixedTime - startEndTime) / currentLevel.CameraMoveTime;

        // Between levels the camera zooms out to one unit above the larger of the two sizes.
        float highhestPoint = Mathf.Max(currentLevel.CamSize,levels[currentLevelNumber + 1].CamSize)+ 1;
        Vector3 startCamLoc = currentLevel.CamLoc;
        float startCamSize = currentLevel.CamSize;
        Vector3 nextCamLoc = levels[currentLevelNumber + 1].CamLoc;
        float   nextCamSize= levels[currentLevelNumber + 1].CamSize;
        float ratioy = 0;
        
        // Ease-in-out: 2r² up to halfway, then 1 − 2(r − 1)², meeting at 0.5 when r is 0.5 and
        // reaching 1 at r = 1; r = 0.25 gives 0.125.
        if (ratio <= 0.5f)
        {
         ratioy = 2 * ratio * ratio;
            
        }
        else
        {
            ratioy = 1 - 2 * (ratio - 1) * (ratio - 1);
        }


        if (ratio <= 0.5f)
        {
            // The first half maps ratioy 0..0.5 onto start size..peak; with sizes 5 and 7 the peak
            // is 8, so at r = 0.25 the size is 5 + 0.25 × 3 = 5.75.
            mainCamera.orthographicSize = startCamSize + ratioy * 2 * (highhestPoint - startCamSize);
        }
        else
        {
           // The second half maps ratioy 0.5..1 from the peak down to the next level's size.
           mainCamera.orthographicSize = highhestPoint + (ratioy - 0.5f) * 2*(nextCamSize- highhestPoint);
        }
        
        // The local nextCamLoc is the target; the field receives the current eased point.
        this.nextCamLoc = startCamLoc+ratioy * (nextCamLoc- startCamLoc);
        mainCamera.transform.position = this.nextCamLoc;

        // When time is up the camera snaps to the exact target, replacing any overshoot from ratio
        // passing 1 on the last frame.
        if (Time.fixedTime - startEndTime >= currentLevel.CameraMoveTime)
        {
            mainCamera.transform.position= nextCamLoc;
            mainCamera.orthographicSize = nextCamSize;
            return true;
        }
        return false;
    }
    
    public void FindPlayers()
    {
        //find all players
        GameObject[] lookFOrPLayer = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject onePlayer in lookFOrPLayer)
        {
            // Slots are fixed by colour: red 0, green 1, blue 2, which PutTogeder relies on.
            switch (onePlayer.GetComponent<MovmentControl>().avaterColor)
            {
                case MovmentControl.PlayersLights.Red: PlayersObjects[0] = onePlayer; PlayerRCol= onePlayer.GetComponent<Collider2D>(); break;
                case MovmentControl.PlayersLights.Green: PlayersObjects[1] = onePlayer; PlayerGCol = onePlayer.GetComponent<Collider2D>(); break;
                case MovmentControl.PlayersLights.Blue: PlayersObjects[2] = onePlayer; PlayerBCol = onePlayer.GetComponent<Collider2D>(); break;
            }
        }


    }
    //reset everything with movment
    public void FreeMovement()
    {
        foreach (GameObject player in PlayersObjects)
        {
            player.gameObject.GetComponent<MovmentControl>().enabled=true;
        
        }
    }
    public void FreezeMovementAll()
    {
        foreach (GameObject player in PlayersObjects)
        {
            // freeze them
            player.gameObject.GetComponent<MovmentControl>().enabled = false;
        }
    }

    public void OnlevelStart()
    {
        if (currentLevelNumber != 0)
        {
            // Locks the level just left; the first level has none before it.
            levels[currentLevelNumber - 1].LockLevel();
        }
    }
    public void ResetLevel()
    {
        GameObject[] spikes = GameObject.FindGameObjectsWithTag("Spike");
        FreezeMovementAll();
        Vector3 telProTo=currentLevel.startPoint.transform.position;
        foreach (GameObject playerO in PlayersObjects)
        {
            PutTogeder();
            playerO.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
           print( playerO.GetComponent<Rigidbody2D>().velocity);
        }
        TeleportPlayer(telProTo);
        foreach (GameObject spikeO in spikes)
        {
            spikeO.GetComponent<SpilkesScript>().IsKill= false;
        }
        FreeMovement();
}

    public void PutTogeder()
    { float puteTo;
        // Moves all three players to their average position with z set to 0; players at x 0, 3 and
        // 6 all end at x 3.
        puteTo = (PlayersObjects[0].transform.position.x+ PlayersObjects[1].transform.position.x+ PlayersObjects[2].transform.position.x)/3;

        float puteToY;
        puteToY = (PlayersObjects[0].transform.position.y + PlayersObjects[1].transform.position.y + PlayersObjects[2].transform.position.y) / 3;

        PlayersObjects[1].transform.position = PlayersObjects[2].transform.position= PlayersObjects[0].transform.position= new Vector3(puteTo,puteToY,0);
    }
    
    public void TeleportPlayer(Vector3 telpHere)
    {
        foreach (GameObject player in PlayersObjects)
        {
            player.transform.position = telpHere;
            
        }
    }
}

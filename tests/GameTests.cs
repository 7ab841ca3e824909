// One test for each thing the game does, through the example's scenes and the stand-in's frame loop.
using System.Linq;
using UnityEngine;
using Xunit;

// the engine's scene is global
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test loads a scene with Load, drives it with Hold and Put, and reads back global state, so
/// each one starts from a fresh scene.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Looked up by tag on every access, so the array always reflects the current scene, including
    /// one loaded during the test.
    /// </summary>
    static GameObject[] Players => GameObject.FindGameObjectsWithTag("Player");

    /// <summary>
    /// World.levelStart and World.Settings are both set before Engine.Load, so the scene is loaded
    /// with the chosen start level already in place.
    /// </summary>
    static void Load(string scene, int levelStart = 1)
    {
        World.levelStart = levelStart;
        World.Settings();
        Engine.Load(scene);
    }

    /// <summary>
    /// Each of the frames runs with the same keys held. No keys means nothing is pressed, and
    /// frames of 0 runs nothing.
    /// </summary>
    static void Hold(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    /// <summary>
    /// With no players passed, every tagged player is moved. Velocity is zeroed so the teleport is
    /// not followed by leftover motion.
    /// </summary>
    static void Put(float x, float y, params GameObject[] players)
    {
        foreach (GameObject player in players.Length > 0 ? players : Players)
        {
            player.transform.position = new Vector3(x, y);
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    static Vector2 Velocity(string player) => GameObject.Find(player).GetComponent<Rigidbody2D>().velocity;
    /// <summary>
    /// Reads the alpha of _Color on the first SpriteRenderer under the object. The level tests use
    /// it to tell 1 from 0.3.
    /// </summary>
    static float Alpha(GameObject o) => o.GetComponentInChildren<SpriteRenderer>().material.GetColor("_Color").a;
    static Animator Look(string player) => GameObject.Find(player).GetComponentInChildren<Animator>();

    [Fact]
    public void MenuStartsTheGameOnAnyKey()
    {
        Load("Menu");
        // Two frames with no key held leave the menu in place.
        Hold(2);
        Assert.Equal("Menu", Engine.scene);
        Hold(1, KeyCode.Space);
        Assert.Equal("world1", Engine.scene);
    }

    [Fact]
    public void PlayersWalkTogetherUpToTheirSpeed()
    {
        Load("world1");
        Hold(1, KeyCode.RightArrow);
        // One frame of acceleration: moveAcc 20 times 0.02 gives 0.4, compared to four decimal
        // places.
        Assert.All(Players, p => Assert.Equal(20 * 0.02f, p.GetComponent<Rigidbody2D>().velocity.x, 4));
        Hold(20, KeyCode.RightArrow);
        // After 21 frames, 21 × 0.4 would be 8.4, so reading exactly 5 shows the speed is capped
        // at moveSpeed.
        Assert.All(Players, p => Assert.Equal(5, p.GetComponent<Rigidbody2D>().velocity.x));
        Assert.All(Players, p => Assert.True(p.transform.position.x > 1));
        Hold(20);
        // Twenty frames without keys bring the speed back to exactly 0.
        Assert.All(Players, p => Assert.Equal(0, p.GetComponent<Rigidbody2D>().velocity.x));
        Hold(5, KeyCode.LeftArrow, KeyCode.RightArrow);
        // Holding both directions at once cancels them out.
        Assert.All(Players, p => Assert.Equal(0, p.GetComponent<Rigidbody2D>().velocity.x));
    }

    [Fact]
    public void PlayersJumpOnlyFromWhatHoldsThem()
    {
        Load("world1");
        Hold(1, KeyCode.UpArrow);
        // Standing players jump at once. The check uses more than 6 rather than the jumpHeight of
        // 7.
        Assert.All(Players, p => Assert.True(p.GetComponent<Rigidbody2D>().velocity.y > 6));
        Hold(5);
        float rising = Velocity("RedPlayer").y;
        Hold(1, KeyCode.UpArrow);
        // A second press in mid-air adds nothing, so the rising speed has only dropped under
        // gravity.
        Assert.True(Velocity("RedPlayer").y < rising);

        // on the red-green block the blue player falls through it
        Put(6, 1.5f);
        // One idle frame lets the players settle on the block before jumping.
        Hold(1);
        Hold(1, KeyCode.UpArrow);
        Assert.True(Velocity("RedPlayer").y > 6);
        Assert.True(Velocity("GreenPlayer").y > 6);
        Assert.True(Velocity("BluePlayer").y < 0);
    }

    [Fact]
    public void AnimationsFollowTheMovement()
    {
        Load("world1");
        Animator red = Look("RedPlayer");
        Hold(6, KeyCode.RightArrow);
        // After six frames holding right, the red animator's state is the start of the walk.
        Assert.Equal("PlayerStartWalkRight", red.state);
        Hold(10);
        Assert.Equal("PlayerIdle", red.state);
        Hold(6, KeyCode.LeftArrow);
        Assert.Equal("PlayerStartWalkLeft", red.state);
        Hold(1, KeyCode.LeftArrow, KeyCode.UpArrow);
        Assert.Equal("PlayerJumpLeft", red.state);
        // Eighty idle frames land the jump before the next press, because a jump only starts from
        // the ground.
        Hold(80);
        Hold(1, KeyCode.UpArrow);
        Assert.Equal("PlayerJumpUp", red.state);
        Hold(80);
        Hold(6, KeyCode.RightArrow);
        Hold(1, KeyCode.RightArrow, KeyCode.UpArrow);
        Assert.Equal("PlayerJumpRight", red.state);

        // Dropped from height, the player is in the fall state while steering. Right leaves flipX
        // true and left turns it false.
        Put(0, 20);
        Hold(55, KeyCode.RightArrow);
        Assert.Equal("PlayerFall", red.state);
        Assert.True(red.GetComponent<SpriteRenderer>().flipX);
        Hold(20, KeyCode.LeftArrow);
        Assert.False(red.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void CloseAnimatorsShareTheirTime()
    {
        Load("world1");
        Hold(1);
        Animator red = Look("RedPlayer"), green = Look("GreenPlayer"), blue = Look("BluePlayer");
        // The idle hash is read from red after one frame, then replayed on the others at a
        // different normalized time of 0.7.
        int idle = red.GetCurrentAnimatorStateInfo(0).fullPathHash;
        green.Play(idle, 0, 0.7f);
        blue.Play(idle, 0, 0.7f);
        // Only blue is moved away. After a frame, green, still beside red, has taken red's time,
        // while blue keeps its own.
        Put(1, 0.5f, GameObject.Find("BluePlayer"));
        Hold(1);
        Assert.Equal(red.GetCurrentAnimatorStateInfo(0).normalizedTime, green.GetCurrentAnimatorStateInfo(0).normalizedTime);
        Assert.NotEqual(red.GetCurrentAnimatorStateInfo(0).normalizedTime, blue.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    [Fact]
    public void AllThreeOnTheStartPointStartTheLevel()
    {
        Load("world1");
        // With blue off the start point, level 2's marker keeps alpha 1.
        Put(3, 0.5f, GameObject.Find("BluePlayer"));
        Hold(2);
        Assert.Equal(1, Alpha(GameObject.Find("Level2")));
        // Once all three stand on level 1's start, level 1 shows at 1 and level 2 dims to 0.3.
        Put(0.5f, 0.5f, GameObject.Find("BluePlayer"));
        Hold(1);
        Assert.Equal(1, Alpha(GameObject.Find("Level1")));
        Assert.Equal(0.3f, Alpha(GameObject.Find("Level2")));
    }

    [Fact]
    public void AllThreeOnTheEndPointMoveOnToTheNextLevel()
    {
        Load("world1");
        Hold(1);
        GameObject wall = GameObject.Find("Wall");
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Put(13.5f, 0.5f, GameObject.Find("RedPlayer"));
        // Red and the other two stand at different points of the end area. After one frame all
        // three share one position, the wall is off and the platform is on the NoColors layer.
        Put(14.5f, 0.5f, GameObject.Find("GreenPlayer"), GameObject.Find("BluePlayer"));
        Hold(1);
        Assert.All(Players, p => Assert.Equal(Players[0].transform.position, p.transform.position));
        Assert.False(wall.activeSelf);
        Assert.Equal(LayerMask.NameToLayer("NoColors"), GameObject.Find("Platform").layer);

        Hold(25);
        // Mid-transition the camera is zoomed out past 6.5. After 55 frames in all, it rests on
        // the same view that ALaterStartLevelPutsPlayersAndCameraThere expects for level 2.
        Assert.True(camera.orthographicSize > 6.5f);
        Hold(30);
        Assert.Equal(new Vector3(19, -6, -10), camera.transform.position);
        Assert.Equal(5, camera.orthographicSize);

        // the players fall onto level 2's start point, which brings back level 1's wall
        Hold(40);
        Assert.True(wall.activeSelf);
        Assert.Equal(0.3f, Alpha(GameObject.Find("Level1")));
    }

    [Fact]
    public void TheLastLevelsEndBringsBackTheMenu()
    {
        Load("world1", 2);
        Hold(1);
        // With levelStart 2, all players on level 2's end point send the game back to the menu.
        Put(24, -9.5f);
        Hold(1);
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void TouchingTheSpikeResetsTheLevel()
    {
        Load("world1");
        // the same spike resets the level on a second touch too
        for (int touch = 0; touch < 2; touch++)
        {
            Hold(1);
            // Just right of the spike, one frame holding left makes the touch. Every player
            // returns to (0, 0.5) with zero velocity, and the loop checks that a second touch
            // resets again.
            Put(-2.995f, 0.5f);
            Hold(1, KeyCode.LeftArrow);
            Assert.All(Players, p => Assert.Equal(new Vector3(0, 0.5f), p.transform.position));
            Assert.All(Players, p => Assert.Equal(Vector2.zero, p.GetComponent<Rigidbody2D>().velocity));
        }
    }

    [Fact]
    public void TheButtonRecoloursItsBlocksForTheColoursItAccepts()
    {
        Load("world1");
        Hold(1);
        GameObject block = GameObject.Find("ColorBlock");
        // Green and blue alone on the button leave the block at its start sprite.
        Put(-2, 0.5f, GameObject.Find("GreenPlayer"), GameObject.Find("BluePlayer"));
        Hold(1);
        Assert.Equal("RedGreen", block.GetComponent<SpriteRenderer>().sprite.name);

        // With all three on the button, the block changes both sprite and layer to GreenBlue.
        Put(-2, 0.5f);
        Hold(1);
        Assert.Equal("GreenBlue", block.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(LayerMask.NameToLayer("GreenBlue"), block.layer);
        Hold(1);
        // Leaving the button and stepping back on switches the block back to RedGreen, again on
        // both sprite and layer.
        Put(0, 0.5f);
        Hold(1);
        Put(-2, 0.5f);
        Hold(1);
        Assert.Equal("RedGreen", block.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(LayerMask.NameToLayer("RedGreen"), block.layer);
    }

    [Fact]
    public void ABlockShowsItsStartColour()
    {
        Load("world1");
        Hold(1);
        Assert.Equal("RedGreen", GameObject.Find("ColorBlock").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheLibrarySetsUpPlayersAndMusic()
    {
        Load("world1");
        Hold(1);
        foreach (MovmentControl player in Players.Select(p => p.GetComponent<MovmentControl>()))
        {
            // Checked for every tagged player: speed 5, jump 7, acceleration 20, and the arrow
            // keys.
            Assert.Equal((5f, 7f, 20f), (player.moveSpeed, player.jumpHeight, player.moveAcc));
            Assert.Equal((KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow), (player.moveLeftKey, player.moveRightKey, player.jumpKey));
        }
        AudioSource music = GameObject.Find("Library").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        // Assert.Same requires the playing clip to be the very object held in Library.Data.sound.
        Assert.Same(Library.Data.sound, music.clip);
    }

    [Fact]
    public void ALaterStartLevelPutsPlayersAndCameraThere()
    {
        Load("world1", 2);
        Hold(1);
        Assert.All(Players, p => Assert.Equal(new Vector3(14, -9.5f), p.transform.position));
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Assert.Equal(new Vector3(19, -6, -10), camera.transform.position);
        Assert.Equal(5, camera.orthographicSize);
    }

    [Fact]
    public void TouchesOnTheButtonsReadAsKeys()
    {
        Load("Menu");
        // Three buttons 20 units apart, each with a 10 by 10 rect, so a touch at x 5, 25 or 45
        // lands on left, right or jump, and x 15 lands on none.
        foreach ((string name, float x) in new[] { ("LeftButton", 0f), ("RightButton", 20f), ("JumpButton", 40f) })
        {
            GameObject button = new GameObject(name);
            button.transform.position = new Vector3(x, 0);
            button.AddComponent<RectTransform>().rect = new Rect(new Vector2(0, 0), new Vector2(10, 10));
            button.AddComponent<UnityEngine.UI.Button>();
        }
        AssemblyCSharp.TouchControl control = new AssemblyCSharp.TouchControl();

        Input.touches = new[] { new Touch { rawPosition = new Vector2(5, 5), phase = TouchPhase.Moved } };
        // A moving touch on the left button counts as left.
        Assert.Equal((true, false, false), (control.getLeft(), control.getRight(), control.getJump()));
        // A touch with the default phase still counts for right, and a touch that has just begun
        // counts as jump.
        Input.touches = new[] { new Touch { rawPosition = new Vector2(25, 5) }, new Touch { rawPosition = new Vector2(45, 5), phase = TouchPhase.Began } };
        Assert.Equal((false, true, true), (control.getLeft(), control.getRight(), control.getJump()));
        Input.touches = new[] { new Touch { rawPosition = new Vector2(45, 5), phase = TouchPhase.Stationary } };
        // A stationary touch on jump does not jump, so only a touch that has just begun triggers
        // it.
        Assert.False(control.getJump());
        Input.touches = new[] { new Touch { rawPosition = new Vector2(15, 5), phase = TouchPhase.Began } };
        Assert.Equal((false, false, false), (control.getLeft(), control.getRight(), control.getJump()));
        // Input.touches is global, so it is emptied to stop later tests from seeing these touches.
        Input.touches = new Touch[0];
    }
}

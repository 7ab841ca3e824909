using UnityEngine;
//Mnage kill spikes upon touch.

public class SpilkesScript : MonoBehaviour
{
    /// <summary>
    /// Once true, further touches are ignored until IsKill sets it back to false.
    /// </summary>
    private bool isKill = false;

    // Kill is done as collider triggers reset.
    // Handles multiple calls.
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!isKill)
        {
            print("thisisyes");
        }
        // If collider is a player, reset level
        if (coll.gameObject.tag == "Player" && !isKill)
        {
            isKill = true;
            MainControl.TheGame.ResetLevel();
        }
    }

    /// <summary>
    /// Write-only; set false to re-arm the spikes after a reset.
    /// </summary>
    public bool IsKill
    {
        set
        {
            this.isKill = value;
        }
    }
}

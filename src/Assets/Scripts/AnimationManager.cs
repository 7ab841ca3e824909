/*
 * Advances three animators by hand each frame, then keeps nearby pairs in step so characters
 * standing close together play the same state at the same moment. Pairs are synced R to G, then R
 * to B, then G to B, so when all three are close, G and B both follow R.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{

    public Animator R;
    public Animator G;
    public Animator B;
    public float MaxDist;

    // Use this for initialization
    void Start()
    {

    }

    private void SyncAnimations(Animator a1, Animator a2)
    {
        // Only pairs within MaxDist of each other are synced. With MaxDist 0, only objects at
        // exactly the same position qualify.
        if ((a1.transform.position - a2.transform.position).magnitude <= MaxDist)
        {
            AnimatorStateInfo animInfo1 = a1.GetCurrentAnimatorStateInfo(0);
            AnimatorStateInfo animInfo2 = a2.GetCurrentAnimatorStateInfo(0);
            // Syncing happens only when both animators are already in the same layer-0 state. a2
            // is restarted at a1's normalized time, and Update(0f) applies that pose at once
            // without advancing time.
            if (animInfo1.fullPathHash == animInfo2.fullPathHash)
            {
                a2.Play(animInfo2.fullPathHash, 0, animInfo1.normalizedTime);
                a2.Update(0f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        R.Update(Time.deltaTime);
        G.Update(Time.deltaTime);
        B.Update(Time.deltaTime);
        SyncAnimations(R, G);
        SyncAnimations(R, B);
        SyncAnimations(G, B);
    }
}

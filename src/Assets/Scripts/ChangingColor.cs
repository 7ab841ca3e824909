/*
 * Shows a block in one of the six BlockColor colours by taking its sprite from
 * Library.Data.colorBoxSprites, indexed by the enum value. ChangeColor also moves the object to
 * the matching layer named in colorLayers, while Start sets only the sprite.
 */
using UnityEngine;

public class ChangingColor : MonoBehaviour
{
    public Library.BlockColor startColor;
    private Sprite currentSprite;

    // Use this for initialization
    void Start()
    {
        // Library.Data is assigned in Library.Awake, so it is already set when this runs.
        this.currentSprite = Library.Data.colorBoxSprites[(int)startColor];
        GetComponent<SpriteRenderer>().sprite = this.currentSprite;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeColor(Library.BlockColor spriteChange)
    {
        this.currentSprite = Library.Data.colorBoxSprites[(int)spriteChange];
        GetComponent<SpriteRenderer>().sprite = this.currentSprite;
        gameObject.layer = LayerMask.NameToLayer(Library.Data.colorLayers[(int)spriteChange]);
    }
}

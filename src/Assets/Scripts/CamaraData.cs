using UnityEngine;

/// <summary>
/// Serializable so it shows as LevelControl.camaraSettings in the inspector. It is not a
/// MonoBehaviour, so Start and Update are never called.
/// </summary>
[System.Serializable]
public class CamaraData
{
    public Vector3 postion;
    public float size;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Draws an icon at the object in the editor. Once CanWork is set, it gives each model's renderer a
 * random shared material from Textures, then sets Done so this happens only once.
 */
using UnityEngine;

[System.Serializable]
public class ColorChanger : MonoBehaviour
{
    public GameObject[] Models;
    public Material[] Textures;

    public bool Done = false;
    public bool CanWork = false;

    public void Start()
    {
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Light Gizmo.tiff");

        if (Done)
            return;

        if (!CanWork)
            return;

        for (int i = 0; i < Models.Length; i++)
            if (Models[i].renderer)
                Models[i].renderer.sharedMaterial = Textures[UnityEngine.Random.Range(0, Textures.Length)];

        Done = true;
    }
}

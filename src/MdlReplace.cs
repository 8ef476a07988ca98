/*
 * Swaps every object under Targets whose name matches a prefab in Sources for a fresh copy of that
 * prefab, keeping its parent, position, rotation and scale, and naming it exactly like the prefab.
 * The swap is driven from OnDrawGizmos, so it runs in the editor. It runs once CanWork is set, and
 * done is raised first so it runs only once until done is cleared.
 */
using UnityEngine;
using System;

[Serializable]
public class MdlReplace : MonoBehaviour {

    public GameObject[] Sources;
    public GameObject[] Targets;
    public bool CanWork;
    public bool done;

    public virtual void Start ()
    {
    }

    public virtual void Update ()
    {
    }

    public virtual void Replace ()
    {
        foreach (GameObject target in Targets)
        {
            Component[] children = target.GetComponentsInChildren(typeof(Transform));
            foreach (Component child in children)
            {
                for (int i = 0; i < Sources.Length; i++)
                {
                    // The child test skips entries destroyed earlier in this pass, such as
                    // descendants of an object that has already been replaced.
                    if(child && child.gameObject.name == Sources[i].name)
                    {
                        GameObject obj = (GameObject)Instantiate(Sources[i], child.transform.position,child.transform.rotation);
                        obj.transform.parent = child.transform.parent;
                        obj.transform.localScale = child.transform.localScale;
                        obj.name = Sources[i].name;
                        DestroyImmediate(child.gameObject);
                    }
                }
            }
        }
    }

    public virtual void OnDrawGizmos ()
    {
        Gizmos.DrawIcon(transform.position, "Light Gizmo.tiff");

        if(!CanWork)
        {
            return;
        }
        if(done)
        {
            return;
        }
        done = true;
        Replace();
    }
}

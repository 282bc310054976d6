/*
 * Clickable guild building that passes clicks to the guild stage control and turns an outline on
 * or off for its materials. Awake collects the shared materials of child renderers, skipping
 * particle systems and renderers without one, and finds the Name child.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBuilding : MonoBehaviour
{

    [System.NonSerialized]
    public Transform nameTrans;

    List<Material> outLineList = new List<Material>();

    private void Awake()
    {
        Renderer[] renderList = GetComponentsInChildren<Renderer>();
        for (int i = 0, imax = renderList.Length; i < imax; i++)
        {
            if (renderList[i].GetComponent<ParticleSystem>() != null || renderList[i].sharedMaterial == null)
            {
                continue;
            }
            outLineList.Add(renderList[i].sharedMaterial);
        }
        nameTrans = transform.FindChild("Name");
    }

    public void OnClick()
    {
        GuildStage.guildControl.ClickBuilding(this);
    }

    public void Outline(bool flag)
    {
        for (int i = 0, imax = outLineList.Count; i < imax; i++)
        {
            var mat = outLineList[i];
            // These are shared materials, so the flags change every renderer using the same
            // material, not only this building.
            mat.SetFloat("_OutlineOnOff", flag ? 1 : 0);
            mat.SetFloat("_HighlightColor", flag ? 0 : 1);
            mat.SetFloat("_RimlightOnOff", flag ? 1 : 0);
        }
    }

}

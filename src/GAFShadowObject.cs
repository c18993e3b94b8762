/*
 * Sets shader properties on two material arrays. TintMainMaterial writes a colour into each main
 * material's "_CustomColorMultiplier", and TintShadowMaterial writes a float into each shadow
 * material's "_str".
 */
using UnityEngine;

public class GAFShadowObject : MonoBehaviour {

    public Material[] mainMaterial;
    public Material[] shadowMaterial;

    public Transform shadowTransform;

    // Use this for initialization
    void Start ()
    {
    }

    public void TintMainMaterial(Color tint)
    {
        for (int i = 0; i < mainMaterial.Length; i++)
        {
            mainMaterial[i].SetColor("_CustomColorMultiplier", tint);
        }
    }

    public void TintShadowMaterial(float strength)
    {
        for (int i = 0; i < shadowMaterial.Length; i++)
        {
            shadowMaterial[i].SetFloat("_str", strength);
        }
    }
}

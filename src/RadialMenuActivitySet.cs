/*
 * Marks an activity set with the menu section the radial menu reads from it.
 */
using UnityEngine;

public class RadialMenuActivitySet : MonoBehaviour
{
    public MainMenuManager.SubMenuSection section;
}

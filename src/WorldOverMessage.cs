/*
 * Shows a world-over message whose icon is the atlas sprite named machine_0 followed by the world
 * id.
 */
using UnityEngine;

public class WorldOverMessage : InformationMessage
{
    public exSprite worldIcon;

    public void initialize(int pWorldId)
    {
        worldIcon.SetSprite(worldIcon.atlas, worldIcon.atlas.GetIndexByName("machine_0" + pWorldId.ToString()), false);
    }

}

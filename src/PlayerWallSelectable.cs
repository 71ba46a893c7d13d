using UnityEngine;

public class PlayerWallSelectable : Selectable
{
    private PlayerWall wall;

    // Start is called before the first frame update
    void Start()
    {
        // The PlayerWall must sit on the same GameObject as this component.
        wall = GetComponent<PlayerWall>();
    }

    public override void Select()
    {
        wall.Select();
    }
}

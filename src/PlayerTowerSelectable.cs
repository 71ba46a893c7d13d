using UnityEngine;

public class PlayerTowerSelectable : Selectable
{
    private PlayerTower tower;

    // Start is called before the first frame update
    void Start()
    {
        // The PlayerTower must sit on the same GameObject as this component.
        tower = GetComponent<PlayerTower>();
	}

    public override void Select()
    {
        tower.Select();
    }
}

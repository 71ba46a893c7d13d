/*
 * Shows a price entry on a button: bolt and battery costs as text labels, plus the entry's icon
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerBtnDisplayer : MonoBehaviour
{
    public Text boltsCost;
    public Text batteriesCost;
    public Image icon;

    /// <summary>
    /// Copies the two cost counts into the text labels as strings and replaces the icon sprite.
    /// </summary>
    public void UpdateInformations(TowerPrices tp)
    {
        boltsCost.text = tp.bolts.ToString();
        batteriesCost.text = tp.batteries.ToString();
        icon.sprite = tp.icon;
    }
}

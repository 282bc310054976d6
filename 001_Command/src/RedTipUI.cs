/*
 * Shows a positive count on the given object's label component and hides that object for zero or
 * negative numbers.
 */
using UnityEngine;

public class RedTipUI
{
    private GameObject parentGO;

    private UILabel numLabel;

    public RedTipUI(GameObject _parentGO)
    {
        parentGO = _parentGO;

        numLabel = parentGO.GetComponent<UILabel>();
    }

    public void SetNumber(int _number)
    {
        if (_number > 0)
        {
            numLabel.text = _number.ToString();
        }
        else
        {
            parentGO.SetActive(false);
        }
    }
}

// Stand-in for the NGUI toolkit: UIWidgetContainer, the base of controls made of widgets.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
